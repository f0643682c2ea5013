/*
 * Restyles a chart and prepares a table once each has loaded. The chart handler finds template
 * parts through VisualHelper. It stretches one plot panel across two rows and assigns new
 * transparent brushes to the chart area's first Grid and Border and to the legend. The table
 * handler sets pixel scrolling and then applies the sorting fix.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.DataVisualization.Charting.Primitives;
using System.Windows.Media;
using VideoOS.Diagnostics.Tool.MVVM.Common;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views {
    public partial class UpgradePrerequisitesCheckView {
        public UpgradePrerequisitesCheckView()
        {
            InitializeComponent();
        }

        private void TestsChart_OnLoaded(object sender, RoutedEventArgs e)
        {
            var plotArea = VisualHelper.FindChild<Grid>(sender as Chart);
            if (plotArea != null)
            {
                // Index 1 selects the grid's second visual child. Setting row 0 with span 2 and a
                // zero margin spreads it over the first two rows.
                var cpanel = (Grid)VisualTreeHelper.GetChild(plotArea, 1);
                if (cpanel != null)
                {
                    cpanel.Margin = new Thickness(0, 0, 0, 0);
                    cpanel.SetValue(Grid.RowProperty, 0);
                    cpanel.SetValue(Grid.RowSpanProperty, 2);
                }
            }

            var chartArea = VisualHelper.FindChild<EdgePanel>(sender as Chart, "ChartArea");
            if (chartArea != null)
            {
                var chartAreaSolidColorBrush = chartArea.Children.OfType<Grid>().FirstOrDefault();
                if (chartAreaSolidColorBrush != null) chartAreaSolidColorBrush.Background = new SolidColorBrush(Colors.Transparent);
                var chartAreaBorder = chartArea.Children.OfType<Border>().FirstOrDefault();
                if (chartAreaBorder != null) chartAreaBorder.BorderBrush = new SolidColorBrush(Colors.Transparent);
            }

            // The legend is found by the name "Legend". Its background and border both become
            // transparent.
            var chartLegend = VisualHelper.FindChild<Legend>(sender as Chart, "Legend");
            if (chartLegend != null)
            {
                chartLegend.Background = new SolidColorBrush(Colors.Transparent);
                chartLegend.BorderBrush = new SolidColorBrush(Colors.Transparent);
            }
        }


        /// <summary>
        /// Scrolling is switched to pixels with a third argument of 40, whereas the other views
        /// pass 0. The sorting fix follows.
        /// </summary>
        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e) {
            ControlManager.SetTableScrollUnit(sender as VideoOSTable, ScrollUnit.Pixel, 40);
            ControlManager.FixTableSortingCrash(sender as VideoOSTable);
        }
    }
}
