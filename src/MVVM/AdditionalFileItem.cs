/*
 * Plain data holder pairing a file's name and full name with its FileInfo.
 */
using System.IO;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    public class AdditionalFileItem
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public FileInfo FileInfo { get; set; }
    }
}
