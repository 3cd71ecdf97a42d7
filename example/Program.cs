/*
 * Reads a connection string from the DALC_CONNECTION environment variable, creates the user table
 * if it is missing, inserts two rows through chained calls, then selects the rows with id up to 2
 * and prints each id and name.
 */
using DALC.MySQL;
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace Example
{
    /// <summary>
    /// Writes two users with the connector and reads them back
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            using (Conector c = Conector.Create(Environment.GetEnvironmentVariable("DALC_CONNECTION")))
            {
                c.Open()
                    .ExecuteNonQuery("CREATE TABLE IF NOT EXISTS user (id INT, name VARCHAR(50))")
                    .ExecuteNonQuery("INSERT INTO user (id, name) VALUES (@p0, @p1)", 1, "Ada")
                    .ExecuteNonQuery("INSERT INTO user (id, name) VALUES (@p0, @p1)", 2, "Grace");
                // The filter value goes in as a named MySqlParameter rather than as a positional
                // value.
                DataSet d = c.ExecuteQuery("SELECT id, name FROM user WHERE id <= @id", new MySqlParameter("@id", 2));
                foreach (DataRow row in d.Tables[0].Rows)
                {
                    Console.WriteLine(row["id"] + " " + row["name"]);
                }
            }
        }
    }
}
