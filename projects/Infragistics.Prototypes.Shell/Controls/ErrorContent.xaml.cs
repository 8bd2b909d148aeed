/*
 * Code-behind for a user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.Controls
{
    public partial class ErrorContent : UserControl
    {
        public ErrorContent()
        {
            InitializeComponent();
        }
    }
}
