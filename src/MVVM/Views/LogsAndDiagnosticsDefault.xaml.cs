/*
 * A user control whose content is built from its markup by InitializeComponent.
 */
using System.Windows.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{
    public partial class LogsAndDiagnosticsDefault : UserControl
    {
        public LogsAndDiagnosticsDefault()
        {
            InitializeComponent();
        }
    }
}
