/*
 * The user types a free-form address and sends a geocoding request. The results are listed in a
 * grid, and each result gets a house-number marker on the map. Selecting rows fits the map to
 * them. Double-clicking a row stores that address and accepts the page. The click handler is
 * attached to each row's cells as the row loads and removed as it unloads, so cell content the
 * grid reuses for another row does not gather duplicate handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.Geocoder;
using CALTADEX.GUI;
using CALTADEX.Maps;

namespace CALTADEX.Client
{
    public partial class FindAddressDialog : Page
    {
        /// <summary>
        /// This stays unset until a result row is double-clicked.
        /// </summary>
        public AddressInfo Address;

        public FindAddressDialog()
        {
            InitializeComponent();
            Results.LoadingRow += (sender, args) =>
            {
                foreach (DataGridColumn column in Results.Columns)
                {
                    FrameworkElement cellContent = column.GetCellContent(args.Row);
                    cellContent.MouseLeftButtonDown += Row_MouseLeftButtonDown;
                }
            };
            Results.UnloadingRow += (sender, args) =>
            {
                foreach (DataGridColumn column in Results.Columns)
                {
                    FrameworkElement cellContent = column.GetCellContent(args.Row);
                    if (cellContent != null)
                    {
                        cellContent.MouseLeftButtonDown -= Row_MouseLeftButtonDown;
                    }
                }
            };
        }

        /// <summary>
        /// The sender is a cell's content element, not the row, so the row and its AddressInfo are
        /// found by walking up from the clicked element. Clicks on anything else return without
        /// accepting.
        /// </summary>
        private void Row_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            if (MouseButtonHelper.IsDoubleClick(sender, args))
            {
                DataGridRow row = DependencyObjectHelper.FindParentOfType<DataGridRow>(args.OriginalSource as DependencyObject);
                if (row == null)
                    return;
                AddressInfo address = row.DataContext as AddressInfo;
                if (address == null)
                    return;
                Address = address;
                AcceptPage.Do(this);
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void FindButton_Click(object sender, RoutedEventArgs e)
        {
            // Both controls stay disabled until the response callback runs, so a second search
            // cannot overlap the first.
            FindButton.IsEnabled = false;
            Results.IsEnabled = false;
            FindAddressRequest request = new FindAddressRequest();
            request.AddressToFind.Raw = RawAddress.Text;
            request.Send((response, exception) =>
            {
                // The response callback is marshalled onto the UI thread before it touches any
                // controls.
                Dispatcher.BeginInvoke(() =>
                {
                    FindButton.IsEnabled = true;
                    Results.IsEnabled = true;
                    // With no response, the list is cleared but markers from an earlier search
                    // stay on the map.
                    if (response == null)
                    {
                        Results.ItemsSource = null;
                    }
                    else
                    {
                        Results.ItemsSource = response.Result;
                        // Old markers are removed so that the map shows only the current result
                        // set.
                        Map.DeleteAllObjects();
                        foreach (AddressInfo address in response.Result)
                        {
                            MarkerEx marker = new MarkerEx();
                            marker.Text = address.House;
                            marker.Coordinates.CopyFrom(address.Location);
                            Map.AddObject(marker);
                        }
                        // This zooms the map to fit all the new markers.
                        Map.SetOptimalZoom();
                    }
                });
            });
        }

        private void Results_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With nothing selected, the view goes back to fitting every marker.
            if (e.AddedItems.Count == 0)
            {
                Map.SetOptimalZoom();
            }
            else
            {
                // The frame grows to take in each selected location. Two selected addresses give a
                // frame just spanning both.
                GeoFrame frame = new GeoFrame();
                foreach (AddressInfo address in e.AddedItems)
                {
                    frame.AdjustByCoordinates(address.Location);
                }
                Map.SetOptimalZoomByFrame(frame);
            }
        }
    }
}
