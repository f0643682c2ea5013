// Stand-in for the management server's device list: one device as the server describes it.
namespace VideoOS.ManagementServer.Devices
{
    public class Device
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Port { get; set; }
        public string Firmware { get; set; }
        public string HardwareId { get; set; }
        public string DriverName { get; set; }
        public string Model { get; set; }
    }
}
