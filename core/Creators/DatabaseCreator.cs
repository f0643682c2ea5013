namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The database backups or table exports of a log collection.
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
    }
}
