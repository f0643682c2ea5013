namespace VideoOS.Diagnostics.Tools.Core.Properties
{
    /// <summary>
    /// The namespace VideoOS.Diagnostics.Tools.Core.Properties, which the program imports; nothing of it
    /// is used, so it holds no public type.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
