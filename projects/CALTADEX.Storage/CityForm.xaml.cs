/*
 * Declares a page that builds its content from its markup and does nothing further when it is
 * navigated to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.Communication;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class CityForm : Page
    {
        public CityForm()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
