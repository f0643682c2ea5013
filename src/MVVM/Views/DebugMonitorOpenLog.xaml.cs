/*
 * When Loaded fires, the sending table first gets pixel-based scrolling from ControlManager, with
 * a third argument of 0, and then gets the sorting fix.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views {
    public partial class DebugMonitorOpenLog {
        public DebugMonitorOpenLog() {
            InitializeComponent();
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e) {
            // ScrollUnit.Pixel makes the table scroll by pixels rather than by whole items.
            ControlManager.SetTableScrollUnit(sender as VideoOSTable, ScrollUnit.Pixel, 0);
            ControlManager.FixTableSortingCrash(sender as VideoOSTable);
        }
    }
}
