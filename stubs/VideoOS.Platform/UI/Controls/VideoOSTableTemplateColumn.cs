// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): a table column showing a property
// through a cell template.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Shows CellTemplate with the value of ItemDataPropertyName as its data, or with the row item
    /// when no property is named. The row item stays the cell's DataContext.
    /// </summary>
    public class VideoOSTableTemplateColumn : VideoOSTableColumnBase
    {
        public string ItemDataPropertyName { get; set; }

        public DataTemplate CellTemplate { get; set; }

        internal override string SortMemberPath => ItemDataPropertyName;

        internal override DataGridColumn CreateCellsColumn()
        {
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, string.IsNullOrEmpty(ItemDataPropertyName) ? new Binding() : new Binding(ItemDataPropertyName));
            presenter.SetValue(ContentPresenter.ContentTemplateProperty, CellTemplate);
            return new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = presenter } };
        }
    }
}
