/*
 * Lets a text box accept only the digits 0–9 from the main row or the numeric pad, plus editing
 * and navigation keys. Any key pressed with a modifier, including Shift, is rejected, so shifted
 * symbols and shortcuts such as Ctrl+V are blocked. Rejected keys are marked handled and never
 * reach the base handler.
 */
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    public class NumericTextBox : ExtendedTextBox
    {
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // No support for modifier
            if (Keyboard.Modifiers != ModifierKeys.None)
            {
                e.Handled = true;
            }
            // Check for digit and where to allow them
            else
            {
                // Editing and navigation keys skip the digit tests and fall through unhandled.
                if (e.Key != Key.Back &&
                    e.Key != Key.Delete &&
                    e.Key != Key.Enter &&
                    e.Key != Key.Tab &&
                    e.Key != Key.Escape &&
                    e.Key != Key.Home &&
                    e.Key != Key.End &&
                    e.Key != Key.PageUp &&
                    e.Key != Key.PageDown &&
                    e.Key != Key.Up &&
                    e.Key != Key.Right &&
                    e.Key != Key.Left &&
                    e.Key != Key.Down)
                {
                    // Relies on the Key enum placing D0–D9 and NumPad0–NumPad9 in consecutive
                    // runs, so range checks cover each set.
                    if(!(e.Key >= Key.D0 && e.Key <= Key.D9))
                    {
                        if(!(e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                        {
                            e.Handled = true;
                        }
                    }
                }
            }

            if(!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }
    }
}
