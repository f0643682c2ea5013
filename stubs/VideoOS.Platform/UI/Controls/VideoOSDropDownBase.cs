// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): a drop-down, here a toggle button
// that opens a plain ListBox in a popup.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A single-selection drop-down over ItemsSource (VideoOSDropDownItem entries, shown by their
    /// Data). A choice made in the list sets SelectedItem and raises SelectionChanged with the
    /// drop-down as its Source; setting SelectedItem from outside raises nothing.
    /// </summary>
    public class VideoOSDropDownBase : UserControl
    {
        #region dependency properties and events
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(VideoOSDropDownBase));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(VideoOSDropDownBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly RoutedEvent SelectionChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(SelectionChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSDropDownBase));
        #endregion

        #region fields
        private readonly ToggleButton _toggleButton = new ToggleButton();
        #endregion

        public VideoOSDropDownBase()
        {
            ItemsList.DisplayMemberPath = nameof(VideoOSDropDownItem.Data);
            ItemsList.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { Source = this });
            ItemsList.SelectionChanged += ItemsList_SelectionChanged;
            _toggleButton.SetBinding(ContentProperty, new Binding(nameof(SelectedItem) + "." + nameof(VideoOSDropDownItem.Data)) { Source = this });

            Popup.Child = ItemsList;
            Popup.PlacementTarget = _toggleButton;
            Popup.StaysOpen = false;
            Popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = _toggleButton, Mode = BindingMode.TwoWay });
            // While the list is open the button takes no clicks, so a click on it only closes the popup.
            Popup.Opened += (sender, e) => _toggleButton.IsHitTestVisible = false;
            Popup.Closed += (sender, e) => _toggleButton.IsHitTestVisible = true;

            Content = new Grid { Children = { _toggleButton, Popup } };
        }

        #region public properties
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public event RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }
        #endregion

        protected ListBox ItemsList { get; } = new ListBox();

        protected Popup Popup { get; } = new Popup();

        /// <summary>
        /// True while the drop-down itself changes the list's selection, so that the change is
        /// not taken for the user's.
        /// </summary>
        protected bool IsSyncing { get; set; }

        /// <summary>
        /// Called after the user changed the list's selection, before SelectionChanged is raised.
        /// </summary>
        protected virtual void OnItemsListSelectionChanged()
        {
            Popup.IsOpen = false;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dropDown = (VideoOSDropDownBase)d;
            if (dropDown.IsSyncing)
                return;
            dropDown.IsSyncing = true;
            dropDown.ItemsList.SelectedItem = e.NewValue;
            dropDown.IsSyncing = false;
        }

        private void ItemsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list's own event stops here; the drop-down raises its own.
            e.Handled = true;
            if (IsSyncing)
                return;
            IsSyncing = true;
            SelectedItem = ItemsList.SelectedItem;
            OnItemsListSelectionChanged();
            IsSyncing = false;
            RaiseEvent(new RoutedEventArgs(SelectionChangedEvent, this));
        }
    }
}
