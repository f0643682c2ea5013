using System.IO;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The archive a log collection writes: ZipFileName in ZipFileFolder.
    /// </summary>
    public sealed class ZipArchiveCreator
    {
        #region Singleton

        public static ZipArchiveCreator Instance { get; } = new ZipArchiveCreator();

        private ZipArchiveCreator()
        {
            Reset();
        }

        #endregion Singleton

        #region Properties

        /// <summary>
        /// The folder the archive goes to; the desktop unless chosen.
        /// </summary>
        public string ZipFileFolder { get; set; }

        /// <summary>
        /// The archive's file name, with its extension.
        /// </summary>
        public string ZipFileName { get; set; }

        /// <summary>
        /// The support case number, when given.
        /// </summary>
        public string MSCNumber { get; set; }

        public string ZipSavePath => Path.Combine(ZipFileFolder, ZipFileName);

        #endregion Properties

        #region Public Methods

        public void Reset()
        {
            ZipFileFolder = IOResources.Desktop;
            ZipFileName = string.Empty;
            MSCNumber = string.Empty;
        }

        #endregion Public Methods
    }
}
