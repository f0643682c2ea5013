/*
 * Declares a destructive button with a ButtonSize property, default Medium, and points WPF at a
 * default style keyed by this type.
 */
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Class for Primary Destructive Button.
    /// </summary>
    /// <seealso cref="VideoOSButtonBase" />
    public class VideoOSPrimaryDestructiveButton : VideoOSButtonBase
    {
        /// <summary>
        /// Button size.
        /// </summary>
        public static readonly DependencyProperty ButtonSizeProperty;

        static VideoOSPrimaryDestructiveButton()
        {
            // Registered with this class as owner, so other buttons can register their own
            // "ButtonSize" without a clash.
            ButtonSizeProperty = DependencyProperty.Register("ButtonSize", typeof(ButtonSize), typeof(VideoOSPrimaryDestructiveButton),
                new PropertyMetadata(ButtonSize.Medium));
            // Without this override the control would take Button's default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSPrimaryDestructiveButton),
                new FrameworkPropertyMetadata(typeof(VideoOSPrimaryDestructiveButton)));
        }

        /// <summary>
        /// XAML and bindings set the value through ButtonSizeProperty, not through these accessors,
        /// so any logic placed here would be skipped.
        /// </summary>
        public ButtonSize ButtonSize
        {
            get { return (ButtonSize)GetValue(ButtonSizeProperty); }
            set { SetValue(ButtonSizeProperty, value); }
        }
    }
}
