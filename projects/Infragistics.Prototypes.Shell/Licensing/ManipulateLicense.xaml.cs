/*
 * Code-behind for the license manipulation control; it only loads its markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public partial class ManipulateLicense : UserControl
    {
        public ManipulateLicense()
        {
            InitializeComponent();
        }
    }
}
