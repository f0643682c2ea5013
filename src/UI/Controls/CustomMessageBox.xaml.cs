/*
 * Shows a dialog window for CustomMessageBox. The constructor packs the icon type, title, message
 * and up to three button captions into a CustomMessageBoxViewModel set as DataContext. It hands
 * the view model OnButtonClick, which the button commands call back with the chosen Response.
 */
using System.Windows;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Interaction logic for CustomMessageBox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// Indicates the icon type of the message box
        /// </summary>
        public enum MessageBoxType
        {
            Information,
            Confirmation,
            Error,
            Warning
        }
        /// <summary>
        /// Stores user response
        /// </summary>
        public enum Response
        {
            Primary,
            Secondary,
            Auxiliary,
            Close
        }
        /// <summary>
        /// Stores user response as Enum Response type
        /// </summary>
        public Response MessageResponse;

        /// <summary>
        /// buttonsText is read by position: first is primary, second secondary, third auxiliary.
        /// Missing entries become empty strings, so passing only "OK" gives "OK", "", "". Entries
        /// past the third are ignored.
        /// </summary>
        public CustomMessageBox(Window owner, MessageBoxType messageType, string title, string message, params string[] buttonsText)
        {
            InitializeComponent();
            Owner = owner;
            DataContext = new CustomMessageBoxViewModel
            {
                MessageType = messageType,
                TitleText = title,
                MessageText = message,
                ButtonPrimaryText = (buttonsText.Length > 0) ? buttonsText[0] : "",
                ButtonSecondaryText = (buttonsText.Length > 1) ? buttonsText[1] : "",
                ButtonAuxiliaryText = (buttonsText.Length > 2) ? buttonsText[2] : "",
                ButtonClick = OnButtonClick
            };
        }

        private void OnButtonClick(Response response)
        {
            MessageResponse = response;
            // Only Primary maps to true; Secondary, Auxiliary and Close all give false, so callers
            // read MessageResponse to tell them apart. Assigning DialogResult closes a window
            // shown with ShowDialog.
            DialogResult = response == Response.Primary;
        }
    }
}
