/*
 * Code-behind for a user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class HelpShortcuts : UserControl
    {
        public HelpShortcuts()
        {
            this.InitializeComponent();
        }
    }
}
