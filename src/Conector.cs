using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace DALC.MySQL
{
    /// <summary>
    /// A standard MySQL connector class that enables the developper to create a new connection,
    /// execute queries with or without parameters, receive data from select queries and close the connection
    /// </summary>
    public class Conector : IDisposable
    {
        /// <summary>
        /// Create a new connector with the specified connection string
        /// </summary>
        public static Conector Create(string connectionString)
        {
            return new Conector(connectionString);
        }

        /// <summary>
        /// Gets or sets the connection between the application and the database
        /// </summary>
        public MySqlConnection MyConnection { get; set; }

        /// <summary>
        /// Gets or sets the connection string
        /// </summary>
        private string ConnectionString { get; set; }

        /// <summary>
        /// Create a new connector with the specified connection string
        /// </summary>
        public Conector(string connectionString)
        {
            this.ConnectionString = connectionString;
            this.MyConnection = null;
        }

        /// <summary>
        /// Opens the database connection for queries
        /// </summary>
        public Conector Open()
        {
            // Each call closes any connection still held, then builds a new connection object from
            // the stored connection string.
            this.Close();
            this.MyConnection = new MySqlConnection(this.ConnectionString);
            this.MyConnection.Open();
            return this;
        }

        /// <summary>
        /// Executes a Query without returning a dataset, if you use 'INSERT' command, use this one
        /// </summary>
        public Conector ExecuteNonQuery(string Query, params object[] Parameters)
        {
            if (this.MyConnection == null)
                this.Open();
            using (MySqlCommand cmd = new MySqlCommand(Query, this.MyConnection))
            {
                for (int i = 0; i < Parameters.Length; i++)
                {
                    // Arguments bind by position as @p0, @p1, and so on, so the query text must use
                    // those names in the same order as the arguments.
                    cmd.Parameters.Add(new MySqlParameter("@p" + i, Parameters[i]));
                }
                cmd.ExecuteNonQuery();
            }
            return this;
        }

        /// <summary>
        /// Executes a Query and returns a dataset, if you use 'SELECT' command, use this one
        /// </summary>
        /// <code>
        /// using (Conector c = Conector.Create("CONNECTION_STRING"))
        /// {
        ///     c.Open()
        ///     DataSet d = c.ExecuteQuery("SELECT * FROM user");
        /// }
        /// </code>
        public DataSet ExecuteQuery(string Query, params object[] Parameters)
        {
            // The connection opens lazily on first use, so calling Open beforehand is optional.
            if (this.MyConnection == null)
                this.Open();
            using (MySqlCommand cmd = new MySqlCommand(Query, this.MyConnection))
            {
                for (int i = 0; i < Parameters.Length; i++)
                {
                    // Each argument is added to the command as it is, with no name assigned here,
                    // so callers supply whatever parameter objects the query expects.
                    cmd.Parameters.Add(Parameters[i]);
                }
                DataSet dataReturned = new DataSet();
                using (MySqlDataAdapter dataAdapter = new MySqlDataAdapter(cmd))
                {
                    // Fill loads every result set the query returns into the data set, one table
                    // for each.
                    dataAdapter.Fill(dataReturned);
                }
                return dataReturned;
            }
        }

        /// <summary>
        /// Close the connection between the application and the database
        /// </summary>
        public Conector Close()
        {
            if (this.MyConnection != null)
                this.MyConnection.Close();
            // Clearing the reference lets the next execute call open a fresh connection, and it
            // tells Dispose there is nothing left to close.
            this.MyConnection = null;
            return this;
        }

        public void Dispose()
        {
            // A connector that was never opened, or was already closed, holds no connection, so
            // disposing it does nothing.
            if (this.MyConnection != null)
                this.Close();
        }
    }
}
