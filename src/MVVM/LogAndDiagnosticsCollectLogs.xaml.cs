/*
 * Code-behind for a simple window whose constructor only loads the content defined in its XAML.
 */
using System.Windows.Controls;
using VideoOS.Diagnostics.Tool.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    public partial class LogAndDiagnosticsCollectLogs : VideoOSWindowSimple
    {
        public LogAndDiagnosticsCollectLogs()
        {
            InitializeComponent();
        }
    }
}
