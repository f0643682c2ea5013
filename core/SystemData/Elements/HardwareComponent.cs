using System;
using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core.SystemData.Elements
{
    /// <summary>
    /// The values of one piece of hardware, in the order shown. Each key pairs the name the value
    /// is read by with the label it is shown with.
    /// </summary>
    public class HardwareComponent
    {
        public List<KeyValuePair<Tuple<string, string>, string>> Items { get; set; } = new List<KeyValuePair<Tuple<string, string>, string>>();
    }
}
