/*
 * Row button that gives its inner ControlButton a neutral built-in Copy icon and a "Copy" tooltip,
 * on top of the row command set up by the base.
 */
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    internal class VideoOSDataGridRowButtonCopy : VideoOSDataGridRowButtonBase
    {
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template's ControlButton must be a VideoOSButtonTransparentBase here, not just a
            // Button.
            var button = Template.FindName("ControlButton", this) as VideoOSButtonTransparentBase;
            button.IconSource = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Copy, Appearance = VideoOSIconBuiltInSource.Appearances.Neutral };
            button.ToolTip = "Copy";
        }
    }
}
