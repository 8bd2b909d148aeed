/*
 * Shows the OpenStreetMap web editor centred on Location. The constructor picks one of two viewers
 * by hosting mode, and the Loaded handler builds the editor address and gives it to both viewers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Globalization;
using Infragistics.Controls.Interactions;
using System.Windows.Navigation;

namespace CALTADEX.Maps
{
    public partial class OSMEditor : Page
    {
        public OSMEditor()
        {
            InitializeComponent();

            // Out of the browser WebViewer is shown, otherwise igWebViewer; the other stays hidden
            // but still receives the address.
            if (System.Windows.Application.Current.IsRunningOutOfBrowser)
                WebViewer.Visibility = Visibility.Visible;
            else
                igWebViewer.Visibility = Visibility.Visible;

            this.Loaded += new RoutedEventHandler(OSMEditor_Loaded);
        }

        /// <summary>
        /// The address is built only in the Loaded handler, so Location must be set before the page
        /// is loaded.
        /// </summary>
        public CALTADEX.Data.GeoPoint Location = new CALTADEX.Data.GeoPoint();

        void OSMEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Invariant culture keeps a decimal point, so a comma from a local culture never
            // reaches the query string; zoom is always 18.
            Uri uri = new Uri("http://www.openstreetmap.org/edit?lat=" + Location.Lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&lon=" + Location.Lon.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&zoom=18");
            igWebViewer.SourceUri = uri;
            WebViewer.Source = uri;
        }


        // Выполняется, когда пользователь переходит на эту страницу.

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
