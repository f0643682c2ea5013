// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): the product's window, here a plain
// WPF window.
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSWindow : Window
    {
    }
}
