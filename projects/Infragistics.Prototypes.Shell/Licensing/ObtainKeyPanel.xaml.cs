/*
 * Code-behind for a panel defined entirely in markup; the constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Services.Analytics;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public partial class ObtainKeyPanel : UserControl
    {
        public ObtainKeyPanel()
        {
            InitializeComponent();
        }
    }
}
