/*
 * One product component. Release is derived from Version, so version 23.2 gives "2023 R2".
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class VideoOSProduct
    {
        public string Name { get; set; }
        public string Release { get; set; }
        public string Version { get; set; }
    }
}
