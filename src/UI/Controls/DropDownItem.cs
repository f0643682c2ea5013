using VideoOS.Diagnostics.Tool.UI.Common;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// One checkable entry in a drop-down list; only IsChecked raises change notifications.
    /// </summary>
    public class DropDownItem : ViewModelBase
    {
        private bool _isChecked;
        /// <summary>
        /// Reference to the ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// Reference to the name
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Reference to IsChecked
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Raising the notification only on a real change keeps two-way bindings on check
                // boxes from looping.
                if (value != _isChecked)
                {
                    _isChecked = value;
                    NotifyPropertyChanged("IsChecked");
                }
            }
        }
    }
}
