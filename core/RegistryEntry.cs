using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core
{
    /// <summary>
    /// A registry key under HKEY_LOCAL_MACHINE that holds logging values.
    /// </summary>
    public class RegistryEntry
    {
        public string Category { get; set; }
        public string Key { get; set; }
        public List<RegistryValue> Values { get; set; }
    }
}
