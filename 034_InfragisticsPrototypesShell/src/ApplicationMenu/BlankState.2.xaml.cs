/*
 * Code-behind for a user control whose content comes entirely from its XAML.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class BlankState : UserControl
    {
        public BlankState()
        {
            InitializeComponent();
        }
    }
}
