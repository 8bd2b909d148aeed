/*
 * Generates a run of test orders on the server, one request at a time, with progress shown on the
 * page. The button click resets the counter and starts the chain. Each reply is handled on the UI
 * thread and either resends the same order or moves to the next one. CurrentOrder is shared state
 * that numbers the orders and drives the progress display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.Client;
using CALTADEX.GUI;
using CALTADEX.Storage;
using CALTADEX.Data;

namespace CALTADEX.Client {
  public partial class TestOrdersGenerator : Page {
    /// <summary>
    /// Upper bound of the run: orders are numbered from 1 to this value, so 200 orders are sent.
    /// </summary>
    const int TotalOrders = 200;
    int CurrentOrder;
    public TestOrdersGenerator() {
      InitializeComponent();
    }

    protected override void OnNavigatedTo(NavigationEventArgs e) {

    }

    void ShowProgress() {
      ProgressPage.SetProgress(this, "Order","From",CurrentOrder,TotalOrders);
    }

    void GenerateNextOrder() {
      GenerateOrderRequest GenRequest = new GenerateOrderRequest();
      GenRequest.APIKey=StorageCache.Current.APIKey;
      GenRequest.TopLeft = new GeoPoint(51.5891, -0.3338);
      GenRequest.BottomRight = new GeoPoint(51.3895, 0.555);
      // The order number becomes the external id, so a run produces ids "1" through "200".
      GenRequest.ExternalId=CurrentOrder.ToString();
      GenRequest.Date=DateTime.Now.Date;
      GenRequest.Consignor = "Store";
      GenRequest.ConsignorAddress = "1 Sample Road";
      GenRequest.ConsignorLocation = new GeoPoint(51.5888,0.104221);
      // The callback is marshalled through Dispatcher.BeginInvoke because it touches page state
      // and the progress UI. On an exception, the same CurrentOrder is sent again. Otherwise the
      // counter advances. Example: after order 200 succeeds, CurrentOrder becomes 201, which is
      // greater than 200, so loading ends.
      GenRequest.Send((Response, Exception) => Dispatcher.BeginInvoke(delegate() {
        if (Exception != null) {
          GenerateNextOrder();
          return;
        }
        CurrentOrder++;
        ShowProgress();
        if (CurrentOrder>TotalOrders) {
          ProgressPage.EndLoading(this);
          return;
        }
        GenerateNextOrder();
      }));
    }

    private void button1_Click(object sender, RoutedEventArgs e) {
      CurrentOrder=1;
      // Loading must begin before the first ShowProgress, which reports progress against that
      // loading session.
      ProgressPage.BeginLoading(this,"Generating...");
      ShowProgress();
      GenerateNextOrder();
    }

  }
}
