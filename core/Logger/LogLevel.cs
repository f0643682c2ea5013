namespace VideoOS.Diagnostics.Tools.Core.Logger
{
    /// <summary>
    /// The level written in front of each line of the tool's log.
    /// </summary>
    public enum LogLevel
    {
        Info,
        General,
        Error
    }
}
