/*
 * Keeps two lists of installed components, filled together in one pass over the uninstall entries:
 * all matching display names, and those among them with a parsable version. Either list property
 * loads both when its own field is still null, and each Is...Installed check reads
 * InstalledProducts, so the first of any of these triggers the read. Calling LoadInstalledProducts
 * again rereads the entries and replaces both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.SystemData.Collectors;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    /// <summary>
    /// The product components installed on this machine, read from the Windows uninstall list
    /// (both registry views) the first time they are asked for or when LoadInstalledProducts is
    /// called. A component is recognised by its name.
    /// </summary>
    public static class ProductDetails
    {
        #region Private Fields

        private const string ManagementServer = "Management Server";
        private const string RecordingServer = "Recording Server";
        private const string EventServer = "Event Server";
        private const string LogServer = "Log Server";
        /// <summary>
        /// Matching is by substring: an entry counts when its display name contains any of these
        /// names anywhere in it.
        /// </summary>
        private static readonly string[] _componentNames = { ManagementServer, RecordingServer, EventServer, LogServer };

        /// <summary>
        /// Null until the first load; both fields are set together at the end of
        /// LoadInstalledProducts.
        /// </summary>
        private static List<string> _installedProducts;
        private static List<ProductInstallProperties> _installProperties;

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// The display names of the installed components.
        /// </summary>
        public static List<string> InstalledProducts
        {
            get
            {
                if (_installedProducts == null)
                {
                    LoadInstalledProducts();
                }
                return _installedProducts;
            }
        }

        /// <summary>
        /// The installed components that give a version.
        /// </summary>
        public static List<ProductInstallProperties> InstallProperties
        {
            get
            {
                if (_installProperties == null)
                {
                    LoadInstalledProducts();
                }
                return _installProperties;
            }
        }

        public static bool IsManagementServerInstalled => IsInstalled(ManagementServer);
        public static bool IsRecordingServerInstalled => IsInstalled(RecordingServer);
        public static bool IsEventServerInstalled => IsInstalled(EventServer);
        public static bool IsLogServerInstalled => IsInstalled(LogServer);

        #endregion Properties

        #region Public Methods

        public static void LoadInstalledProducts()
        {
            List<string> installedProducts = new List<string>();
            List<ProductInstallProperties> installProperties = new List<ProductInstallProperties>();

            foreach (UninstallEntry entry in UninstallList.Read())
            {
                // Skips entries naming no component, and a display name already taken, such as the
                // same product listed in both registry views, so each name is kept once.
                if (!_componentNames.Any(entry.DisplayName.Contains) || installedProducts.Contains(entry.DisplayName))
                {
                    continue;
                }

                installedProducts.Add(entry.DisplayName);
                // A component whose version is missing or unparsable, such as empty text, stays in
                // InstalledProducts but is left out of InstallProperties; "24.1.0" parses to
                // 24.1.0 and is kept.
                if (Version.TryParse(entry.DisplayVersion, out Version version))
                {
                    installProperties.Add(new ProductInstallProperties { DisplayName = entry.DisplayName, Version = version });
                }
            }

            // Assigned only after the loop, so a read that throws leaves the previous lists in
            // place.
            _installedProducts = installedProducts;
            _installProperties = installProperties;
        }

        #endregion Public Methods

        #region Private Methods

        private static bool IsInstalled(string componentName)
        {
            // True when any installed display name contains the component name, so "Example Log
            // Server" counts for the log server.
            return InstalledProducts.Any(name => name.Contains(componentName));
        }

        #endregion Private Methods
    }
}
