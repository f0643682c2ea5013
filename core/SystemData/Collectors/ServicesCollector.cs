using System.Collections.Generic;
using System.Linq;
using System.Management;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The product's Windows services, from WMI's Win32_Service: those whose program lies in a
    /// folder of the product.
    /// </summary>
    internal static class ServicesCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            var services = new VideoOSServices();
            foreach (ManagementBaseObject service in GetProductServices())
            {
                services.VideoOSServicesInformation.Add(new VideoOSService
                {
                    Name = WmiReader.Text(service, "DisplayName"),
                    // State is Running, Stopped and so on; Status is the service's condition, such
                    // as OK or Degraded.
                    Status = WmiReader.Text(service, "State"),
                    Condition = WmiReader.Text(service, "Status"),
                    StartMode = WmiReader.Text(service, "StartMode"),
                    LogOnAs = WmiReader.Text(service, "StartName")
                });
            }
            configuration.VideoOSServices = services;
        }

        /// <summary>
        /// The product's services, with DisplayName, State, Status, StartMode, StartName and
        /// ProcessId.
        /// </summary>
        public static List<ManagementBaseObject> GetProductServices()
        {
            return WmiReader.Get(@"root\cimv2", "SELECT DisplayName, State, Status, StartMode, StartName, PathName, ProcessId FROM Win32_Service")
                .Where(service => RegistryHelper.IsInProductFolder(WmiReader.Text(service, "PathName")))
                .OrderBy(service => WmiReader.Text(service, "DisplayName"))
                .ToList();
        }

        #endregion Public Methods
    }
}
