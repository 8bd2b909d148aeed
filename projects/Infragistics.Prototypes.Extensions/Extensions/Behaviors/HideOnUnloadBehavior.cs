/*
 * Collapses an element when it is unloaded and makes it Visible again when it is loaded.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class HideOnUnloadBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            // Loaded and Unloaded exist only on FrameworkElement, so on any other UIElement the
            // behavior subscribes to nothing and has no effect.
            var fe = AssociatedObject as FrameworkElement;
            if (fe != null)
            {
                fe.Loaded += OnAssociatedObjectLoaded;
                fe.Unloaded += OnAssociatedObjectUnloaded;
            }
        }

        protected override void OnDetaching()
        {
            var fe = AssociatedObject as FrameworkElement;
            if (fe != null)
            {
                fe.Loaded -= OnAssociatedObjectLoaded;
                fe.Unloaded -= OnAssociatedObjectUnloaded;
            }
        }

        private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Visibility = Visibility.Collapsed;
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // This overwrites any Visibility set while the element was loaded, including
            // Collapsed.
            AssociatedObject.Visibility = Visibility.Visible;
        }
    }
}
