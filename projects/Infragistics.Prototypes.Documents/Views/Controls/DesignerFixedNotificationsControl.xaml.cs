/*
 * Code-behind for a notifications user control whose constructor only loads its XAML.
 */
namespace Infragistics.Prototypes.Documents.Views.Controls
{
    using System.Windows.Controls;

    public partial class DesignerFixedNotificationsControl : UserControl
    {
        public DesignerFixedNotificationsControl()
        {
            InitializeComponent();
        }
    }
}
