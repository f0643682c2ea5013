using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// The installed product components and the licence.
    /// </summary>
    public class VideoOSProducts
    {
        public string License { get; set; }
        public List<VideoOSProduct> VideoOSProductsInformation { get; set; } = new List<VideoOSProduct>();
    }
}
