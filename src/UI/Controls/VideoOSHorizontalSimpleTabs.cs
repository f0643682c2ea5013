/*
 * Tab control whose items are placed in horizontal simple tab items and which is styled through
 * its own default style key.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSHorizontalSimpleTabs : VideoOSTabBase
    {
        static VideoOSHorizontalSimpleTabs()
        {
            DefaultStyleKeyProperty.OverrideMetadata
                               ( typeof(VideoOSHorizontalSimpleTabs),
                                                    new FrameworkPropertyMetadata (typeof(VideoOSHorizontalSimpleTabs))
                               );
        }

        /// <summary>
        /// An item that is already a horizontal simple tab item is used as it is; any other item
        /// gets a new one from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride ( object item )
                                => ( item is VideoOSHorizontalSimpleTabItem );

        protected override DependencyObject GetContainerForItemOverride ( ) => new VideoOSHorizontalSimpleTabItem();
    }
}
