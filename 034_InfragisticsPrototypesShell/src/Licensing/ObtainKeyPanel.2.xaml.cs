/*
 * Code-behind for the obtain-key licensing panel; this part only loads the markup through
 * InitializeComponent and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;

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
