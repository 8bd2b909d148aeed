/*
 * An items control that marks each left mouse button press on it as handled before the base
 * handling, so the press stops bubbling there.
 */
namespace Infragistics.Prototypes.Controls
{
    using System.Windows.Controls;
    using System.Windows.Input;

    public class ModalOverlay : ItemsControl
    {
        #region Constructors

        public ModalOverlay()
        {
            this.DefaultStyleKey = typeof(ModalOverlay);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;

            base.OnMouseLeftButtonDown(e);
        }
        #endregion
    }
}
