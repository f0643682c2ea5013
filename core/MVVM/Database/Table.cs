using VideoOS.Utilities.Database;

namespace VideoOS.Diagnostics.Tools.Core.MVVM.Database
{
    /// <summary>
    /// A table of one of the product's databases.
    /// </summary>
    public class Table
    {
        public Table(string name, string database, string schema, SqlConnectionServerType sqlConnectionServerType)
        {
            Name = name;
            Database = database;
            Schema = schema;
            SqlConnectionServerType = sqlConnectionServerType;
        }

        public string Name { get; set; }
        public string Database { get; set; }
        public string Schema { get; set; }

        /// <summary>
        /// The server whose database holds the table.
        /// </summary>
        public SqlConnectionServerType SqlConnectionServerType { get; set; }
    }
}
