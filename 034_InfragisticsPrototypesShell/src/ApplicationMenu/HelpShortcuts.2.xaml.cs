/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class HelpShortcuts : UserControl
    {
        public HelpShortcuts()
        {
            InitializeComponent();
        }
    }
}
