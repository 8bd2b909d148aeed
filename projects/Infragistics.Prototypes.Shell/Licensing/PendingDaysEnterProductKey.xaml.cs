/*
 * Code-behind for a key-entry panel defined in markup; it only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public partial class PendingDaysEnterProductKey : UserControl
    {
        public PendingDaysEnterProductKey()
        {
            InitializeComponent();
        }
    }
}
