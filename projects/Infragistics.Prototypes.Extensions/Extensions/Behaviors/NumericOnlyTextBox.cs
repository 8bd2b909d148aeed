/*
 * Blocks non-digit key presses in a TextBox by marking KeyDown as handled, while letting Enter,
 * Escape, Backspace and Tab through.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    /// <summary>
    /// Provides a behavior that allows only numeric inputs into a text box.
    /// </summary>
    public class NumericOnlyTextBox : Behavior<TextBox>
    {
        #region Methods

        /// <summary>
        /// Called when [attached].
        /// </summary>
        protected override void OnAttached()
        {
            this.AssociatedObject.KeyDown += this.KeyDown;
        }

        /// <summary>
        /// Called when [detaching].
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.KeyDown -= this.KeyDown;
        }

        private void KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                return;
            }

            if (e.Key == Key.Escape)
            {
                return;
            }

            if (e.Key == Key.Back)
            {
                return;
            }

            if (e.Key == Key.Tab)
            {
                return;
            }

            // A key already handled elsewhere is left unchanged.
            if (e.Handled)
            {
                return;
            }

            // Any held modifier blocks the key, so Shift plus a digit and Ctrl shortcuts such as
            // paste are swallowed too.
            if (Keyboard.Modifiers != ModifierKeys.None)
            {
                e.Handled = true;
                return;
            }

            // Top-row and numeric keypad digits pass; everything else, including arrows, Delete
            // and the decimal point, is blocked.
            if ((e.Key < Key.D0 || e.Key > Key.D9) &&
                (e.Key < Key.NumPad0 || e.Key > Key.NumPad9))
            {
                e.Handled = true;
            }
        }

        #endregion // Methods
    }
}
