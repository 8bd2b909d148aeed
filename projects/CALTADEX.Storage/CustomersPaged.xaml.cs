/*
 * Code-behind for the Customers navigation page. It sets the page itself as its DataContext, so
 * its XAML bindings resolve against the page instance; navigating to it does nothing extra.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public partial class Customers : Page
    {
        public Customers()
        {
            // Required to initialize variables
            InitializeComponent();
            DataContext = this;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

        }
    }
}
