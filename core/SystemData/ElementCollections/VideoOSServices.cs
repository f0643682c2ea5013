/*
 * The product services section, a list created empty for entries to be appended to it.
 */
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    public class VideoOSServices
    {
        public List<VideoOSService> VideoOSServicesInformation { get; set; } = new List<VideoOSService>();
    }
}
