/*
 * Marks right mouse button presses as handled on a Popup and also on its Child. The Child handler
 * is added when the popup opens and removed when it closes, so it is attached only while the popup
 * is shown.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class HandleRightClickOnPopupBehavior : Behavior<Popup>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Opened += AssociatedObjectOpened;
            AssociatedObject.Closed += AssociatedObjectClosed;
            AssociatedObject.MouseRightButtonDown += AssociatedObjectMouseRightButtonDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Opened -= AssociatedObjectOpened;
            AssociatedObject.Closed -= AssociatedObjectClosed;
            AssociatedObject.MouseRightButtonDown -= AssociatedObjectMouseRightButtonDown;
        }

        private void AssociatedObjectOpened(object sender, System.EventArgs e)
        {
            // Child may be null for an empty popup. In that case only the Popup's own handler
            // applies.
            if (AssociatedObject.Child != null)
            {
                AssociatedObject.Child.MouseRightButtonDown += AssociatedObjectMouseRightButtonDown;
            }
        }

        private void AssociatedObjectClosed(object sender, System.EventArgs e)
        {
            if (AssociatedObject.Child != null)
            {
                AssociatedObject.Child.MouseRightButtonDown -= AssociatedObjectMouseRightButtonDown;
            }
        }

        /// <summary>
        /// Shared by both the Popup subscription and the Child subscription.
        /// </summary>
        private void AssociatedObjectMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
