using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// DomainInformation holds the values as read, by name.
    /// </summary>
    public class Domain
    {
        public Dictionary<string, string> DomainInformation { get; set; } = new Dictionary<string, string>();
        public string Name { get; set; }
        public string CurrentUser { get; set; }
        public string MachineName { get; set; }
        public string Role { get; set; }
    }
}
