using Microsoft.Win32;

namespace VideoOS.Diagnostics.Tools.Core
{
    /// <summary>
    /// A value of a RegistryEntry, with the value it has when it is not set.
    /// </summary>
    public class RegistryValue
    {
        public RegistryValue(string name, RegistryValueKind kind, string defaultValue)
        {
            Name = name;
            Kind = kind;
            DefaultValue = defaultValue;
        }

        public string Name { get; set; }
        public RegistryValueKind Kind { get; set; }
        public string DefaultValue { get; set; }
    }
}
