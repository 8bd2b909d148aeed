/*
 * Code-behind for the home view, which only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightApplication1.Views
{
    public partial class Home : UserControl
    {
        public Home()
        {
            InitializeComponent();
        }
    }
}
