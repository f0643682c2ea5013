using System.Windows;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// HyperLink Primary Button class.
    /// </summary>
    /// <seealso cref="VideoOSButtonBase" />
    public class VideoOSPrimaryHyperlinkButton : VideoOSButtonBase
    {
        /// <summary>
        /// The navigate URI
        /// </summary>
        public static readonly DependencyProperty NavigateUriProperty;

        static VideoOSPrimaryHyperlinkButton()
        {
            // Has no default value, so NavigateUri is null until it is set.
            NavigateUriProperty = DependencyProperty.Register("NavigateUri", typeof(string), typeof(VideoOSPrimaryHyperlinkButton),
                new PropertyMetadata());
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSPrimaryHyperlinkButton),
                new FrameworkPropertyMetadata(typeof(VideoOSPrimaryHyperlinkButton)));
        }

        /// <summary>
        /// Gets or sets the navigate URI.
        /// </summary>
        /// <value>The navigate URI.</value>
        public string NavigateUri
        {
            get { return (string)GetValue(NavigateUriProperty); }
            set { SetValue(NavigateUriProperty, value); }
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseDown" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" /> that contains the event data.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
           // This does not call the base method, so the click is not passed on to Button handling.
           // Process.Start opens the URI with the shell; with no URI set there is nothing to open.
           if (!string.IsNullOrEmpty(NavigateUri))
               System.Diagnostics.Process.Start(NavigateUri);
        }
    }
}
