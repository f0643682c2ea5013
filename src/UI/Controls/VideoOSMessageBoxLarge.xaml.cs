/*
 * Large message box whose constructor fills the shared VideoOSMessageBoxViewModel from the event
 * args and this window before InitializeComponent runs. It then rebinds that view model as
 * DataContext, so the bindings find the message data already in place.
 */
using VideoOS.Diagnostics.Tool;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Interaction logic for VideoOSMessageBoxLarge.xaml
    /// </summary>
    public partial class VideoOSMessageBoxLarge : VideoOSMessageBoxBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventArgs"></param>
        public VideoOSMessageBoxLarge(MessageEventArgs eventArgs)
        {
            VideoOSMessageBoxViewModel.Instance.ConstructMessageViewModel(eventArgs, this);
            InitializeComponent();
            DataContext = VideoOSMessageBoxViewModel.Instance;
        }
    }
}
