namespace VideoOS.Diagnostics.Tools.Core.CodeTimer
{
    /// <summary>
    /// The namespace VideoOS.Diagnostics.Tools.Core.CodeTimer, which the program imports; nothing of it
    /// is used, so it holds no public type.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
