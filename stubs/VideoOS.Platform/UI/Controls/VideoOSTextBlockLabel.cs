// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): a label, here a plain TextBlock.
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSTextBlockLabel : TextBlock
    {
    }
}
