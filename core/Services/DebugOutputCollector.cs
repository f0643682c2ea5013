using System;

namespace VideoOS.Diagnostics.Tools.Core.Services
{
    /// <summary>
    /// Captures the debug output that processes on this machine write, with the id of the writing
    /// process.
    /// </summary>
    public static class DebugOutputCollector
    {
#pragma warning disable CS0067
        public static event Action<int, string> OnOutputDebugString;
#pragma warning restore CS0067

        public static void Start()
        {
            throw new NotImplementedException();
        }

        public static void Stop()
        {
            throw new NotImplementedException();
        }
    }
}
