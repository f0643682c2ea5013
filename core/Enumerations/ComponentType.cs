namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    /// <summary>
    /// What runs a component: a Windows service or a desktop client.
    /// </summary>
    public enum ComponentType
    {
        Service,
        Client
    }
}
