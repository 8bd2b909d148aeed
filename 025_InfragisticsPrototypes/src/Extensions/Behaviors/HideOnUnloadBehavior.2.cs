/*
 * Collapses the attached element when it unloads and makes it visible again when it loads. It
 * stays hidden while out of the tree and is shown once re-added.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class HideOnUnloadBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            // Loaded and Unloaded belong to FrameworkElement, so any other UIElement gets no
            // handlers and the behavior does nothing for it.
            var element = AssociatedObject as FrameworkElement;
            if (element != null)
            {
                element.Loaded += OnAssociatedObjectLoaded;
                element.Unloaded += OnAssociatedObjectUnloaded;
            }
        }

        protected override void OnDetaching()
        {
            var element = AssociatedObject as FrameworkElement;
            if (element != null)
            {
                element.Loaded -= OnAssociatedObjectLoaded;
                element.Unloaded -= OnAssociatedObjectUnloaded;
            }
        }

        private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Visibility = Visibility.Collapsed;
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Visibility = Visibility.Visible;
        }
    }
}
