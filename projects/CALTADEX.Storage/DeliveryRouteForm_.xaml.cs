/*
 * Page that builds or reuses a DeliveryRouteEditor when it loads and shares it with the stop list
 * and a map mapper.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using CALTADEX.Data;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
    public partial class DeliveryRouteForm_ : Page
    {
      public DeliveryRouteEditor Editor;
      DeliveryRouteMapper Mapper;
      public List<IGroupingMapObject> OrdersOnMap;

      public DeliveryRouteForm_()
        {
            InitializeComponent();

          this.Loaded += delegate(object Sender, RoutedEventArgs Args)
          {
            // An Editor set before loading is kept. Otherwise one is built from the DataContext,
            // which must be a DeliveryRouteRef.
            if (Editor == null)
              Editor = new DeliveryRouteEditor((DeliveryRouteRef)this.DataContext);
            PlannedRoute.Editor = Editor;

            Mapper = new DeliveryRouteMapper();
            Mapper.Editor = Editor;
            Mapper.Map = Map;

            if (OrdersOnMap != null)
            {
              // Preset orders are passed as both arguments.
              Map.AddGroupingObjects(OrdersOnMap, OrdersOnMap);
            }
          };
        }

      protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
      {
      }
    }
}
