using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections
{
    /// <summary>
    /// The installed Visual C++ and .NET runtimes.
    /// </summary>
    public class MicrosoftProducts
    {
        public List<MicrosoftProduct> VCPlusPlus { get; set; } = new List<MicrosoftProduct>();
        public List<MicrosoftProduct> DotNet { get; set; } = new List<MicrosoftProduct>();
    }
}
