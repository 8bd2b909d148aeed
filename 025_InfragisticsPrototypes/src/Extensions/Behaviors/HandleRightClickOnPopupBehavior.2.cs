/*
 * Marks right-button presses as handled on both a Popup and its Child, so neither lets the press
 * bubble on. The Child's handler exists only while the popup is open: it is added on Opened and
 * removed on Closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;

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

        /// <summary>
        /// Child is read at each open and close, so the same child object gets one handler per open
        /// and loses it again on close.
        /// </summary>
        private void AssociatedObjectOpened(object sender, EventArgs e)
        {
            AssociatedObject.Child.MouseRightButtonDown += AssociatedObjectMouseRightButtonDown;
        }

        private void AssociatedObjectClosed(object sender, EventArgs e)
        {
            AssociatedObject.Child.MouseRightButtonDown -= AssociatedObjectMouseRightButtonDown;
        }

        private void AssociatedObjectMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
