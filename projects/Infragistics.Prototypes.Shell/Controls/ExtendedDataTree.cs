#region Using directives

using Infragistics.Controls.Menus;
using System.Windows.Input;

#endregion // Using directives

namespace Infragistics.Prototypes.Shell.Controls
{
    public class ExtendedDataTree : XamDataTree
    {
        #region Base Class Overrides

        /// <summary>
        /// Called when a System.Windows.Input.Keyboard.KeyDown attached event reaches an element in its route that is derived from this class.
        /// Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The System.Windows.Input.KeyEventArgs that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Arrow keys are marked handled and never reach the base OnKeyDown, so the tree's
            // arrow navigation is suppressed. All other keys go to the base handler.
            switch (e.Key)
            {
                case Key.Down:
                case Key.Up:
                case Key.Left:
                case Key.Right:
                    e.Handled = true;
                    break;
                default:
                    base.OnKeyDown(e);
                    break;
            }
        }        

        #endregion //Base Class Overrides
    }
}
