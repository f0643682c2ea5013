/*
 * Adjusts report controls after they load or scroll. The chart handler reshapes the chart's
 * template parts and makes its chart area and legend transparent. The wheel handler scrolls a
 * VideoOSSimpleScrollViewer directly. Two Loaded handlers pass tables to ControlManager, and only
 * one of them also sets pixel scrolling.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.DataVisualization.Charting.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Diagnostics.Tool.MVVM.Common;
using VideoOS.Diagnostics.Tool.UI.Controls;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.Views {
    public partial class LogsAndDiagnosticsCollectedReport
    {
        public LogsAndDiagnosticsCollectedReport()
        {
            InitializeComponent();
        }
        private void TestsChart_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each FindChild result is null-checked, so a template without that part just skips
            // the step.
            var plotArea = VisualHelper.FindChild<Grid>(sender as Chart);
            if (plotArea != null)
            {
                // Moves the grid's second visual child (index 1) to row 0, spanning two rows, with
                // zero margin. It then covers the grid's top two rows instead of its own cell.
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
                // Only the first Grid and the first Border directly inside the chart area are
                // changed.
                var chartAreaSolidColorBrush = chartArea.Children.OfType<Grid>().FirstOrDefault();
                if (chartAreaSolidColorBrush != null) chartAreaSolidColorBrush.Background = new SolidColorBrush(Colors.Transparent);
                var chartAreaBorder = chartArea.Children.OfType<Border>().FirstOrDefault();
                if (chartAreaBorder != null) chartAreaBorder.BorderBrush = new SolidColorBrush(Colors.Transparent);
            }

            var chartLegend = VisualHelper.FindChild<Legend>(sender as Chart, "Legend");
            if (chartLegend != null)
            {
                chartLegend.Background = new SolidColorBrush(Colors.Transparent);
                chartLegend.BorderBrush = new SolidColorBrush(Colors.Transparent);
            }
        }

        /// <summary>
        /// PreviewMouseWheel tunnels, so handling it here stops inner controls from scrolling. One
        /// notch up gives Delta 120, which lowers the offset by 120. Handled is set even when
        /// sender is not a scroll viewer.
        /// </summary>
        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = sender as VideoOSSimpleScrollViewer;
            scrollViewer?.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Handles tables that need pixel scrolling (third argument 0) before the sorting fix.
        /// Tables using FixTableSortingCrash_OnLoaded get the sorting fix only.
        /// </summary>
        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e) {
            ControlManager.SetTableScrollUnit(sender as VideoOSTable, ScrollUnit.Pixel, 0);
            ControlManager.FixTableSortingCrash(sender as VideoOSTable);
        }

        private void FixTableSortingCrash_OnLoaded(object sender, RoutedEventArgs e) {
            ControlManager.FixTableSortingCrash(sender as VideoOSTable);
        }
    }
}
