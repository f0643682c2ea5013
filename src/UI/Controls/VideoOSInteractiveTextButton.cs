using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Toggle Button Text possibilities in Custom Colours. Special Interactive Button (dot) Style.
    /// </summary>
    public class VideoOSInteractiveTextButton : VideoOSToggleButtonBase
    {
        static VideoOSInteractiveTextButton()
        {
            // Makes the control look up a default style keyed by its own type instead of the base
            // class style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSInteractiveTextButton), 
                                                     new FrameworkPropertyMetadata(typeof(VideoOSInteractiveTextButton)));
        }
    }
}
