using System.Collections.Generic;
using System.IO;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// The additional files a log collection takes.
    /// </summary>
    public sealed class FileManager
    {
        #region Singleton

        public static FileManager Instance { get; } = new FileManager();

        private FileManager()
        {
        }

        #endregion Singleton

        #region Private Fields

        private readonly List<FileInfo> _files = new List<FileInfo>();

        #endregion Private Fields

        #region Public Methods

        public void AddFile(FileInfo file)
        {
            _files.Add(file);
        }

        public void Reset()
        {
            _files.Clear();
        }

        #endregion Public Methods
    }
}
