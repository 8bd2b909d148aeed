/*
 * Code-behind for the page that App sets as its root visual at startup; the constructor builds the
 * controls declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using XamGridDDS_RIACase.Web;

namespace XamGridDDS_RIACase
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            // This creates the elements declared in XAML, so none of them can be used before this
            // call.
            InitializeComponent();
        }

        private void ClickCheckBtn_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void domainDataSource1_LoadedData(object sender, LoadedDataEventArgs e)
        {
        }
    }
}
