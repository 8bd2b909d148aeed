/*
 * Draws one delivery route on its own small map. Setting the DeliveryRoute dependency property
 * clears the map, adds a non-editable blue track without arrows for each planned point's departure
 * track, and then zooms to fit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CALTADEX.Data;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
    public partial class DeliveryPlanningMinimap : UserControl
    {
        public DeliveryPlanningMinimap()
        {
            InitializeComponent();
        }

        public DeliveryRouteRef DeliveryRoute
        {
            get { return (DeliveryRouteRef)GetValue(DeliveryRouteProperty); }
            set { SetValue(DeliveryRouteProperty, value); }
        }

        public static readonly DependencyProperty DeliveryRouteProperty = DependencyProperty.Register("DeliveryRoute", typeof(DeliveryRouteRef), typeof(DeliveryPlanningMinimap),
            new PropertyMetadata(null, (Obj, Args) =>
            {
                // The old value is read but not used. Every change, including a change to null,
                // clears the map first.
                DeliveryRouteRef OldDeliveryRoute = Args.OldValue as DeliveryRouteRef;
                DeliveryRouteRef NewDeliveryRoute = Args.NewValue as DeliveryRouteRef;

                DeliveryPlanningMinimap Map = (DeliveryPlanningMinimap)Obj;
                Map.Map.DeleteAllObjects();
                if (NewDeliveryRoute != null)
                {
                    // TagEditor is cast directly, so a route whose editor is not a
                    // DeliveryRouteEditor throws InvalidCastException here.
                    DeliveryRouteEditor Editor = (DeliveryRouteEditor)NewDeliveryRoute.TagEditor;
                    foreach (var PlannedPoint in Editor.PlannedRoute)
                    {
                        // Points without a departure track add nothing to the map.
                        if (PlannedPoint.DepartureTrack != null)
                        {
                            var Track = new MapTrack()
                            {
                                Track = PlannedPoint.DepartureTrack,
                                ShowArrows = false,
                                Editable = false,
                                FillColor = System.Windows.Media.Colors.Blue,
                            };
                            Map.Map.AddObject(Track);
                        }
                    }

                    // The zoom is set only when a route is assigned. Clearing the route leaves an
                    // empty map at its current zoom.
                    Map.Map.SetOptimalZoom();
                }

            }));
    }
}
