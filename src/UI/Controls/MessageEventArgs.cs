using System;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// EventArgs to show user messages.
    /// </summary>
    public class MessageEventArgs:EventArgs
    {
        /// <summary>
        /// Creates the event message envelope to show a message in the client
        /// </summary>
        /// <param name="title">
        /// Message header
        /// </param>
        /// <param name="message">
        /// Message body
        /// </param>
        /// <param name="iconType">
        /// The icon type used in the messageBox
        /// </param>
        /// <param name="dialogSettings">Controls the behavior of the dialog buttons</param>
        public MessageEventArgs(string title,
                                string message, MessageBoxIconType iconType,
                                DialogSettings dialogSettings = null)
        {
            Title = title;
            Message = message;
            // With no settings given, a single OK button is used as the default button and has no
            // command, so pressing it only closes the box.
            if (dialogSettings == null)
                dialogSettings = new DialogSettings
                {
                    AffirmativeButtonText = "OK",
                    DefaultPrimaryButton = MessageBoxButton.AffirmationButton
                };
            DialogSettings = dialogSettings;
            IconType = iconType;
        }

        /// <summary>
        /// Message title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Message body.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The icon to be showed in the dialog.
        /// </summary>
        public MessageBoxIconType IconType { get; set; }

        /// <summary>
        /// The messageBox Dialog behavior settings.
        /// </summary>
        public DialogSettings DialogSettings { get; set; }
    }
}
