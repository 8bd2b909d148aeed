/*
 * Marks every right mouse button press on a FrameworkElement as handled, so the event stops
 * bubbling to ancestors. In Silverlight this also keeps the default right-click menu from
 * appearing.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class HandleRightClickBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            AssociatedObject.MouseRightButtonDown += AssociatedObjectMouseRightButtonDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseRightButtonDown -= AssociatedObjectMouseRightButtonDown;
        }

        private void AssociatedObjectMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
