using System.ComponentModel;

namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    /// <summary>
    /// The kinds of process dump offered, with the values of the Windows MINIDUMP_TYPE. The
    /// descriptions are what the user picks from, so each is unique.
    /// </summary>
    public enum MiniDumpType
    {
        [Description("Normal")]
        MiniDumpNormal = 0x00000000,
        [Description("With data segments")]
        MiniDumpWithDataSegs = 0x00000001,
        [Description("Full memory")]
        MiniDumpWithFullMemory = 0x00000002,
        [Description("With handle data")]
        MiniDumpWithHandleData = 0x00000004
    }
}
