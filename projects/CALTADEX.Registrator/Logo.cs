/*
 * Page that only loads its markup and does nothing on navigation.
 */
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CALTADEX.Registrator
{
    public partial class Logo : Page
    {
        public Logo()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
        }
    }
}
