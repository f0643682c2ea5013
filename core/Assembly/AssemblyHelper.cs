using System.IO;

namespace VideoOS.Diagnostics.Tools.Core.Assembly
{
    public static class AssemblyHelper
    {
        /// <summary>
        /// The text of a file embedded in this library, by its manifest resource name.
        /// </summary>
        public static string GetEmbeddedFileContent(string resourceName)
        {
            using (Stream stream = typeof(AssemblyHelper).Assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
