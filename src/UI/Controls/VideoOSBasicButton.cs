using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// A transparent basic button with hover state.
    /// </summary>
    /// <seealso cref="VideoOSButtonBase" />
    public class VideoOSBasicButton : VideoOSButtonBase
    {
    }
}
