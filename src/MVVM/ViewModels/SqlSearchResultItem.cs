/*
 * Holds one SQL search hit (scheme, table, column, message and search text) as plain properties.
 * Only IsExpanded notifies bound views, so toggling it updates the UI.
 */
namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels {
    public class SqlSearchResultItem : ViewModelBase
    {
        public string Scheme { get; set; }
        public string Table { get; set; }
        public string Column { get; set; }
        public string Message { get; set; }
        public string SearchText { get; set; }
        private bool _isExpanded;
        public bool IsExpanded {
            get => _isExpanded;
            set {
                _isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
            }
        }
    }
}
