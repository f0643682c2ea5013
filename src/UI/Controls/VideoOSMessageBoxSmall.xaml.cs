/*
 * Small message box window that cannot be moved and binds to the shared message view model.
 */
using System.Windows;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Interaction logic for VideoOSMessageBoxSmall.xaml
    /// </summary>
    public partial class VideoOSMessageBoxSmall : VideoOSMessageBoxBase
    {
        public VideoOSMessageBoxSmall(MessageEventArgs eventArgs)
        {
            // Fills the shared view model with this message before the XAML bindings attach.
            VideoOSMessageBoxViewModel.Instance.ConstructMessageViewModel(eventArgs, this);
            CanMove = false;
            InitializeComponent();
            DataContext = VideoOSMessageBoxViewModel.Instance;
        }
    }
}
