/*
 * A menu item that keeps a bindable IsMouseOver flag, set to true when the pointer enters and
 * false when it leaves.
 */
using System.Windows;
using System.Windows.Input;
using Infragistics.Controls.Menus;

namespace Infragistics.Prototypes.Documents.Controls
{
    public class ContextMenuItem: XamMenuItem
    {
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(XamMenuItem), null);

        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            set { SetValue(IsMouseOverProperty, value); }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // The flag is set before the base handler runs, so anything the base handler triggers
            // already sees the item as hovered.
            IsMouseOver = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            IsMouseOver = false;
            base.OnMouseLeave(e);
        }
    }
}
