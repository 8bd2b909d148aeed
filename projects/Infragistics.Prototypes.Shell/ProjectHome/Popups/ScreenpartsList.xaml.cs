/*
 * Code-behind for a user control whose layout comes entirely from its XAML; it adds no behavior of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    public partial class ScreenpartsList : UserControl
    {
        public ScreenpartsList()
        {
            InitializeComponent();
        }
    }
}
