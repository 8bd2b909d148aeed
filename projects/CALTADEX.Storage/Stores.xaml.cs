/*
 * Code-behind for the stores page, which only loads its layout when it is constructed.
 */
using System.Windows;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class Stores
    {
        public Stores()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

    }
}
