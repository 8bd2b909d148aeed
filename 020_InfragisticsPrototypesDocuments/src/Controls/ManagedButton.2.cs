/*
 * A button whose mouse-left-button and key overrides let the base class handle the event first and
 * then reset Handled to false. The routed event then keeps bubbling to ancestor elements instead
 * of stopping at the button.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Controls {
    /// <summary>
    /// A button that does not eat events <em>after</em> it has processed them.
    /// </summary>
    public class ManagedButton : Button {
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
            base.OnMouseLeftButtonDown(e);
            // The reset has to come after the base call, because the base click handling is what
            // marks the event handled.
            e.Handled = false;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
            base.OnMouseLeftButtonUp(e);
            e.Handled = false;
        }

        protected override void OnKeyUp(KeyEventArgs e) {
            base.OnKeyUp(e);
            e.Handled = false;
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);
            e.Handled = false;
        }
    }
}
