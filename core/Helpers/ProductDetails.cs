using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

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

        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string ManagementServer = "Management Server";
        private const string RecordingServer = "Recording Server";
        private const string EventServer = "Event Server";
        private const string LogServer = "Log Server";
        private static readonly string[] _componentNames = { ManagementServer, RecordingServer, EventServer, LogServer };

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

            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (RegistryKey uninstall = baseKey.OpenSubKey(UninstallKey))
                {
                    if (uninstall == null)
                    {
                        continue;
                    }

                    foreach (string subKeyName in uninstall.GetSubKeyNames())
                    {
                        using (RegistryKey product = uninstall.OpenSubKey(subKeyName))
                        {
                            // On a 32-bit Windows both views are the same list, so a name is taken
                            // once.
                            string displayName = product?.GetValue("DisplayName") as string;
                            if (displayName == null || !_componentNames.Any(displayName.Contains) || installedProducts.Contains(displayName))
                            {
                                continue;
                            }

                            installedProducts.Add(displayName);
                            if (Version.TryParse(product.GetValue("DisplayVersion") as string, out Version version))
                            {
                                installProperties.Add(new ProductInstallProperties { DisplayName = displayName, Version = version });
                            }
                        }
                    }
                }
            }

            _installedProducts = installedProducts;
            _installProperties = installProperties;
        }

        #endregion Public Methods

        #region Private Methods

        private static bool IsInstalled(string componentName)
        {
            return InstalledProducts.Any(name => name.Contains(componentName));
        }

        #endregion Private Methods
    }
}
