using System;

namespace VideoOS.Diagnostics.Tools.Core.Assembly
{
    public static class AssemblyHelper
    {
        /// <summary>
        /// The text of a file embedded in this library, by its manifest resource name.
        /// </summary>
        public static string GetEmbededFileContent(string resourceName)
        {
            throw new NotImplementedException();
        }
    }
}
