// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): a multi-selection drop-down.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A drop-down whose list selects several entries. SelectedItems follows the list; entries
    /// added to or removed from it by code select or unselect them in the list without raising
    /// SelectionChanged. DropDownOpened is raised, with the drop-down as its Source, each time the
    /// list opens.
    /// </summary>
    public class VideoOSDropDownMedium : VideoOSDropDownBase
    {
        public static readonly RoutedEvent DropDownOpenedEvent =
            EventManager.RegisterRoutedEvent(nameof(DropDownOpened), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSDropDownMedium));

        #region fields
        private readonly ObservableCollection<object> _selectedItems = new ObservableCollection<object>();
        #endregion

        public VideoOSDropDownMedium()
        {
            ItemsList.SelectionMode = SelectionMode.Multiple;
            _selectedItems.CollectionChanged += SelectedItems_CollectionChanged;
            Popup.Opened += (sender, e) => RaiseEvent(new RoutedEventArgs(DropDownOpenedEvent, this));
        }

        public IList SelectedItems => _selectedItems;

        public event RoutedEventHandler DropDownOpened
        {
            add { AddHandler(DropDownOpenedEvent, value); }
            remove { RemoveHandler(DropDownOpenedEvent, value); }
        }

        /// <summary>
        /// Copies the list's selection into SelectedItems and keeps the list open for more choices.
        /// </summary>
        protected override void OnItemsListSelectionChanged()
        {
            _selectedItems.Clear();
            foreach (object item in ItemsList.SelectedItems)
                _selectedItems.Add(item);
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsSyncing)
                return;
            IsSyncing = true;
            ItemsList.SelectedItems.Clear();
            foreach (object item in _selectedItems)
                ItemsList.SelectedItems.Add(item);
            SelectedItem = ItemsList.SelectedItem;
            IsSyncing = false;
        }
    }
}
