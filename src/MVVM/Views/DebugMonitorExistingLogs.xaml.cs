/*
 * When Loaded fires, passes the sending control, cast to VideoOSTable, to
 * ControlManager.FixTableSortingCrash.
 */
using System.Windows;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views {
    public partial class DebugMonitorExistingLogs {
        public DebugMonitorExistingLogs()
        {
            InitializeComponent();
        }

        private void FixTableSortingCrash_OnLoaded(object sender, RoutedEventArgs e) {
            ControlManager.FixTableSortingCrash(sender as VideoOSTable);
        }
    }
}
