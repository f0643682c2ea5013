// Stand-in for the management server's device list: the site's devices with their drivers, which
// only the site's management server can give. No management server can be reached here, so this
// stand-in answers as one with no devices.
using System.Collections.Generic;

namespace VideoOS.ManagementServer.Devices
{
    /// <summary>
    /// Asks a site's management server for its devices.
    /// </summary>
    public class DeviceListClient
    {
        public DeviceListClient(string serverName)
        {
        }

        /// <summary>
        /// The devices the management server knows, each with its driver.
        /// </summary>
        public List<Device> GetDevices()
        {
            return new List<Device>();
        }
    }
}
