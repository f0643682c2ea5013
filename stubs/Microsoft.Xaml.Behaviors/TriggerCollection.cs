// Stand-in for the XAML behaviours library (Microsoft.Xaml.Behaviors): the event triggers of one
// element.
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Attaches each trigger added to the element that owns the collection. Being a Freezable
    /// collection set on the element, it lets bindings in the triggers' actions find the element's
    /// DataContext.
    /// </summary>
    public sealed class TriggerCollection : FreezableCollection<EventTrigger>
    {
        internal TriggerCollection(DependencyObject associatedObject)
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (sender, e) =>
            {
                if (e.NewItems == null)
                    return;
                foreach (EventTrigger trigger in e.NewItems)
                    trigger.Attach(associatedObject);
            };
        }
    }
}
