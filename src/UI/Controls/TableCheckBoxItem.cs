using System.Collections.ObjectModel;
using VideoOS.Diagnostics.Tool.MVVM;
namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Recursive data structure modeling a tree structure of checkbox items.
    /// </summary>
    public class TableCheckBoxItem : ViewModelBase
    {
        /// <summary>
        /// Only AddChild writes here; callers see the read-only wrapper, so Parent, IsChild and
        /// HasChildren stay consistent.
        /// </summary>
        private ObservableCollection<TableCheckBoxItem> _Children;
        public ReadOnlyObservableCollection<TableCheckBoxItem> Children { get; }

        /// <summary>
        /// Text displayed in the item.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Text displayed in the checkBox, if set.
        /// </summary>
        public string CheckBoxText { get; set; }

        /// <summary>
        /// Primary item metadata.
        /// </summary>
        public object Metadata;

        private bool _IsChecked;

        /// <summary>
        /// True if this item is checked - an item with children
        /// is checked only when all of its children are checked.
        /// </summary>
        public bool IsChecked {
            get
            {
                return _IsChecked;
            }
            set
            {
                _IsChecked = value;
                NotifyPropertyChanged("IsChecked");
                // Pushes the new state down the subtree, then asks the parent to recompute from
                // its children, so a change flows both ways.
                foreach (TableCheckBoxItem child in _Children)
                {
                    child.IsCheckedUpdate = _IsChecked;
                }
                // A root item has no parent, so the upward pass stops there.
                if (Parent != null) Parent.OnChildrenUpdated();
            }
        }

        /// <summary>
        /// Sets the check state - but does not cascade to parent.
        /// </summary>
        protected bool IsCheckedUpdate {
            // Writes the state from a parent's push without calling back to that parent; the
            // whole subtree below gets the same state the same way.
            set
            {
                _IsChecked = value;
                NotifyPropertyChanged("IsChecked");
                foreach (TableCheckBoxItem child in _Children)
                {
                    child.IsCheckedUpdate = _IsChecked;
                }
            }
        }

        private bool _IsChild;

        /// <summary>
        /// True if this item is a child in the tree.
        /// </summary>
        public bool IsChild
        {
            get
            {
                return _IsChild;
            }
            set
            {
                _IsChild = value;
                NotifyPropertyChanged("IsChild");
            }
        }

        private bool _HasChildren;

        /// <summary>
        /// True if this item has children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return _HasChildren;
            }
            set
            {
                _HasChildren = value;
                NotifyPropertyChanged("HasChildren");
            }
        }

        private bool _IsExpanded;

        /// <summary>
        /// True if the matching tree item is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _IsExpanded;
            }
            set
            {
                if (_IsExpanded != value)
                {
                    _IsExpanded = value;
                    NotifyPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// A reference to the parent object in the tree.
        /// </summary>
        public TableCheckBoxItem Parent;

        /// <summary>
        /// Called when children states are updated.
        /// </summary>
        public void OnChildrenUpdated()
        {
            // A parent is checked only when every child is; with no children it becomes checked,
            // because the starting value is true.
            bool check = true;
            foreach (TableCheckBoxItem child in Children)
            {
                check &= child.IsChecked;
            }

            // Notifies only on a real change, which avoids needless refreshes while a subtree is
            // being set; a change is passed on so every ancestor recomputes too.
            if (_IsChecked != check)
            {
                _IsChecked = check;
                NotifyPropertyChanged("IsChecked");
                if (Parent != null) Parent.OnChildrenUpdated();
            }
        }

        public TableCheckBoxItem()
        {
            _Children = new ObservableCollection<TableCheckBoxItem>();
            Children = new ReadOnlyObservableCollection<TableCheckBoxItem>(_Children);
        }

        /// <summary>
        /// Adds a child to the tree.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void AddChild(TableCheckBoxItem item)
        {
            // The child gets its parent and flag before insertion, so its later check changes
            // already reach this item.
            item.Parent = this;
            item.IsChild = true;
            _Children.Add(item);
            HasChildren = true;
            // Adding an unchecked child unchecks this item; adding a checked child to a checked
            // item leaves it checked.
            OnChildrenUpdated();
        }
    }
}
