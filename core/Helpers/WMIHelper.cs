using System;
using System.Collections.Generic;
using System.Management;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    public static class WMIHelper
    {
        /// <summary>
        /// The objects of the WMI class in the scope whose property contains the value.
        /// </summary>
        public static IEnumerable<ManagementObject> GetManagementObjectsWMI(string property, string scope, string wmiClass, string value)
        {
            throw new NotImplementedException();
        }
    }
}
