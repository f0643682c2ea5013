namespace VideoOS.Diagnostics.Tools.Core.Enumerations
{
    /// <summary>
    /// The device drivers' ini files: ResourceList.DevicesIniFileName and
    /// ResourceList.ProxiesIniFileName.
    /// </summary>
    public enum IniFileType
    {
        DeviceIni,
        ProxyIni
    }
}
