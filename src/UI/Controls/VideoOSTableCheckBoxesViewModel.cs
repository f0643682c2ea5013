/*
 * Holds the root checkbox items for the checkbox table and raises a change notification on each
 * assignment, even when the same collection is set again.
 */
using System.Collections.ObjectModel;
using VideoOS.Diagnostics.Tool.MVVM;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSTableCheckBoxesViewModel : ViewModelBase
    {
        private ObservableCollection<TableCheckBoxItem> _TableCheckBoxItems;
        public ObservableCollection<TableCheckBoxItem> TableCheckBoxItems
        {
            get { return _TableCheckBoxItems; }
            set
            {
                _TableCheckBoxItems = value;
                NotifyPropertyChanged("TableCheckBoxItems");
            }
        }
    }
}
