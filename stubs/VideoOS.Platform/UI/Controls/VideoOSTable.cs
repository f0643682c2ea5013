// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): the product's table, here a plain
// DataGrid with one column per VideoOSTableColumnBase item.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Shows ItemsSource in a DataGrid whose columns come from Columns. SortColumn sorts the rows
    /// by that column in its PrimarySortDirection; a click on a header sorts by that column, first
    /// in its PrimarySortDirection, and makes it the SortColumn.
    /// </summary>
    public class VideoOSTable : UserControl
    {
        public enum SortDirections
        {
            Ascending,
            Descending
        }

        #region dependency properties
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(VideoOSTable), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(nameof(Columns), typeof(IEnumerable<VideoOSTableColumnBase>), typeof(VideoOSTable), new PropertyMetadata(null, OnColumnsChanged));

        public static readonly DependencyProperty SortColumnProperty =
            DependencyProperty.Register(nameof(SortColumn), typeof(VideoOSTableColumnBase), typeof(VideoOSTable), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSortColumnChanged));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(VideoOSTable), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        #region fields
        private readonly DataGrid _dataGrid = new DataGrid { AutoGenerateColumns = false };
        private readonly List<VideoOSTableColumnBase> _columnItems = new List<VideoOSTableColumnBase>();
        #endregion

        public VideoOSTable()
        {
            _dataGrid.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(SelectedItem)) { Source = this, Mode = BindingMode.TwoWay });
            _dataGrid.Sorting += DataGrid_Sorting;
            Content = _dataGrid;
        }

        #region public properties
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public IEnumerable<VideoOSTableColumnBase> Columns
        {
            get { return (IEnumerable<VideoOSTableColumnBase>)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public VideoOSTableColumnBase SortColumn
        {
            get { return (VideoOSTableColumnBase)GetValue(SortColumnProperty); }
            set { SetValue(SortColumnProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        #endregion

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var table = (VideoOSTable)d;
            table._dataGrid.ItemsSource = (IEnumerable)e.NewValue;
            table.Sort(table.SortColumn, table.SortColumn?.PrimarySortDirection);
        }

        private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var table = (VideoOSTable)d;
            table._dataGrid.Columns.Clear();
            table._columnItems.Clear();
            foreach (VideoOSTableColumnBase columnItem in (IEnumerable<VideoOSTableColumnBase>)e.NewValue ?? Enumerable.Empty<VideoOSTableColumnBase>())
            {
                table._columnItems.Add(columnItem);
                table._dataGrid.Columns.Add(columnItem.CreateColumn());
            }
            table.Sort(table.SortColumn, table.SortColumn?.PrimarySortDirection);
        }

        private static void OnSortColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = (VideoOSTableColumnBase)e.NewValue;
            ((VideoOSTable)d).Sort(column, column?.PrimarySortDirection);
        }

        private void DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;
            VideoOSTableColumnBase columnItem = _columnItems[_dataGrid.Columns.IndexOf(e.Column)];
            SortDirections direction = e.Column.SortDirection == null
                ? columnItem.PrimarySortDirection
                : e.Column.SortDirection == ListSortDirection.Ascending ? SortDirections.Descending : SortDirections.Ascending;
            SortColumn = columnItem;
            Sort(columnItem, direction);
        }

        /// <summary>
        /// Sorts the rows by the column's property; a column that is not shown, or none, leaves
        /// the rows unsorted.
        /// </summary>
        private void Sort(VideoOSTableColumnBase columnItem, SortDirections? direction)
        {
            int index = _columnItems.IndexOf(columnItem);
            _dataGrid.Items.SortDescriptions.Clear();
            foreach (DataGridColumn column in _dataGrid.Columns)
                column.SortDirection = null;
            if (index < 0 || direction == null || string.IsNullOrEmpty(columnItem.SortMemberPath))
                return;

            var listDirection = direction == SortDirections.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            _dataGrid.Columns[index].SortDirection = listDirection;
            _dataGrid.Items.SortDescriptions.Add(new SortDescription(columnItem.SortMemberPath, listDirection));
        }
    }
}
