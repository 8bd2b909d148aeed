/*
 * Lets the user search for an address and pick one result. Find sends a FindAddressRequest built
 * from the Raw text, then fills the Results grid and puts one map marker per match. Selecting rows
 * zooms the map to them. Double-clicking a row stores its AddressInfo in Address and accepts the
 * page. On load, a location already in the DataContext is shown as a single marker.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Input;

using CALTADEX.Data;
using CALTADEX.Maps;
using CALTADEX.Geocoder;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
  public partial class AddressInfoForm : Page
  {
    public AddressInfo Address;

    public AddressInfoForm()
    {
      InitializeComponent();
      // Cell contents get the double-click handler when a row loads and lose it when the row
      // unloads, so a row the grid reuses does not collect duplicate handlers. Removing it with a
      // new delegate works because delegates compare by target and method.
      Results.LoadingRow += (Sender, Args) =>
      {
        foreach (var Column in Results.Columns)
        {
          var Element = Column.GetCellContent(Args.Row);
          Element.MouseLeftButtonDown += new MouseButtonEventHandler(Row_MouseLeftButtonDown);
        }
      };
      Results.UnloadingRow += (Sender, Args) =>
      {
        foreach (var Column in Results.Columns)
        {
          var Element = Column.GetCellContent(Args.Row);
          if (Element != null)
          {
            Element.MouseLeftButtonDown -= new MouseButtonEventHandler(Row_MouseLeftButtonDown);
          }
        }
      };
      Loaded += (Obj, Args) =>
      {
        var Info = DataContext as AddressInfo;
        if (Info == null)
          return;
        if (Info.Location.IsEmpty)
          return;
        var Marker = new MarkerEx();
        Marker.Text = Info.House;
        Marker.Coordinates.CopyFrom(Info.Location);
        Map.AddObject(Marker);
        Map.SetOptimalZoom();
      };
    }

    private void Row_MouseLeftButtonDown(Object Sender, MouseButtonEventArgs Args)
    {
      if (MouseButtonHelper.IsDoubleClick(Sender, Args))
      {
        // The click may land on an element nested inside the cell, so the row is found by walking
        // up from the original source.
        var Row = (Args.OriginalSource as DependencyObject).FindParentOfType<DataGridRow>();
        if (Row == null)
          return;
        var Info = Row.DataContext as AddressInfo;
        if (Info == null)
          return;
        Address = Info;
        AcceptPage.Do(this);
      }
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
    }

    /// <summary>
    /// The button and the grid stay disabled while the request is pending, and the reply is passed
    /// to the UI thread before any control is touched. A null Response clears the grid but leaves
    /// the map's earlier markers.
    /// </summary>
    private void FindButton_Click(object sender, RoutedEventArgs e)
    {
      FindButton.IsEnabled = false;
      Results.IsEnabled = false;
      var Request = new FindAddressRequest();
      Request.AddressToFind.Raw = Raw.Text;
      Request.Send((Response, Exception) =>
      {
        Dispatcher.BeginInvoke(
          () =>
          {
            FindButton.IsEnabled = true;
            Results.IsEnabled = true;
            if (Response == null)
            {
              Results.ItemsSource = null;
              return;
            }
            Results.ItemsSource = Response.Result;
            Map.DeleteAllObjects();
            foreach (var Info in Response.Result)
            {
              var Marker = new MarkerEx();
              Marker.Text = Info.House;
              Marker.Coordinates.CopyFrom(Info.Location);
              Map.AddObject(Marker);
            }
            Map.SetOptimalZoom();
          }
        );
      });
    }

    private void Results_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // No newly added items means the selection was cleared, so the map zooms back to fit every
      // marker. Otherwise it fits a frame spanning the added locations.
      if (e.AddedItems.Count == 0)
      {
        Map.SetOptimalZoom();
        return;
      }
      var Frame = new GeoFrame();
      foreach (AddressInfo Info in e.AddedItems)
      {
        Frame.AdjustByCoordinates(Info.Location);
      }
      Map.SetOptimalZoomByFrame(Frame);
    }
  }
}
