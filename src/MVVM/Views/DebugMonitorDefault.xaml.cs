using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{
    /// <summary>
    /// The Debug monitor's page when no saved debug log is found.
    /// </summary>
    public partial class DebugMonitorDefault : UserControl
    {
        public DebugMonitorDefault()
        {
            InitializeComponent();
        }
    }
}
