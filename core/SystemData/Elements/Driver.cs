namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    /// <summary>
    /// A device and the driver it is run by.
    /// </summary>
    public class Driver
    {
        public string Name { get; set; }
        public string Uri { get; set; }
        public string Port { get; set; }
        public string Firmware { get; set; }
        public string IDHardware { get; set; }
        public string DriverName { get; set; }
        public string DeviceModel { get; set; }
    }
}
