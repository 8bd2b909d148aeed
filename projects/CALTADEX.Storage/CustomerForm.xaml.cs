/*
 * Code-behind for a navigation page that moves keyboard focus to its element named Name once
 * loaded. Navigating to the page adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

using Wintellect.Sterling.Linq;

using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class CustomerForm : Page
    {
        public CustomerForm()
        {
            InitializeComponent();
            // Focus is set in Loaded because the element can only take focus once it is in the
            // live visual tree.
            Loaded += new RoutedEventHandler(CustomerForm_Loaded);
        }

        void CustomerForm_Loaded(object sender, RoutedEventArgs e)
        {
            Name.Focus();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

        }
    }
}
