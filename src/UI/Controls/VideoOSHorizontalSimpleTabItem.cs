/*
 * Gives the horizontal simple tab item its own default style key, so WPF looks up a theme style
 * keyed by this type instead of the TabItem one.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSHorizontalSimpleTabItem : VideoOSTabItemBase
    {
        static VideoOSHorizontalSimpleTabItem ()
        {
            DefaultStyleKeyProperty.OverrideMetadata
                               ( typeof(VideoOSHorizontalSimpleTabItem),
                                                    new FrameworkPropertyMetadata (typeof(VideoOSHorizontalSimpleTabItem))
                               );
        }
    }
}
