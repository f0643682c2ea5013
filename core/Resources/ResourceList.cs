namespace VideoOS.Diagnostics.Tools.Core.Resources
{
    /// <summary>
    /// Names and texts of the tool.
    /// </summary>
    public static class ResourceList
    {
        #region Names

        /// <summary>
        /// The name of the product's folders under ProgramData and Program Files.
        /// </summary>
        public static string VideoOS => "VideoOS";

        public static string DevicesIniFileName => "Devices.ini";

        public static string ProxiesIniFileName => "Proxies.ini";

        /// <summary>
        /// The archive name without a case number: {0} machine name, {1} time stamp.
        /// </summary>
        public static string ZipFileName => "Diagnostics_{0}_{1}.zip";

        /// <summary>
        /// The archive name with a case number: {0} case number, {1} machine name, {2} time stamp.
        /// </summary>
        public static string ZipFileNameExtended => "{0}_Diagnostics_{1}_{2}.zip";

        #endregion Names

        #region Texts

        /// <summary>
        /// A value that could not be read.
        /// </summary>
        public static string NotAvailable => "N/A";

        public static string PrerequisitesPageInitialHeader => "Upgrade prerequisites check";

        public static string LiveModeEmptyGridToolTipMessage => "No debug messages have been received yet.";

        public static string VMSDriversLoggingOnMessage => "Debug logging of the device drivers is off. Set the logging level of the device drivers to 5 in the Log levels tab to see their debug messages.";

        #endregion Texts
    }
}
