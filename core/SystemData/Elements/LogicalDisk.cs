/*
 * One logical disk. Every value, including FreeSpace and Size, is held as text rather than a
 * number.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class LogicalDisk
    {
        public string DeviceID { get; set; }
        public string Description { get; set; }
        public string FreeSpace { get; set; }
        public string Size { get; set; }
        public string VolumeName { get; set; }
    }
}
