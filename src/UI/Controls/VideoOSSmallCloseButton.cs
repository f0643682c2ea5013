using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// A small transparent button with fixed cross icon.
    /// </summary>
    /// <seealso cref="VideoOSButtonBase" />
    public class VideoOSSmallCloseButton : VideoOSButtonBase
    {
        static VideoOSSmallCloseButton()
        {
            // Makes the control use the default style keyed by its own type, which supplies the
            // fixed cross icon.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSSmallCloseButton),
                new FrameworkPropertyMetadata(typeof(VideoOSSmallCloseButton)));
        }
    }
}
