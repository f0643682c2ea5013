using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Size options for button text sizes. For instance &#x60;L&#x60; font size would be set to &#x60;12pt&#x60; where &#x60;M&#x60; font size would be set to &#x60;11pt&#x60;
    /// </summary>
    public enum ButtonSize
    {
        /// <summary>
        /// Large text setting, style guide setting for 1080p is equivalent of setting 12pt. This will be included as style guide choice.
        /// </summary>
        Large,

        /// <summary>
        /// Medium text setting, this is the standard setting and option used for most buttons.
        /// </summary>
        Medium
    }
    /// <summary>
    /// Primary Standard Button possibilities in Custom Colours. Special Buttons types.
    /// </summary>
    /// <seealso cref="Button" />
    public abstract class VideoOSButtonBase : Button
    {
    }
}
