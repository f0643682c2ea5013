/*
 * Declares icon kinds, button roles and responses as enumerations numbered by position from zero.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using VideoOS.Platform;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public enum MessageBoxIconType
    {
        Info,
        Success,
        Warning,
        Error,
        /// <summary>
        /// None is value 4, not 0, so a default-initialized icon type is Info.
        /// </summary>
        None
    }

    public enum MessageBoxButton
    {
        AffirmationButton,
        NegativeButton,
        FirstAuxiliaryButton
    }

    public enum MessageResponse
    {
        Confirmation,
        Denial,
        FirstAuxiliary,
        SecondaryAuxiliary,
        Ignorable
    }
}
