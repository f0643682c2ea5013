// Stand-in for the XAML behaviours library (Microsoft.Xaml.Behaviors): the base of a behaviour,
// attached to one element through Interaction.Behaviors.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// The untyped base that Interaction.Behaviors holds.
    /// </summary>
    public abstract class Behavior : DependencyObject
    {
        internal abstract void Attach(DependencyObject associatedObject);

        internal abstract void Detach();
    }

    /// <summary>
    /// A behaviour for elements of type T: OnAttached runs once AssociatedObject is set, and
    /// OnDetaching before it is cleared.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        internal override void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        internal override void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }
    }
}
