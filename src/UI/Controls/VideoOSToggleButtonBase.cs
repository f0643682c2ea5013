/*
 * Abstract ToggleButton base that adds no behavior; only derived types can be created.
 */
using System.Windows.Controls.Primitives;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public abstract class VideoOSToggleButtonBase : ToggleButton
    {
        protected VideoOSToggleButtonBase()
        {
        }
    }
}
