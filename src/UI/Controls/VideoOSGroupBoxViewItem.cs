/*
 * Pairs a name text with a value text for one listed entry.
 */
namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSGroupBoxViewItem
    {
        public string NameText { get; set; }

        public string ValueText { get; set; }

    }
}
