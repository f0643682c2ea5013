using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tools.Core
{
    /// <summary>
    /// Where a log switch lives and what changing it takes: the configuration file of a service or
    /// client, a device driver ini file, or a registry value.
    /// </summary>
    public class LogLevelItemMetadata
    {
        #region Component

        public ComponentType VMSComponentType { get; set; }
        public ServiceController ServiceController { get; set; }
        public string ExeName { get; set; }
        public string ExePath { get; set; }

        #endregion Component

        #region Value

        /// <summary>
        /// The value the switch has in its file.
        /// </summary>
        public bool IsCheckedOriginalValue { get; set; }

        /// <summary>
        /// The value to write.
        /// </summary>
        public bool IsCheckedValueForUpdate { get; set; }

        /// <summary>
        /// Set for a switch whose logging is heavy enough that turning it on is announced.
        /// </summary>
        public bool TriggerNotification { get; set; }
        public bool IsNotified { get; set; }

        #endregion Value

        #region Configuration file

        public ConfigFile Configuration { get; set; }

        /// <summary>
        /// The key of the switch's appSettings entry in Configuration.
        /// </summary>
        public string ConfigurationKey { get; set; }

        #endregion Configuration file

        #region Ini file

        public bool IsIniFile { get; set; }
        public IniFileType IniType { get; set; }
        public string FullFileName { get; set; }
        public List<string> IniFileLines { get; set; }
        public List<FileInfo> Files { get; set; } = new List<FileInfo>();
        public int IndexOfLogging { get; set; }

        #endregion Ini file

        #region Registry

        public bool IsRegistryLog { get; set; }
        public RegistryEntry RegistryEntry { get; set; }

        #endregion Registry
    }
}
