/*
 * When Loaded fires, hands the sending control, cast to VideoOSTable, to
 * ControlManager.FixTableSortingCrash. No scroll unit is set here.
 */
using System.Windows;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views {
    public partial class LogsAndDiagnosticsExistingReports
    {
        public LogsAndDiagnosticsExistingReports()
        {
            InitializeComponent();
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e) {
            ControlManager.FixTableSortingCrash(sender as VideoOSTable);
        }
    }
}
