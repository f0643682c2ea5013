// Stand-in for the maker's database utilities (VideoOS.Utilities.Database): one database
// connection, whose work is handed on to System.Data.SqlClient.
using System.Data.SqlClient;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Holds a connection string and runs queries against that database.
    /// </summary>
    public class SqlConnectionManager
    {
        public SqlConnectionManager(string connectionString)
        {
            ConnectionString = connectionString;
            DatabaseName = new SqlConnectionStringBuilder(connectionString).InitialCatalog;
        }

        public string ConnectionString { get; }

        /// <summary>
        /// The database the connection string names (its Initial Catalog).
        /// </summary>
        public string DatabaseName { get; }

        /// <summary>
        /// Opens and closes a connection; the client's exception tells why it failed.
        /// </summary>
        public void TestConnection()
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
            }
        }

        /// <summary>
        /// Runs the query with its parameters and reads every row of its first result.
        /// </summary>
        public SqlDataCollection ExecuteQuery(string query, params SqlParameter[] parameters)
        {
            var rows = new SqlDataCollection();
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(query, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        rows.Add(new SqlDataElement(reader));
                }
            }
            return rows;
        }
    }
}
