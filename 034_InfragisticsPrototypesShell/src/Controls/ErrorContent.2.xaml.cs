/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
namespace Infragistics.Prototypes.Shell.Controls
{
    using System.Windows.Controls;

    public partial class ErrorContent : UserControl
    {
        public ErrorContent()
        {
            this.InitializeComponent();
        }
    }
}
