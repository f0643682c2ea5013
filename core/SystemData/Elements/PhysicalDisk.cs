/*
 * One physical disk. All its values, including Index, Partitions and Size, are held as strings
 * rather than numbers.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class PhysicalDisk
    {
        public string MediaType { get; set; }
        public string Index { get; set; }
        public string InterfaceType { get; set; }
        public string Model { get; set; }
        public string Partitions { get; set; }
        public string Size { get; set; }
    }
}
