using System;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    /// <summary>
    /// An installed product component as Windows lists it for uninstalling.
    /// </summary>
    public class ProductInstallProperties
    {
        public string DisplayName { get; set; }
        public Version Version { get; set; }
    }
}
