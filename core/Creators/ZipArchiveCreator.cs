using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Creators
{
    /// <summary>
    /// The archive a log collection writes: ZipFileName in ZipFileFolder. The collection opens it,
    /// each collector adds its files under a folder of its own, and the collection closes it.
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

        #region Private Fields

        private ZipArchive _archive;
        private readonly HashSet<string> _entryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// The folder the archive goes to; the desktop unless chosen.
        /// </summary>
        public string ZipFileFolder { get; set; }

        /// <summary>
        /// The archive's file name, with its extension; it holds the case number when one is
        /// given.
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

        #region Internal Methods

        /// <summary>
        /// Creates the archive at ZipSavePath, and its folder if missing; an archive there is
        /// replaced.
        /// </summary>
        internal void Open()
        {
            Directory.CreateDirectory(ZipFileFolder);
            _entryNames.Clear();
            _archive = new ZipArchive(new FileStream(ZipSavePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None), ZipArchiveMode.Create);
        }

        /// <summary>
        /// Adds the file as entryName ("folder/name"). The file is read while others may still
        /// write it, as the servers do with their logs. A name already in the archive gets a number.
        /// </summary>
        internal void AddFile(string path, string entryName)
        {
            // The file is opened first, so one that cannot be read leaves no empty entry.
            using (FileStream source = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                ZipArchiveEntry entry = _archive.CreateEntry(GetUniqueEntryName(entryName.Replace('\\', '/')), CompressionLevel.Optimal);
                entry.LastWriteTime = File.GetLastWriteTime(path);
                using (Stream target = entry.Open())
                {
                    source.CopyTo(target);
                }
            }
        }

        /// <summary>
        /// Adds every file under the folder, at any depth, below entryFolder.
        /// </summary>
        internal void AddDirectory(string folder, string entryFolder)
        {
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                AddFile(file, entryFolder + "/" + GetRelativePath(folder, file));
            }
        }

        /// <summary>
        /// Writes the archive's end and closes it; nothing happens when it is not open.
        /// </summary>
        internal void Close()
        {
            _archive?.Dispose();
            _archive = null;
        }

        /// <summary>
        /// The path of a file below root, relative to root.
        /// </summary>
        internal static string GetRelativePath(string root, string path)
        {
            return path.Substring(root.TrimEnd('\\', '/').Length + 1);
        }

        #endregion Internal Methods

        #region Private Methods

        private string GetUniqueEntryName(string entryName)
        {
            string uniqueName = entryName;
            for (int number = 2; !_entryNames.Add(uniqueName); number++)
            {
                uniqueName = Path.ChangeExtension(entryName, null) + $" ({number})" + Path.GetExtension(entryName);
            }
            return uniqueName;
        }

        #endregion Private Methods
    }
}
