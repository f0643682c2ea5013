namespace VideoOS.Diagnostics.Tools.Core
{
    /// <summary>
    /// A log switch of a component's configuration file, as it is now.
    /// </summary>
    public class LogLevelItem
    {
        public string DisplayName { get; set; }
        public bool LogLevelValue { get; set; }
        public LogLevelItemMetadata Metadata { get; set; }
    }
}
