/*
 * One plug-in. Unlike Patch, its InstallDate is a DateTime rather than text.
 */
using System;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    public class MIPPlugin
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public DateTime InstallDate { get; set; }
    }
}
