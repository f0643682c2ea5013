/*
 * Carries a SQL connection test's outcome, reconnect and table-loading flags, and server type.
 */
using VideoOS.Utilities.Database;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    internal class SqlTestConnectionArguments
    {
        public bool IsSuccessful { get; set; }
        public bool IsReconnect { get; set; }
        public bool LoadTables { get; set; }
        public SqlConnectionServerType SqlManagerType { get; set; }
    }
}
