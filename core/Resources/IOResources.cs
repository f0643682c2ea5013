using System;
using System.IO;

namespace VideoOS.Diagnostics.Tools.Core.Resources
{
    /// <summary>
    /// The folders and files the tool uses, with their Windows defaults. Each can be set, so that
    /// a run can be pointed at other folders.
    /// </summary>
    public static class IOResources
    {
        #region Properties

        /// <summary>
        /// The product's data folder, where the saved reports and the tool's own files live.
        /// </summary>
        public static string DiagnosticsPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ResourceList.VideoOS, "Diagnostics");

        /// <summary>
        /// The list of output folders whose log archives are shown, next to the saved reports.
        /// </summary>
        public static string XmlCacheFile { get; set; } = Path.Combine(DiagnosticsPath, "OutputFolders.xml");

        /// <summary>
        /// The tool's log, in the same folder as XmlCacheFile, so creating the log creates the
        /// folder before the cache file is saved.
        /// </summary>
        public static string LogFile { get; set; } = Path.Combine(DiagnosticsPath, "DiagnosticsTool.log");

        /// <summary>
        /// Where the collectors put files before they go into the archive.
        /// </summary>
        public static string TempFolder { get; set; } = Path.Combine(Path.GetTempPath(), "DiagnosticsTool");

        public static string Desktop { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

        /// <summary>
        /// The installed device drivers, with their ini files.
        /// </summary>
        public static string VideoDeviceDrivers { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), ResourceList.VideoOS, "Device Drivers");

        /// <summary>
        /// The product's install folder. Each server component has a folder here named as the
        /// component (its VideoOSProcess description), with its program and configuration files.
        /// </summary>
        public static string ProductInstallPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), ResourceList.VideoOS);

        /// <summary>
        /// The product's data folder in ProgramData, where its servers write their logs.
        /// </summary>
        public static string ProductDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ResourceList.VideoOS);

        #endregion Properties
    }
}
