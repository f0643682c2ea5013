/*
 * Asks the management server named by configuration.MachineName for its devices through
 * DeviceListClient. Each device, in the order returned, becomes one Driver whose fields take the
 * device's name, address, port, firmware, hardware ID, driver name and model. The new list
 * replaces configuration.DriverCollection.
 */
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;
using VideoOS.ManagementServer.Devices;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// The site's devices and their drivers, as the site's management server lists them.
    /// </summary>
    internal static class DriverCollector
    {
        #region Public Methods

        public static void Collect(SystemConfiguration configuration)
        {
            configuration.DriverCollection = new DeviceListClient(configuration.MachineName).GetDevices()
                .Select(device => new Driver
                {
                    Name = device.Name,
                    Uri = device.Address,
                    Port = device.Port,
                    Firmware = device.Firmware,
                    IDHardware = device.HardwareId,
                    DriverName = device.DriverName,
                    DeviceModel = device.Model
                })
                .ToList();
        }

        #endregion Public Methods
    }
}
