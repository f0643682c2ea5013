using System;
using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core
{
    /// <summary>
    /// The XML configuration file of a product service or client.
    /// </summary>
    public class ConfigFile
    {
        /// <summary>
        /// The file's full path.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Reads the file's log switches; false when it cannot be read or holds none.
        /// </summary>
        public bool GetLogLevels(out List<LogLevelItem> items)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the switch's IsCheckedValueForUpdate into its configuration file.
        /// </summary>
        public static void ToggleLogLevel(LogLevelItemMetadata metadata)
        {
            throw new NotImplementedException();
        }
    }
}
