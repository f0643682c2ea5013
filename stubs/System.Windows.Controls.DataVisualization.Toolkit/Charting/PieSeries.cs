// Stand-in for the charting toolkit (System.Windows.Controls.DataVisualization.Toolkit): a pie of
// the items, one Path per item.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// Draws one slice per item of ItemsSource, sized by the value at DependentValuePath and
    /// labelled in the legend by the value at IndependentValuePath. Each slice is a Path whose
    /// DataContext is its item; clicking one makes its item the SelectedItem.
    /// </summary>
    public class PieSeries : ContentControl
    {
        #region dependency properties
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(PieSeries), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty IndependentValuePathProperty =
            DependencyProperty.Register(nameof(IndependentValuePath), typeof(string), typeof(PieSeries), new PropertyMetadata(null, OnPathChanged));

        public static readonly DependencyProperty DependentValuePathProperty =
            DependencyProperty.Register(nameof(DependentValuePath), typeof(string), typeof(PieSeries), new PropertyMetadata(null, OnPathChanged));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(PieSeries), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        #region fields
        private const double Radius = 100;
        /// <summary>
        /// This stub colours slices from these five fixed brushes in turn, whereas the toolkit
        /// takes them from the chart's Palette, which styles can set.
        /// </summary>
        private static readonly Brush[] Palette = { Brushes.SeaGreen, Brushes.IndianRed, Brushes.Orange, Brushes.SlateGray, Brushes.SteelBlue };
        private readonly Grid _slices = new Grid { Width = 2 * Radius, Height = 2 * Radius };
        #endregion

        public PieSeries()
        {
            Content = new Viewbox { Child = _slices };
        }

        #region public properties
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string IndependentValuePath
        {
            get { return (string)GetValue(IndependentValuePathProperty); }
            set { SetValue(IndependentValuePathProperty, value); }
        }

        public string DependentValuePath
        {
            get { return (string)GetValue(DependentValuePathProperty); }
            set { SetValue(DependentValuePathProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        #endregion

        /// <summary>
        /// One legend entry per slice: its colour and its independent value.
        /// </summary>
        internal ObservableCollection<object> LegendItems { get; } = new ObservableCollection<object>();

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (PieSeries)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= series.Items_CollectionChanged;
            if (e.NewValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += series.Items_CollectionChanged;
            series.DrawSlices();
        }

        private static void OnPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PieSeries)d).DrawSlices();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DrawSlices();
        }

        private void DrawSlices()
        {
            // Every change rebuilds all slices at once in this stub, whereas the toolkit updates
            // its data points and animates the change.
            _slices.Children.Clear();
            LegendItems.Clear();
            if (ItemsSource == null)
                return;

            object[] items = ItemsSource.Cast<object>().ToArray();
            double[] values = items.Select(item => Convert.ToDouble(ValueAt(item, DependentValuePath))).ToArray();
            double total = values.Sum();
            double startAngle = 0;
            for (int i = 0; i < items.Length; i++)
            {
                Brush brush = Palette[i % Palette.Length];
                double sweepAngle = total > 0 ? 360 * values[i] / total : 0;
                var slice = new Path { Fill = brush, Stroke = Brushes.White, DataContext = items[i], Data = SliceGeometry(startAngle, sweepAngle) };
                // Any click selects in this stub, whereas in the toolkit a click selects only when
                // IsSelectionEnabled is true, which it is not by default.
                slice.MouseLeftButtonDown += (sender, e) => SelectedItem = ((Path)sender).DataContext;
                _slices.Children.Add(slice);
                startAngle += sweepAngle;

                var entry = new StackPanel { Orientation = Orientation.Horizontal };
                entry.Children.Add(new Rectangle { Width = 10, Height = 10, Fill = brush, Margin = new Thickness(0, 0, 4, 0) });
                entry.Children.Add(new TextBlock { Text = Convert.ToString(ValueAt(items[i], IndependentValuePath)) });
                LegendItems.Add(entry);
            }
        }

        private static object ValueAt(object item, string propertyName)
        {
            // This stub reads a path as one public property name, so a dotted path gives null,
            // whereas the toolkit reads it as a binding path.
            return string.IsNullOrEmpty(propertyName) ? item : item.GetType().GetProperty(propertyName)?.GetValue(item, null);
        }

        /// <summary>
        /// The slice from startAngle over sweepAngle degrees, clockwise from the top; none for an
        /// empty slice, the whole disc for a full one.
        /// </summary>
        private static Geometry SliceGeometry(double startAngle, double sweepAngle)
        {
            var center = new Point(Radius, Radius);
            if (sweepAngle <= 0)
                return null;
            if (sweepAngle >= 360)
                return new EllipseGeometry(center, Radius, Radius);

            var figure = new PathFigure { StartPoint = center, IsClosed = true };
            figure.Segments.Add(new LineSegment(PointAt(startAngle), true));
            figure.Segments.Add(new ArcSegment(PointAt(startAngle + sweepAngle), new Size(Radius, Radius), 0, sweepAngle > 180, SweepDirection.Clockwise, true));
            return new PathGeometry { Figures = { figure } };
        }

        private static Point PointAt(double angle)
        {
            double radians = angle * Math.PI / 180;
            return new Point(Radius + Radius * Math.Sin(radians), Radius - Radius * Math.Cos(radians));
        }
    }
}
