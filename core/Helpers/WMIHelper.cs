using System.Collections.Generic;
using System.Linq;
using System.Management;
using VideoOS.Diagnostics.Tools.Core.SystemData.Collectors;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    public static class WMIHelper
    {
        /// <summary>
        /// The objects of the WMI class in the scope whose property contains the value.
        /// </summary>
        public static IEnumerable<ManagementObject> GetManagementObjectsWMI(string property, string scope, string wmiClass, string value)
        {
            return WmiReader.Get(scope, string.Format("SELECT * FROM {0} WHERE {1} LIKE '%{2}%'", wmiClass, property, value)).Cast<ManagementObject>().ToList();
        }
    }
}
