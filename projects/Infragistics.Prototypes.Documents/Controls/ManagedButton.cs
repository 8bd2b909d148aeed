/*
 * A button that does its normal click and key handling but then clears Handled on mouse-button and
 * key events, so parent elements still receive them.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Controls
{
    public class ManagedButton: Button
    {
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The base Button marks mouse-down as handled; resetting it lets the event keep
            // bubbling to containers listening for it.
            e.Handled = false;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            e.Handled = false;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            e.Handled = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            e.Handled = false;
        }
    }
}
