/*
 * Builds the page from its XAML markup; App sets it as the root visual at startup.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Menus;

namespace XamOutlookBarDataBinding
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
