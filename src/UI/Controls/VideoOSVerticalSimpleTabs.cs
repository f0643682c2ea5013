/*
 * Tab control whose items are placed in vertical simple tab items and which is styled through its
 * own default style key.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSVerticalSimpleTabs : VideoOSTabBase
    {
        static VideoOSVerticalSimpleTabs()
        {
            DefaultStyleKeyProperty.OverrideMetadata
                               ( typeof(VideoOSVerticalSimpleTabs),
                                                    new FrameworkPropertyMetadata (typeof(VideoOSVerticalSimpleTabs))
                               );
        }

        /// <summary>
        /// A vertical simple tab item is used as its own container; any other item is wrapped in a
        /// new one from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride ( object item )
                                => ( item is VideoOSVerticalSimpleTabItem );

        protected override DependencyObject GetContainerForItemOverride ( ) => new VideoOSVerticalSimpleTabItem();
    }
}
