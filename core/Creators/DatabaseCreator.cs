using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Data.SqlClient;
using VideoOS.Diagnostics.Tools.Core.Database;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MVVM.Database;
using VideoOS.Utilities.Database;

// System.Data.SqlClient is marked obsolete; it is the client the product's connection strings are
// written for (it does not force encryption).
#pragma warning disable CS0618

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The database backups or table exports of a log collection, below "Database" in the archive:
    /// a full copy-only backup "&lt;database&gt;.bak" of the surveillance database (the management
    /// server's, else the event server's) and of the log server's, written by the SQL Server on
    /// this machine into its own backup folder and removed once in the archive, or each table chosen in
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
        /// Adds the backups, and writes the exports into the folder and adds them. A database or
        /// table that fails is logged and left out.
        /// </summary>
        internal void Create(ZipArchiveCreator zip, string folder, CancellationToken cancellationToken)
        {
            Directory.CreateDirectory(folder);
            if (IncludeDatabaseBackup)
            {
                Backup(ProductDetails.IsManagementServerInstalled ? SqlConnectionServerType.ManagementServer : SqlConnectionServerType.EventServer, zip);
            }
            cancellationToken.ThrowIfCancellationRequested();
            if (IncludeLogServerBackup)
            {
                Backup(SqlConnectionServerType.LogServer, zip);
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

        /// <summary>
        /// The SQL Server writes the backup under its own account, so it goes to the server's
        /// default backup folder (a bare file name, unique so that no other backup is overwritten);
        /// msdb gives the written file's path.
        /// </summary>
        private static void Backup(SqlConnectionServerType serverType, ZipArchiveCreator zip)
        {
            try
            {
                SqlConnectionManager server = new SqlManager(serverType).SqlConnectionManager;
                string fileName = server.DatabaseName + "_" + Guid.NewGuid().ToString("N") + ".bak";
                using (SqlConnection connection = new SqlConnection(server.ConnectionString))
                // A backup outlasts the default command time-out, so this command has none.
                using (SqlCommand backup = new SqlCommand(
                    "BACKUP DATABASE @database TO DISK = @file WITH COPY_ONLY, INIT; " +
                    "SELECT TOP 1 family.physical_device_name FROM msdb.dbo.backupset AS backupSet " +
                    "JOIN msdb.dbo.backupmediafamily AS family ON family.media_set_id = backupSet.media_set_id " +
                    "WHERE backupSet.database_name = @database AND RIGHT(family.physical_device_name, LEN(@file)) = @file " +
                    "ORDER BY backupSet.backup_set_id DESC", connection) { CommandTimeout = 0 })
                {
                    backup.Parameters.Add(new SqlParameter("@database", server.DatabaseName));
                    backup.Parameters.Add(new SqlParameter("@file", fileName));
                    connection.Open();
                    string path = (string)backup.ExecuteScalar();
                    try
                    {
                        zip.AddFile(path, "Database/" + server.DatabaseName + ".bak");
                    }
                    finally
                    {
                        File.Delete(path);
                    }
                }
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
