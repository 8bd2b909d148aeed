/*
 * Calls ApplyTemplate on a Control once, on its first load after attaching, so its template parts
 * exist without waiting for layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class ForceApplyTemplateBehavior : Behavior<Control>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnLoaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnLoaded;
            base.OnDetaching();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes this a one-time call, even if the control is later
            // unloaded and loaded again.
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.ApplyTemplate();
        }
    }
}
