using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    /// <summary>
    /// One row per port the port test checked.
    /// </summary>
    public class AvailablePortsResults : List<VideoOSPort>
    {
    }
}
