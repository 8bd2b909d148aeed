/*
 * Shows the totals from an order import and lets the user drill into the matching orders. On load,
 * the page becomes its own DataContext, so its markup binds to the three count strings. Clicking a
 * count opens a delivery-orders page filtered from ImportDate onward. The geocoded and
 * not-geocoded counts add a geo-state filter. ImportDate and the counts must be set by the caller
 * before the page loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class ImportReport : Page
    {
        /// <summary>
        /// Used as the lower bound of the created-date filter on every drill-down page.
        /// </summary>
        public DateTime ImportDate;

        public ImportReport()
        {
            InitializeComponent();
            Loaded += ImportReport_Loaded;
        }

        void ImportReport_Loaded(object sender, RoutedEventArgs e)
        {
            // Binding to the page itself is what lets the markup read TotalOrders and the other
            // count properties.
            DataContext = this;
        }

        /// <summary>
        /// These are plain auto-properties with no change notification, so a value set after the
        /// bindings have read it does not appear on screen.
        /// </summary>
        public string TotalOrders
        {
            get;
            set;
        } 
        
        public string GeocodedOrders
        {
            get;
            set;
        } 
        
        public string NotGeocodedOrders
        {
            get;
            set;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void TotalOrdersText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The total count is filtered only by creation date, so the list shows every order
            // created from ImportDate onward.
            var Page = new DeliveryOrdersEx {CreatedFromFilterInitialValue = ImportDate};
            Desktop.Show(this, Page);
        }

        private void GeocodedOrdersText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var Page = new DeliveryOrdersEx
                {
                    CreatedFromFilterInitialValue = ImportDate,
                    GeoStateFilterInitialValue = DeliveryOrderGeoState.Geocoded
                };
            Desktop.Show(this, Page);
        }

        private void NotGeocodedOrdersText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var Page = new DeliveryOrdersEx
            {
                CreatedFromFilterInitialValue = ImportDate,
                GeoStateFilterInitialValue = DeliveryOrderGeoState.NotGeocoded
            };
            Desktop.Show(this, Page);
        }

        private void ОКButton_Click(object sender, EventArgs e)
        {
            // OK only accepts the page; it does not close it here.
            AcceptPage.Do(this);
        }

    }
}
