using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Data.SqlClient;
using VideoOS.Diagnostics.Tools.Core.Database;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MVVM.Database;
using VideoOS.Utilities.Database;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The database backups or table exports of a log collection, below "Database" in the archive:
    /// a full copy-only backup "&lt;database&gt;.bak" of the surveillance database (the management
    /// server's, else the event server's) and of the log server's, or each table chosen in
    /// DatabaseManager as "&lt;database&gt;.&lt;schema&gt;.&lt;table&gt;.csv" with a header line.
    /// </summary>
    public sealed class DatabaseCreator
    {
        #region Singleton

        public static DatabaseCreator Instance { get; } = new DatabaseCreator();

        private DatabaseCreator()
        {
        }

        #endregion Singleton

        #region Properties

        public bool IncludeDatabaseBackup { get; set; }
        public bool IncludeLogServerBackup { get; set; }

        /// <summary>
        /// Export the tables selected in DatabaseManager instead of a backup.
        /// </summary>
        public bool ExportDatabaseTables { get; set; }

        #endregion Properties

        #region Public Methods

        public void Reset()
        {
            IncludeDatabaseBackup = false;
            IncludeLogServerBackup = false;
            ExportDatabaseTables = false;
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Writes the backups and exports into the folder and adds them. The SQL Server writes a
        /// backup itself, so the folder must be one it can write to. A database or table that
        /// fails is logged and left out.
        /// </summary>
        internal void Create(ZipArchiveCreator zip, string folder, CancellationToken cancellationToken)
        {
            Directory.CreateDirectory(folder);
            if (IncludeDatabaseBackup)
            {
                Backup(ProductDetails.IsManagementServerInstalled ? SqlConnectionServerType.ManagementServer : SqlConnectionServerType.EventServer, folder);
            }
            cancellationToken.ThrowIfCancellationRequested();
            if (IncludeLogServerBackup)
            {
                Backup(SqlConnectionServerType.LogServer, folder);
            }
            if (ExportDatabaseTables)
            {
                foreach (Table table in DatabaseManager.Instance.SelectedTables)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    Export(table, folder);
                }
            }
            zip.AddDirectory(folder, "Database");
        }

        #endregion Internal Methods

        #region Private Methods

        private static void Backup(SqlConnectionServerType serverType, string folder)
        {
            try
            {
                // A backup outlasts the default command time-out, so this connection has none.
                SqlConnectionManager server = new SqlManager(serverType).SqlConnectionManager;
                SqlConnectionManager connection = new SqlConnectionManager(new SqlConnectionStringBuilder(server.ConnectionString) { CommandTimeout = 0 }.ConnectionString);
                connection.ExecuteQuery("BACKUP DATABASE @database TO DISK = @path WITH COPY_ONLY, INIT",
                    new SqlParameter("@database", server.DatabaseName),
                    new SqlParameter("@path", Path.Combine(folder, server.DatabaseName + ".bak")));
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to back up the database of the {0}. Exception: {1}", serverType, ex);
            }
        }

        private static void Export(Table table, string folder)
        {
            try
            {
                SqlConnectionManager connection = new SqlManager(table.SqlConnectionServerType).SqlConnectionManager;
                SqlDataCollection columns = connection.ExecuteQuery(
                    $"SELECT COLUMN_NAME FROM {QuoteName(table.Database)}.INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = @schema AND TABLE_NAME = @table ORDER BY ORDINAL_POSITION",
                    new SqlParameter("@schema", table.Schema),
                    new SqlParameter("@table", table.Name));
                SqlDataCollection rows = connection.ExecuteQuery($"SELECT * FROM {QuoteName(table.Database)}.{QuoteName(table.Schema)}.{QuoteName(table.Name)}");

                StringBuilder csv = new StringBuilder();
                csv.AppendLine(string.Join(",", columns.Select(column => ToCsvField(column[0]))));
                foreach (SqlDataElement row in rows)
                {
                    csv.AppendLine(string.Join(",", row.Select(ToCsvField)));
                }
                File.WriteAllText(Path.Combine(folder, $"{table.Database}.{table.Schema}.{table.Name}.csv"), csv.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to export the table {0}.{1}.{2}. Exception: {3}", table.Database, table.Schema, table.Name, ex);
            }
        }

        /// <summary>
        /// An identifier in brackets, as SQL Server's QUOTENAME gives it.
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// A value as a CSV field: binary data in hexadecimal, the rest as invariant text, quoted.
        /// </summary>
        private static string ToCsvField(object value)
        {
            string text = value is byte[] bytes
                ? "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            return "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        #endregion Private Methods
    }
}
