using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VideoOS.Diagnostics.Tools.Core.Enumerations;

namespace VideoOS.Diagnostics.Tools.Core
{
    /// <summary>
    /// The XML configuration file of a product service or client. Its log switches are the
    /// appSettings entries (configuration/appSettings/add) whose key names logging (holds "Log",
    /// "Debug" or "Trace") and whose value is true or false.
    /// </summary>
    public class ConfigFile
    {
        #region Private Fields

        private static readonly string[] _loggingWords = { "Log", "Debug", "Trace" };

        /// <summary>
        /// A switch whose key holds this word turns on debug logging, which is announced.
        /// </summary>
        private const string _debugWord = "Debug";

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// The file's full path.
        /// </summary>
        public string FileName { get; set; }

        public ComponentType VMSComponentType { get; set; }

        /// <summary>
        /// The executable's file name and full path of a client; null for a service.
        /// </summary>
        public string ExeName { get; set; }
        public string ExePath { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Reads the file's log switches; false when it cannot be read or holds none.
        /// </summary>
        public bool GetLogLevels(out List<LogLevelItem> items)
        {
            items = new List<LogLevelItem>();
            try
            {
                foreach (XElement setting in GetSettings(XDocument.Load(FileName)))
                {
                    string key = (string)setting.Attribute("key");
                    if (key == null || !_loggingWords.Any(word => Contains(key, word)) || !bool.TryParse((string)setting.Attribute("value"), out bool value))
                    {
                        continue;
                    }

                    items.Add(new LogLevelItem
                    {
                        DisplayName = key,
                        LogLevelValue = value,
                        Metadata = new LogLevelItemMetadata
                        {
                            VMSComponentType = VMSComponentType,
                            ExeName = ExeName,
                            ExePath = ExePath,
                            Configuration = this,
                            ConfigurationKey = key,
                            IsCheckedOriginalValue = value,
                            TriggerNotification = Contains(key, _debugWord)
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to read the log levels of {0}. Exception: {1}", FileName, ex);
            }

            return items.Count > 0;
        }

        /// <summary>
        /// Writes the switch's IsCheckedValueForUpdate into its configuration file, which then is
        /// the switch's original value.
        /// </summary>
        public static void ToggleLogLevel(LogLevelItemMetadata metadata)
        {
            XDocument document = XDocument.Load(metadata.Configuration.FileName, LoadOptions.PreserveWhitespace);
            GetSettings(document)
                .First(setting => (string)setting.Attribute("key") == metadata.ConfigurationKey)
                .SetAttributeValue("value", metadata.IsCheckedValueForUpdate ? "true" : "false");
            document.Save(metadata.Configuration.FileName, SaveOptions.DisableFormatting);

            metadata.IsCheckedOriginalValue = metadata.IsCheckedValueForUpdate;
        }

        #endregion Public Methods

        #region Private Methods

        private static IEnumerable<XElement> GetSettings(XDocument document)
        {
            return document.Root.Elements("appSettings").Elements("add");
        }

        private static bool Contains(string key, string word)
        {
            return key.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion Private Methods
    }
}
