namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    /// <summary>
    /// The Windows event logs that can be exported.
    /// </summary>
    public enum EventViewerLog
    {
        Application,
        Security,
        Setup,
        System
    }
}
