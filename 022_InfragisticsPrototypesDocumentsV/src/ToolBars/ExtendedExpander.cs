/*
 * An Expander that withholds the Up, Down and Enter keys from its base handling on both key down
 * and key up, and passes every other key through unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ExtendedExpander : Expander
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Enter)
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Enter)
            {
                base.OnKeyUp(e);
            }
        }
    }
}
