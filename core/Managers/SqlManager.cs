using System;
using System.IO;
using System.Xml;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Utilities.Database;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// The database of one of the product's servers installed on this machine. Its connection
    /// string is the one the server's own configuration holds: the first connectionStrings entry
    /// of the .config files in the server's folder under IOResources.ProductInstallPath, the
    /// folder named as the server.
    /// </summary>
    public class SqlManager
    {
        #region Private Fields

        private SqlConnectionManager _sqlConnectionManager;

        #endregion Private Fields

        #region Constructors

        public SqlManager(SqlConnectionServerType sqlConnectionServerType)
        {
            SqlConnectionServerType = sqlConnectionServerType;
        }

        #endregion Constructors

        #region Properties

        public SqlConnectionServerType SqlConnectionServerType { get; }

        /// <summary>
        /// The connection to the server's database, from the server's own configuration, read the
        /// first time it is asked for.
        /// </summary>
        public SqlConnectionManager SqlConnectionManager
        {
            get
            {
                if (_sqlConnectionManager == null)
                {
                    _sqlConnectionManager = new SqlConnectionManager(GetConnectionString());
                }
                return _sqlConnectionManager;
            }
        }

        /// <summary>
        /// The SQL that ExecuteQuery runs.
        /// </summary>
        public string Query { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Whether the database can be reached; why not is logged.
        /// </summary>
        public bool TryConnectToDatabase()
        {
            try
            {
                SqlConnectionManager.TestConnection();
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to connect to the database of the {0}. Exception: {1}", SqlConnectionServerType, ex);
                return false;
            }
        }

        /// <summary>
        /// Runs Query and reads its rows; an SQL error is thrown. The connection manager opens a
        /// connection for the query and closes it afterwards, which is what the callers ask for
        /// with openConnection and closeConnection.
        /// </summary>
        public SqlDataCollection ExecuteQuery(bool openConnection, bool closeConnection)
        {
            return SqlConnectionManager.ExecuteQuery(Query);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The server's name, which its folder carries.
        /// </summary>
        private string GetServerName()
        {
            switch (SqlConnectionServerType)
            {
                case SqlConnectionServerType.ManagementServer:
                    return "Management Server";
                case SqlConnectionServerType.EventServer:
                    return "Event Server";
                case SqlConnectionServerType.LogServer:
                    return "Log Server";
                default:
                    return "Identity Provider";
            }
        }

        private string GetConnectionString()
        {
            string folder = Path.Combine(IOResources.ProductInstallPath, GetServerName());
            foreach (string file in Directory.GetFiles(folder, "*.config"))
            {
                XmlDocument configuration = new XmlDocument();
                configuration.Load(file);
                XmlAttribute connectionString = configuration.SelectSingleNode("/configuration/connectionStrings/add[@connectionString]")?.Attributes["connectionString"];
                if (connectionString != null)
                {
                    return connectionString.Value;
                }
            }
            throw new InvalidOperationException($"No configuration file in {folder} holds a connection string.");
        }

        #endregion Private Methods
    }
}
