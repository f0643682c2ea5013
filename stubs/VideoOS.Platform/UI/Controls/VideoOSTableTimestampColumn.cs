// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): a table column showing a time in the
// given format.
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSTableTimestampColumn : VideoOSTableColumnBase
    {
        public string ItemTimestampPropertyName { get; set; }

        /// <summary>
        /// A .NET date and time format, for example "dd/MM/yyyy HH:mm:ss".
        /// </summary>
        public string Format { get; set; }

        internal override string SortMemberPath => ItemTimestampPropertyName;

        internal override DataGridColumn CreateCellsColumn()
        {
            return new DataGridTextColumn { Binding = new Binding(ItemTimestampPropertyName) { Mode = BindingMode.OneWay, StringFormat = "{0:" + Format + "}" } };
        }
    }
}
