using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    /// <summary>
    /// This behavior is used for clearing bindings to the <see cref="Property"/> property of passed <see cref="UIElement"/>
    /// </summary>
    public class ClearValueOnLayoutUpdateBehavior : Behavior<UIElement>
    {
        public static readonly DependencyProperty PropertyProperty =
            DependencyProperty.Register(nameof(Property), typeof(DependencyProperty), typeof(ClearValueOnLayoutUpdateBehavior), new PropertyMetadata());

        /// <summary>
        /// Property to clear the value of
        /// </summary>
        public DependencyProperty Property
        {
            get { return (DependencyProperty)GetValue(PropertyProperty); }
            set { SetValue(PropertyProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Property is checked only at attach time, so setting it later does not start the
            // subscription.
            if (Property != null)
            {
                AssociatedObject.LayoutUpdated += AssociatedObject_LayoutUpdated;
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.LayoutUpdated -= AssociatedObject_LayoutUpdated;
            base.OnDetaching();
        }

        private void AssociatedObject_LayoutUpdated(object sender, EventArgs e)
        {
            // This runs on every layout pass, so any local value or binding on Property is removed
            // each time layout updates.
            AssociatedObject.ClearValue(Property);
        }
    }
}
