/*
 * Declares the secondary destructive button: a ButtonSize dependency property, default Medium, and
 * a default style looked up by this type.
 */
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Class for Secondary Destructive Button.
    /// </summary>
    /// <seealso cref="VideoOSButtonBase" />
    public class VideoOSSecondaryDestructiveButton : VideoOSButtonBase
    {
        /// <summary>
        /// Button size.
        /// </summary>
        public static readonly DependencyProperty ButtonSizeProperty;

        static VideoOSSecondaryDestructiveButton()
        {
            // The owner is this class, so this property is separate from any other "ButtonSize"
            // registration.
            ButtonSizeProperty = DependencyProperty.Register("ButtonSize", typeof(ButtonSize), typeof(VideoOSSecondaryDestructiveButton),
                new PropertyMetadata(ButtonSize.Medium));
            // This makes the theme style keyed by this type apply instead of Button's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSSecondaryDestructiveButton),
                new FrameworkPropertyMetadata(typeof(VideoOSSecondaryDestructiveButton)));
        }

        /// <summary>
        /// Bindings and XAML write to ButtonSizeProperty directly and do not call this setter, so
        /// it should hold no extra logic.
        /// </summary>
        public ButtonSize ButtonSize
        {
            get { return (ButtonSize)GetValue(ButtonSizeProperty); }
            set { SetValue(ButtonSizeProperty, value); }
        }
    }
}
