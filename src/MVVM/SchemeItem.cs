/*
 * Pairs one scheme's drop-down entry with the drop-down entries of its tables.
 */
using System.Collections.Generic;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    internal class SchemeItem
    {
        public VideoOSDropDownItem Item { get; set; }
        public List<VideoOSDropDownItem> Tables { get; set; }
    }
}
