#if NETFX_CORE
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI;
using Windows.UI.Xaml.Shapes;
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
#endif

using CALTADEX.Data;
using CALTADEX.Maps;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
	public class PlannedRoutePointMarker : IMapObject
	{
		class MarkerProjection : ProjectionOnMap
		{
			public PlannedRoutePointMarker Owner;
			public MapProjection MapProjection;
			public Point ScreenPoint;

			DeliveryRoutePointOverlay InfoPanel = null;

			public MarkerProjection(PlannedRoutePointMarker Owner, MapProjection MapProjection)
			{
				this.Owner = Owner;
				this.MapProjection = MapProjection;

				ScreenPoint = MapProjection.GeoToScreen(Owner.Coordinates);

				var Panel = new Canvas();

				Grid Marker = new Grid();
				Marker.Width = 30;
				Marker.Height = 30;

				GradientStopCollection gsc = new GradientStopCollection();
				gsc.Add(new GradientStop() { Color = Colors.White, Offset = 0.0 });
				gsc.Add(new GradientStop() { Color = Colors.White, Offset = 0.5 });
				gsc.Add(new GradientStop() { Color = Owner.Color, Offset = 0.7 });
				gsc.Add(new GradientStop() { Color = Colors.Black, Offset = 0.75 });
				gsc.Add(new GradientStop() { Color = Colors.White, Offset = 0.8 });
				gsc.Add(new GradientStop() { Color = Colors.Transparent, Offset = 1.0 });

				var gb = new RadialGradientBrush(gsc);

				Ellipse Marker2 = new Ellipse();
                Marker2.VerticalAlignment = VerticalAlignment.Stretch;
                Marker2.HorizontalAlignment = HorizontalAlignment.Stretch;
                Marker2.Fill = gb;

				Marker.Children.Add(Marker2);

				var Label = new TextBlock() { 
					Text = Owner.Text,
					FontWeight = FontWeights.Bold,
					Foreground = new SolidColorBrush(Colors.Black),
					FontSize = 12,
					VerticalAlignment = VerticalAlignment.Center,
					HorizontalAlignment = HorizontalAlignment.Center,
				};
				Marker.Children.Add(Label);

				Marker.MouseEnter += (Sender, Args) => {
					if ( InfoPanel != null )
						return;
					InfoPanel = new DeliveryRoutePointOverlay() { DataContext = Owner.DataContext };
					Panel.Children.Add(InfoPanel);
					Canvas.SetLeft(InfoPanel, -5);
					Canvas.SetTop(InfoPanel, -5);
					Canvas.SetZIndex(InfoPanel, 0);

                    CurrentZIndex = Canvas.GetZIndex(Panel);
                    Canvas.SetZIndex(Panel, 10000);
				};
				Marker.MouseLeave += (Sender, Args) => {
					Panel.Children.Remove(InfoPanel);
					InfoPanel = null;

                    Canvas.SetZIndex(Panel, CurrentZIndex);
                };

				Panel.Children.Add(Marker);
				Canvas.SetLeft(Marker, -Marker.Width / 2);
				Canvas.SetTop(Marker, -Marker.Height / 2);
				Canvas.SetZIndex(Marker, 100);

				Element = Panel;

				Element.RenderTransform = new TranslateTransform { X = ScreenPoint.X, Y = ScreenPoint.Y };
			}
            int CurrentZIndex;
		}

		public PlannedRoutePoint DataContext;
        public GeoPoint Coordinates = new GeoPoint();
        public string Text;
        public System.Windows.Media.Color Color;

		bool _AlwaysVisible = false;
		public bool AlwaysVisible
		{
			get
			{
				return _AlwaysVisible;
			}
			set
			{
				_AlwaysVisible = value;
				if ( Map != null )
				{
					Map.UpdateObject(this);
				}
			}
		}

		public bool Visible { get { return true; } }

        int _ZIndex = 0;
        public int ZIndex { get{ return _ZIndex; } set{ _ZIndex = value; } }

        MapControl Map;
        public void SetMap(MapControl Map)
        {
			this.Map = Map;
        }

        public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
        {
            return new MarkerProjection(this, MapProjection);
        }

        public void AdjustOptimalZoomFrame(GeoFrame OptimalZoomFrame)
        {
            OptimalZoomFrame.AdjustByCoordinates(Coordinates);
        }

        public void OnRemovingFromMap()
        {
        }

        public void OpenEditForm()
        {
        }
	}
}
