/*
 * Groups a header text with the sequence of name and value items listed under it.
 */
using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSGroupBoxWithExpanderViewItem
    {
        public string ItemHeader { get; set; }
        public IEnumerable<VideoOSGroupBoxViewItem> GroupBoxViewItems { get; set; }
    }
}
