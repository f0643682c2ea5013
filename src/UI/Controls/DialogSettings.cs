using System.Windows.Input;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Button texts and commands for a message box. A null command means the button only closes the
    /// box.
    /// </summary>
    public class DialogSettings
    {
        /// <summary>
        /// Affirmation button text
        /// </summary>
        public string AffirmativeButtonText { get;set;}

        /// <summary>
        /// Negative button text
        /// </summary>
        public string NegativeButtonText { get; set; }

        /// <summary>
        /// First auxiliary button text
        /// </summary>
        public string FirstAuxiliaryButtonText { get; set; }

        /// <summary>
        /// Selects which button is treated as the default one. MessageEventArgs sets
        /// AffirmationButton when it builds the default settings.
        /// </summary>
        public MessageBoxButton DefaultPrimaryButton { get; set; }

        /// <summary>
        /// Affirmation button command
        /// </summary>
        public ICommand AffirmationButtonCommand { get; set; }
        /// <summary>
        /// Negative button command
        /// </summary>
        public ICommand NegativeButtonCommand { get; set; }
        /// <summary>
        /// First auxiliary command
        /// </summary>
        public ICommand FirstAuxiliaryButtonCommand { get; set; }
    }
}
