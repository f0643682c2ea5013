/*
 * Code-behind for a user control that loads its XAML and passes a table to
 * ControlManager.FixTableSortingCrash when that table raises Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Diagnostics.Tools.Core.Logging;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{

    public partial class DebugMonitorDebugMode : UserControl
    {
        public DebugMonitorDebugMode()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The as cast gives null when the sender is not a VideoOSTable.
        /// </summary>
        private void FixTableSortingCrash_OnLoaded(object sender, RoutedEventArgs e) => ControlManager.FixTableSortingCrash(sender as VideoOSTable);
    }
}
