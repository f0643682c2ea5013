using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// Reads objects of Windows Management Instrumentation on this machine.
    /// </summary>
    internal static class WmiReader
    {
        #region Public Methods

        /// <summary>
        /// The objects a WQL query finds in a namespace, such as root\cimv2.
        /// </summary>
        public static List<ManagementBaseObject> Get(string scope, string query)
        {
            using (var searcher = new ManagementObjectSearcher(scope, query))
            using (ManagementObjectCollection results = searcher.Get())
            {
                return results.Cast<ManagementBaseObject>().ToList();
            }
        }

        /// <summary>
        /// A property's value as text; empty when it has none.
        /// </summary>
        public static string Text(ManagementBaseObject item, string property)
        {
            return Convert.ToString(item[property], CultureInfo.InvariantCulture);
        }

        #endregion Public Methods
    }
}
