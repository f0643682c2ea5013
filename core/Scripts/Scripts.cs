using System;

namespace VideoOS.Diagnostics.Tools.Core.Scripts
{
    /// <summary>
    /// The SQL scripts the tool runs, by name.
    /// </summary>
    public static class Scripts
    {
        public static string GetScriptByName(string name)
        {
            throw new NotImplementedException();
        }
    }
}
