/*
 * Scroll viewer that overrides its default style key with its own type, so WPF applies the theme
 * style keyed by this class instead of ScrollViewer's.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSSimpleScrollViewer : ScrollViewer
    {
        static VideoOSSimpleScrollViewer ()
        {
            DefaultStyleKeyProperty.OverrideMetadata
                               ( typeof(VideoOSSimpleScrollViewer),
                                                    new FrameworkPropertyMetadata (typeof(VideoOSSimpleScrollViewer))
                               );
        }
    }
}
