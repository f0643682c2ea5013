using System;
using VideoOS.Utilities.Database;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// The database of one of the product's servers installed on this machine.
    /// </summary>
    public class SqlManager
    {
        #region Constructors

        public SqlManager(SqlConnectionServerType sqlConnectionServerType)
        {
            SqlConnectionServerType = sqlConnectionServerType;
        }

        #endregion Constructors

        #region Properties

        public SqlConnectionServerType SqlConnectionServerType { get; }

        /// <summary>
        /// The connection to the server's database, from the server's own configuration.
        /// </summary>
        public SqlConnectionManager SqlConnectionManager
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The SQL that ExecuteQuery runs.
        /// </summary>
        public string Query { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Whether the database can be reached.
        /// </summary>
        public bool TryConnectToDatabase()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs Query and reads its rows; an SQL error is thrown.
        /// </summary>
        public SqlDataCollection ExecuteQuery(bool openConnection, bool closeConnection)
        {
            throw new NotImplementedException();
        }

        #endregion Public Methods
    }
}
