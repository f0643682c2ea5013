/*
 * Gives the vertical simple tab item its own default style key, so WPF applies the theme style
 * keyed by this type instead of TabItem's.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSVerticalSimpleTabItem : VideoOSTabItemBase
    {
        static VideoOSVerticalSimpleTabItem ()
        {
            DefaultStyleKeyProperty.OverrideMetadata
                               ( typeof(VideoOSVerticalSimpleTabItem),
                                          new FrameworkPropertyMetadata (typeof(VideoOSVerticalSimpleTabItem))
                               );
        }
    }
}
