using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// The ports the product's services listen on.
    /// </summary>
    public class Ports
    {
        public List<ServicePort> PortsInformation { get; set; } = new List<ServicePort>();
    }
}
