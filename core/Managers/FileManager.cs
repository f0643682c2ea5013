using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using VideoOS.Diagnostics.Tools.Core.Creators;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// The additional files and folders a log collection takes, below "AdditionalFiles" in the
    /// archive: a file by its name, a folder by its name with its files at any depth.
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
        private readonly List<DirectoryInfo> _directories = new List<DirectoryInfo>();

        #endregion Private Fields

        #region Public Methods

        public void AddFile(FileInfo file)
        {
            _files.Add(file);
        }

        public void Reset()
        {
            _files.Clear();
            _directories.Clear();
        }

        #endregion Public Methods

        #region Internal Methods

        internal void AddDirectory(DirectoryInfo directory)
        {
            _directories.Add(directory);
        }

        /// <summary>
        /// Adds the files and folders; one that cannot be read is logged and left out.
        /// </summary>
        internal void Collect(ZipArchiveCreator zip, CancellationToken cancellationToken)
        {
            foreach (FileInfo file in _files)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Add(file.FullName, () => zip.AddFile(file.FullName, "AdditionalFiles/" + file.Name));
            }
            foreach (DirectoryInfo directory in _directories)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Add(directory.FullName, () => zip.AddDirectory(directory.FullName, "AdditionalFiles/" + directory.Name));
            }
        }

        /// <summary>
        /// Runs add, which adds the file or folder at path; a file that cannot be read (held
        /// exclusively, or gone) is logged and left out.
        /// </summary>
        internal static void Add(string path, Action add)
        {
            try
            {
                add();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logger.Logger.LogError("Unable to collect {0}. Exception: {1}", path, ex);
            }
        }

        #endregion Internal Methods
    }
}
