using System;
using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    public static class RegistryHelper
    {
        /// <summary>
        /// The configuration files of the product's installed desktop clients.
        /// </summary>
        public static IEnumerable<ConfigFile> GetClientConfigurationFiles()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The value under the key, or the value's default when it is not set.
        /// </summary>
        public static string GetLoggingRegistryKeyValue(string key, RegistryValue value)
        {
            throw new NotImplementedException();
        }

        public static void SetLoggingRegistryKeyValue(string key, string valueName, bool value)
        {
            throw new NotImplementedException();
        }
    }
}
