namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    /// <summary>
    /// The versions an upgrade can be checked for, oldest first. Each name holds the two digits of
    /// the year before 'R' and the release after it, as the version list parses them: V23R2 is
    /// 23.2.
    /// </summary>
    public enum VideoOSVersion
    {
        V23R1,
        V23R2,
        V23R3,
        V24R1,
        V24R2
    }
}
