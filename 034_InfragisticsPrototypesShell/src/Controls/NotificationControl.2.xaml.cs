/*
 * Code-behind for the notification bar view, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.Controls
{
    public partial class NotificationControl : UserControl
    {
        public NotificationControl()
        {
            InitializeComponent();
        }
    }
}
