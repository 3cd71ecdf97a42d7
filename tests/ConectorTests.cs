/*
 * Exercises the connector against a live server reached through DALC_CONNECTION: opening,
 * positional binding with chaining, multi-result queries, and closing. Temporary tables live only
 * on their own session, so each test's data vanishes with its connection.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;
using Xunit;

namespace DALC.MySQL.Tests
{
    /// <summary>
    /// One test for each job of the connector, against the server that scripts/mariadb starts
    /// </summary>
    public class ConectorTests
    {
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("DALC_CONNECTION");

        [Fact]
        public void OpenConnectsOrThrows()
        {
            using (Conector c = Conector.Create(ConnectionString).Open())
            {
                Assert.Equal(ConnectionState.Open, c.MyConnection.State);
            }
            // Port 1 keeps every other setting but points where no server is expected, so Open
            // must throw MySqlException.
            MySqlConnectionStringBuilder noServer = new MySqlConnectionStringBuilder(ConnectionString) { Port = 1 };
            Assert.Throws<MySqlException>(() => new Conector(noServer.ConnectionString).Open());
        }

        [Fact]
        public void ExecuteNonQueryOpensBindsByPositionAndChains()
        {
            using (Conector c = new Conector(ConnectionString))
            {
                // With no Open call, this relies on ExecuteNonQuery to open the connection. The
                // insert names @p1 before @p0, so a=7 and b=seven show that values bind by
                // argument index.
                DataRow row = c.ExecuteNonQuery("CREATE TEMPORARY TABLE t (a INT, b VARCHAR(9))")
                    .ExecuteNonQuery("INSERT INTO t (b, a) VALUES (@p1, @p0)", 7, "seven")
                    .ExecuteQuery("SELECT a, b FROM t").Tables[0].Rows[0];
                Assert.Equal(7, row["a"]);
                Assert.Equal("seven", row["b"]);
            }
        }

        [Fact]
        public void ExecuteQueryFiltersAndGivesATablePerResultSet()
        {
            using (Conector c = Conector.Create(ConnectionString))
            {
                DataSet d = c.ExecuteNonQuery("CREATE TEMPORARY TABLE q (a INT)")
                    .ExecuteNonQuery("INSERT INTO q VALUES (1), (2)")
                    .ExecuteQuery("SELECT a FROM q WHERE a = @a; SELECT a FROM q", new MySqlParameter("@a", 2));
                // Two SELECTs separated by a semicolon give two tables: the first holds only the
                // row with a=2, and the second holds both rows.
                Assert.Equal(2, d.Tables.Count);
                Assert.Equal(2, ((DataRow)Assert.Single(d.Tables[0].Rows))["a"]);
                Assert.Equal(2, d.Tables[1].Rows.Count);
            }
        }

        [Fact]
        public void CloseAndDisposeEndTheConnection()
        {
            Conector c = Conector.Create(ConnectionString).Open();
            MySqlConnection first = c.MyConnection;
            c.Close();
            // Close clears MyConnection, and the next query must build a new connection instead of
            // reusing the closed one.
            Assert.Null(c.MyConnection);
            c.ExecuteQuery("SELECT 1");
            Assert.NotSame(first, c.MyConnection);
            MySqlConnection second = c.MyConnection;
            c.Dispose();
            Assert.Equal(ConnectionState.Closed, second.State);
            new Conector(ConnectionString).Dispose();
        }
    }
}
