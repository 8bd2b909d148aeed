/*
 * A menu item that copies the pointer's hover state into a bindable dependency property. The
 * property is set true on mouse enter and false on mouse leave, so bindings and templates can
 * react to hover.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Menus;

namespace Infragistics.Prototypes.Documents.Controls {
    /// <summary>
    /// Inherited from <see cref="Infragistics.Controls.Menus.XamMenuItem"/>-control which adds support for binding to the IsMouseOver property.
    /// </summary>
    public class ContextMenuItem : XamMenuItem
    {
        public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(XamMenuItem), null);

        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            set { SetValue(IsMouseOverProperty, value); }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // The property is set before the base call, so it already shows the hover state while
            // the base handler runs.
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
