// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): the primary button, here a plain
// Button.
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSButtonPrimaryMedium : Button
    {
    }
}
