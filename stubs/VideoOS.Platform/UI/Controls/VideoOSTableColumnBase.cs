// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): a column of a VideoOSTable, which
// the table turns into one DataGrid column.
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    public abstract class VideoOSTableColumnBase
    {
        public object Header { get; set; }

        public DataGridLength Width { get; set; } = DataGridLength.Auto;

        public bool IsSortable { get; set; }

        public bool CanUserResize { get; set; }

        /// <summary>
        /// The direction the column sorts in when it becomes the sort column.
        /// </summary>
        public VideoOSTable.SortDirections PrimarySortDirection { get; set; } = VideoOSTable.SortDirections.Descending;

        /// <summary>
        /// The property of the row item that the column sorts by.
        /// </summary>
        internal abstract string SortMemberPath { get; }

        internal abstract DataGridColumn CreateCellsColumn();

        internal DataGridColumn CreateColumn()
        {
            DataGridColumn column = CreateCellsColumn();
            column.Header = Header;
            column.Width = Width;
            column.CanUserSort = IsSortable;
            column.CanUserResize = CanUserResize;
            column.SortMemberPath = SortMemberPath;
            return column;
        }
    }
}
