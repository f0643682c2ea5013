using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{
    /// <summary>
    /// The Debug monitor's page when no recording server is installed.
    /// </summary>
    public partial class DebugMonitorProductNotFound : UserControl
    {
        public DebugMonitorProductNotFound()
        {
            InitializeComponent();
        }
    }
}
