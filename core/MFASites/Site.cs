using System;

namespace VideoOS.Diagnostics.Tools.Core.MFASites
{
    /// <summary>
    /// A site whose system configuration is collected. Its Name identifies it in GlobalSystemData.
    /// </summary>
    public class Site
    {
        public string Name { get; set; }

        /// <summary>
        /// A site for the local machine that holds nothing but its name.
        /// </summary>
        public static Site CreateEmptySite()
        {
            return new Site { Name = Environment.MachineName };
        }
    }
}
