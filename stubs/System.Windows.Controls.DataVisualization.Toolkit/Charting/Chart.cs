// Stand-in for the charting toolkit (System.Windows.Controls.DataVisualization.Toolkit): a chart
// holding pie series, with the toolkit's template shape.
using System.Collections.ObjectModel;
using System.Windows.Controls.DataVisualization.Charting.Primitives;
using System.Windows.Data;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// Its template (Themes/Generic.xaml) is a Border around a Grid whose first child holds the
    /// title's row and whose second child is a Grid holding the EdgePanel "ChartArea", where the series
    /// are drawn, and the Legend "Legend", which lists the series' entries.
    /// </summary>
    public class Chart : Control
    {
        static Chart()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Chart), new FrameworkPropertyMetadata(typeof(Chart)));
        }

        public Collection<PieSeries> Series { get; } = new Collection<PieSeries>();

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var chartArea = (EdgePanel)GetTemplateChild("ChartArea");
            var legendItems = new CompositeCollection();
            foreach (PieSeries series in Series)
            {
                chartArea.Children.Add(series);
                legendItems.Add(new CollectionContainer { Collection = series.LegendItems });
            }
            ((Legend)GetTemplateChild("Legend")).ItemsSource = legendItems;
        }
    }
}
