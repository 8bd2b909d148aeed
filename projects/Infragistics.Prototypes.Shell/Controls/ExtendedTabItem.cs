/*
 * Defines a tab item that swallows arrow keys and creates no automation peer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class ExtendedTabItem : TabItem
    {
        #region events

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch(e.Key)
            {
                case Key.Left:
                case Key.Right: 
                case Key.Up: 
                case Key.Down:
                    // The arrow keys are marked handled and base.OnKeyDown is never called, so the
                    // tab item's own key handling does not run for any key.
                    e.Handled = true;
                    break;             
            }
        }

        #endregion

        #region properties

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // Returning null gives this tab item no automation peer.
            return null;
        }
        #endregion
    }
}
