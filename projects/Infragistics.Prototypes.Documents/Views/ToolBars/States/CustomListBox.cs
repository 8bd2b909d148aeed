using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class CustomListBox : ListBox
    {
        // Create a custom container
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every item container becomes a CustomListBoxItem, so selection happens on mouse
            // release instead of press.
            return new CustomListBoxItem();
        }
    }

    public class CustomListBoxItem : ListBoxItem
    {
        // By default the ListBox uses the mouse down event to select/deselect items.
        // Since this is strange behavior from a user perspective make sure nothing
        // is selected when clicking down on a non-selected item and wait for mouse up.
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        { }

        /// <summary>
        /// The base handler runs first so an inner element can mark the event handled and keep this
        /// item from changing selection.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // If the event has not already been handled by an inner element select this
            if (!e.Handled)
            {
                // Focus is taken before selection so keyboard navigation continues from the
                // clicked item.
                Focus();
                // With Control held a click toggles this item; otherwise it selects it without
                // clearing other selected items here.
                if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                {
                    // Toggle selection if CTRL is being held down
                    IsSelected = !IsSelected;
                }
                else
                {
                    IsSelected = true;
                }
            }
        }
    }
}
