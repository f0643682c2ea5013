using System;
using System.Globalization;
using System.IO;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.SystemData;

namespace VideoOS.Diagnostics.Tools.Core.Configuration
{
    /// <summary>
    /// Saves reports in the format ConfigurationReader opens, in IOResources.DiagnosticsPath, where
    /// the Logs and diagnostics tab lists them.
    /// </summary>
    public static class ConfigurationWriter
    {
        #region Public Methods

        /// <summary>
        /// Saves a site's system information as a .mclog file; path is the file written.
        /// </summary>
        public static bool SaveConfiguration(SystemConfiguration configuration, Site site, out string path)
        {
            path = GetReportPath("Diagnostics", site.Name, ".mclog");
            return Save(new SavedConfiguration { Site = site, SystemConfiguration = configuration }, path);
        }

        /// <summary>
        /// Saves an upgrade check as a .mpclog file; path is the file written. The check runs on
        /// the local site, which is named after the configuration's machine.
        /// </summary>
        public static bool SavePrerequisites(SystemConfiguration configuration, out string path)
        {
            path = GetReportPath("Prerequisites", configuration.MachineName, ".mpclog");
            return Save(new SavedConfiguration { Site = new Site { Name = configuration.MachineName }, SystemConfiguration = configuration }, path);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// For example "Diagnostics_SERVER1_2024.05.01 13.45.10.mclog".
        /// </summary>
        private static string GetReportPath(string kind, string name, string extension)
        {
            string timeStamp = DateTime.Now.ToString("yyyy.MM.dd HH.mm.ss", CultureInfo.InvariantCulture);
            return Path.Combine(IOResources.DiagnosticsPath, kind + "_" + name + "_" + timeStamp + extension);
        }

        private static bool Save(SavedConfiguration savedConfiguration, string path)
        {
            try
            {
                IOManager.Instance.VerifyDirectoryExists(IOResources.DiagnosticsPath, true);
                using (FileStream stream = File.Create(path))
                {
                    SavedConfiguration.Serializer.Serialize(stream, savedConfiguration);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to save the report {0}. Error {1}", path, ex);
                return false;
            }
        }

        #endregion Private Methods
    }
}
