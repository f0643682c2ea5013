using System.Collections.Concurrent;
using VideoOS.Diagnostics.Tools.Core.MFASites;

namespace VideoOS.Diagnostics.Tools.Core.SystemData
{
    /// <summary>
    /// The sites of the current collection or opened report, each with its system configuration.
    /// </summary>
    public static class GlobalSystemData
    {
        public static ConcurrentDictionary<Site, SystemConfiguration> Instance { get; } = new ConcurrentDictionary<Site, SystemConfiguration>();

        public static void Reset()
        {
            Instance.Clear();
        }
    }
}
