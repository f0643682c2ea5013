using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    /// <summary>
    /// What the tool reads from and writes to HKEY_LOCAL_MACHINE.
    /// </summary>
    public static class RegistryHelper
    {
        #region Private Fields

        /// <summary>
        /// Where Windows lists installed applications by executable name, each key's default value
        /// being the executable's full path.
        /// </summary>
        private const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// The configuration files of the product's installed desktop clients: each application
        /// of the App Paths list (both registry views) whose executable lies in a product folder
        /// and has its ".config" file beside it.
        /// </summary>
        public static IEnumerable<ConfigFile> GetClientConfigurationFiles()
        {
            List<ConfigFile> configurationFiles = new List<ConfigFile>();
            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (RegistryKey appPaths = baseKey.OpenSubKey(AppPathsKey))
                {
                    if (appPaths == null)
                    {
                        continue;
                    }

                    foreach (string subKeyName in appPaths.GetSubKeyNames())
                    {
                        using (RegistryKey application = appPaths.OpenSubKey(subKeyName))
                        {
                            string exePath = (application?.GetValue(null) as string)?.Trim('"');
                            string fileName = exePath + ".config";
                            // On a 32-bit Windows both views are the same list, so a file is taken
                            // once.
                            if (!IsInProductFolder(exePath) || !File.Exists(fileName) ||
                                configurationFiles.Any(file => string.Equals(file.FileName, fileName, StringComparison.OrdinalIgnoreCase)))
                            {
                                continue;
                            }

                            configurationFiles.Add(new ConfigFile
                            {
                                FileName = fileName,
                                VMSComponentType = ComponentType.Client,
                                ExeName = Path.GetFileName(exePath),
                                ExePath = exePath
                            });
                        }
                    }
                }
            }
            return configurationFiles;
        }

        /// <summary>
        /// The value under the key, or the value's default when it is not set.
        /// </summary>
        public static string GetLoggingRegistryKeyValue(string key, RegistryValue value)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey loggingKey = baseKey.OpenSubKey(key))
            {
                return Convert.ToString(loggingKey?.GetValue(value.Name) ?? value.DefaultValue);
            }
        }

        /// <summary>
        /// Writes the switch as a DWORD, 1 or 0, creating the key when it is missing.
        /// </summary>
        public static void SetLoggingRegistryKeyValue(string key, string valueName, bool value)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey loggingKey = baseKey.CreateSubKey(key))
            {
                loggingKey.SetValue(valueName, value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// The executable of the service, from its ImagePath without quotes and arguments; null
        /// when the service has none.
        /// </summary>
        internal static string GetServiceExecutablePath(string serviceName)
        {
            using (RegistryKey service = Registry.LocalMachine.OpenSubKey(ServicesKey + @"\" + serviceName))
            {
                string imagePath = service?.GetValue("ImagePath") as string;
                if (imagePath == null)
                {
                    return null;
                }

                int exeEnd = imagePath.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                return (exeEnd < 0 ? imagePath : imagePath.Substring(0, exeEnd + 4)).Trim().Trim('"');
            }
        }

        /// <summary>
        /// Whether the path lies in a folder of the product's name (under Program Files).
        /// </summary>
        internal static bool IsInProductFolder(string path)
        {
            return path != null && path.IndexOf($@"\{ResourceList.VideoOS}\", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion Internal Methods
    }
}
