namespace VideoOS.Diagnostics.Tools.Core.SystemData.Collectors
{
    /// <summary>
    /// A program or update as the Windows uninstall list shows it.
    /// </summary>
    internal class UninstallEntry
    {
        public string DisplayName { get; set; }
        public string DisplayVersion { get; set; }
        /// <summary>
        /// The program an update belongs to; null for a program.
        /// </summary>
        public string ParentDisplayName { get; set; }
        /// <summary>
        /// The date as written there: yyyyMMdd.
        /// </summary>
        public string InstallDate { get; set; }
        public string InstallLocation { get; set; }
    }
}
