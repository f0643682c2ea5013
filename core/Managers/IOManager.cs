using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    /// <summary>
    /// Folder and file work of the tool. The character checks use the Windows rules wherever the
    /// tool runs.
    /// </summary>
    public sealed class IOManager
    {
        #region Singleton

        public static IOManager Instance { get; } = new IOManager();

        private IOManager()
        {
        }

        #endregion Singleton

        #region Private Fields

        /// <summary>
        /// The characters Windows allows in no path: the control characters and "&lt;&gt;|.
        /// </summary>
        private static readonly char[] _invalidPathCharacters =
            new[] { '"', '<', '>', '|' }.Concat(Enumerable.Range(0, 32).Select(c => (char)c)).ToArray();

        /// <summary>
        /// The characters Windows allows in no file name: those of a path and :*?\/.
        /// </summary>
        private static readonly char[] _invalidFileNameCharacters =
            _invalidPathCharacters.Concat(new[] { ':', '*', '?', '\\', '/' }).ToArray();

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// The extensions of the log files a log collection takes from the product's folders.
        /// </summary>
        internal List<string> LogFileExtensions { get; private set; } = GetDefaultExtensions();

        #endregion Properties

        #region Directories

        /// <summary>
        /// Whether the directory exists; with create, a missing one is created and true returned.
        /// </summary>
        public bool VerifyDirectoryExists(string path, bool create)
        {
            if (Directory.Exists(path))
            {
                return true;
            }
            if (create)
            {
                CreateDirectory(path);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the directory and any missing parent.
        /// </summary>
        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Adds the full path of every file named fileName under rootDirectory, at any depth, to
        /// foundFiles. A missing root has none.
        /// </summary>
        public void FindAllFileInstancesRecursive(string rootDirectory, string fileName, List<string> foundFiles)
        {
            if (!Directory.Exists(rootDirectory))
            {
                return;
            }

            foundFiles.AddRange(Directory.GetFiles(rootDirectory)
                .Where(file => string.Equals(Path.GetFileName(file), fileName, StringComparison.OrdinalIgnoreCase)));
            foreach (string directory in Directory.GetDirectories(rootDirectory))
            {
                FindAllFileInstancesRecursive(directory, fileName, foundFiles);
            }
        }

        #endregion Directories

        #region Character checks

        /// <summary>
        /// Whether the text holds characters no Windows file name may hold; invalidCharacters lists
        /// each of them once.
        /// </summary>
        public bool ContainsInvalidFileNameCharacters(string text, out List<char> invalidCharacters)
        {
            invalidCharacters = text.Where(_invalidFileNameCharacters.Contains).Distinct().ToList();
            return invalidCharacters.Count > 0;
        }

        /// <summary>
        /// Whether the text holds characters no Windows path may hold; invalidCharacters lists each
        /// of them once.
        /// </summary>
        public bool ContainsInvalidPathCharacters(string text, out List<char> invalidCharacters)
        {
            invalidCharacters = text.Where(_invalidPathCharacters.Contains).Distinct().ToList();
            return invalidCharacters.Count > 0;
        }

        #endregion Character checks

        #region Clean-up

        /// <summary>
        /// Deletes the file a collection left unfinished, if it is there.
        /// </summary>
        public void CleanIncompleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to delete the incomplete file {0}. Exception: {1}", path, ex);
            }
        }

        /// <summary>
        /// Deletes IOResources.TempFolder with what the collectors put there.
        /// </summary>
        public void CleanTempFolder()
        {
            try
            {
                if (Directory.Exists(IOResources.TempFolder))
                {
                    Directory.Delete(IOResources.TempFolder, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to clean the temporary folder {0}. Exception: {1}", IOResources.TempFolder, ex);
            }
        }

        /// <summary>
        /// Sets the log-file extensions back to those of the product's logs, .log and .txt.
        /// </summary>
        public void ResetExtensions()
        {
            LogFileExtensions = GetDefaultExtensions();
        }

        private static List<string> GetDefaultExtensions()
        {
            return new List<string> { ".log", ".txt" };
        }

        #endregion Clean-up
    }
}
