namespace VideoOS.Diagnostics.Tools.Core.Commandline
{
    /// <summary>
    /// The process exit code of a command-line run.
    /// </summary>
    public enum ExitCode
    {
        Success = 0,
        FormatError = 1,
        WrongConfigurationFile = 2,
        CollectionFailed = 3
    }
}
