using System.Collections.Generic;
using System.Linq;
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
            var query = new SelectQuery(wmiClass, string.Format("{0} LIKE '%{1}%'", property, value));
            using (var searcher = new ManagementObjectSearcher(new ManagementScope(scope), query))
            {
                return searcher.Get().Cast<ManagementObject>().ToList();
            }
        }
    }
}
