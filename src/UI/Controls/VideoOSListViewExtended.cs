/*
 * ListView subclass whose static constructor points its default style key at its own type, so a
 * theme style keyed to it applies.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSListViewExtended : ListView
    {
        static VideoOSListViewExtended()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSListViewExtended), new FrameworkPropertyMetadata(typeof(VideoOSListViewExtended)));
        }
    }
}
