/*
 * Waits for a double-click on the map, keeps the rounded location in PointLocation and accepts the
 * page.
 */
using System.Windows.Controls;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.GUI;
using CALTADEX.Maps;

namespace CALTADEX.Client
{
    public partial class GetPointDialog : Page
    {
        /// <summary>
        /// This is set only by a map double-click.
        /// </summary>
        public GeoPoint PointLocation;

        public GetPointDialog()
        {
            InitializeComponent();
            Map.OnLocationDblClick += (sender, location) =>
            {
                PointLocation = location;
                PointLocation.Round();
                AcceptPage.Do(this);
            };
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
