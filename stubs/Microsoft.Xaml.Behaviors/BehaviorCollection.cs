// Stand-in for the XAML behaviours library (Microsoft.Xaml.Behaviors): the behaviours of one
// element.
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Attaches each behaviour added to the element that owns the collection, and detaches each
    /// one removed.
    /// </summary>
    public sealed class BehaviorCollection : Collection<Behavior>
    {
        #region fields
        private readonly DependencyObject _associatedObject;
        #endregion

        internal BehaviorCollection(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(_associatedObject);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }
}
