using System.ComponentModel;

namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    /// <summary>
    /// The product components that hold ports, described by the names the components go by.
    /// </summary>
    public enum VideoOSProcess
    {
        [Description("Management Server")]
        ManagementServer,
        [Description("Recording Server")]
        RecordingServer,
        [Description("Event Server")]
        EventServer,
        [Description("Log Server")]
        LogServer
    }
}
