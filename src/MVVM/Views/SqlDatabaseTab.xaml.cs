/*
 * Code-behind for a user control that loads its XAML and adjusts a table when that table raises
 * Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views
{
    public partial class SqlDatabaseTab : UserControl
    {
        public SqlDatabaseTab()
        {
            InitializeComponent();
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Scrolling is switched to pixel units, and then the table is passed to
            // FixTableSortingCrash; a sender that is not a VideoOSTable arrives as null.
            ControlManager.SetTableScrollUnit(sender as VideoOSTable, ScrollUnit.Pixel, 0);
            ControlManager.FixTableSortingCrash(sender as VideoOSTable);
        }
    }
}
