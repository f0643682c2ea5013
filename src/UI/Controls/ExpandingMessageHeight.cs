/*
 * Declares three ordered size choices, numbered 0, 1 and 2 by position.
 */
namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public enum ExpandingMessageHeight
    {
        Small,
        Medium,
        Large
    }
}
