using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Wait spinner control
    /// </summary>
    /// <seealso cref="UserControl" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class VideoOSWaitSpinner : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSWaitSpinner"/> class.
        /// </summary>
        public VideoOSWaitSpinner()
        {
            // Loads the spinner from XAML. The control adds no behaviour of its own.
            InitializeComponent();
        }
    }
}
