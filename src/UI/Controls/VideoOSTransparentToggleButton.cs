using System.Windows.Controls.Primitives;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// This is same as <see cref="ToggleButton"/> but with overriden style, with transparent background and grey foreground and border
    /// </summary>
    public class VideoOSTransparentToggleButton : VideoOSToggleButtonBase
    {
    }
}
