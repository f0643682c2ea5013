using System.Windows;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{
    public partial class LogLevelRestartServicesClientsDialog : Window
    {
        /// <summary>
        /// Shows the progress of the services and clients a log level save restarts; the
        /// LogLevelsViewModel that opens it is its DataContext.
        /// </summary>
        public LogLevelRestartServicesClientsDialog()
        {
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
