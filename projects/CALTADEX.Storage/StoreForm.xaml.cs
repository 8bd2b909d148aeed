/*
 * Code-behind for the store form page; it only loads the page's layout, which has name, parent and
 * address fields.
 */
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class StoreForm
    {
        public StoreForm()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
