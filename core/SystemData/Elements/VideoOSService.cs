/*
 * One product service. Status holds the WMI State and Condition holds the WMI Status, as
 * ServicesCollector maps them.
 */
namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class VideoOSService
    {
        public string Name { get; set; }
        public string Status { get; set; }
        public string Condition { get; set; }
        public string StartMode { get; set; }
        public string LogOnAs { get; set; }
    }
}
