// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): a table column showing a property as
// text.
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSTableTextColumn : VideoOSTableColumnBase
    {
        public string ItemTextPropertyName { get; set; }

        internal override string SortMemberPath => ItemTextPropertyName;

        internal override DataGridColumn CreateCellsColumn()
        {
            return new DataGridTextColumn { Binding = new Binding(ItemTextPropertyName) { Mode = BindingMode.OneWay } };
        }
    }
}
