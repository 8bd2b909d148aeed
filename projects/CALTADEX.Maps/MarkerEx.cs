/*
 * Draws a text marker as a callout box whose bottom edge is centred on the point, with no dragging
 * or mouse handling. MakeProjectionOnMap measures the callout to place it. The projection it
 * returns carries only that element and the selection point.
 */
using System.Windows.Media;
using System.Windows.Media.Animation;
using CALTADEX.Data;

namespace CALTADEX.Maps
{
	public class MarkerEx : IMapObject
	{
		public GeoPoint Coordinates;
		public string Text;

		public MarkerEx()
		{
			Coordinates = new GeoPoint();
		}

		private bool _AlwaysVisible;
		public bool AlwaysVisible
		{
			get
			{
				return _AlwaysVisible;
			}
			set
			{
				_AlwaysVisible = value;
				if (Map != null)
					Map.UpdateObject(this);
			}
		}

		public bool Visible { get { return true; } }

		int _ZIndex;
		public int ZIndex { get { return _ZIndex; } set { _ZIndex = value; } }

		MapControl Map;

		public void SetMap(MapControl Map)
		{
			this.Map = Map;
		}

		public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
		{
			MarkerProjection Projection = new MarkerProjection();

			CALTADEX.GUI.DownArrowCallout DownArrowCallout = new GUI.DownArrowCallout();
			DownArrowCallout.CalloutFill = new SolidColorBrush(Colors.White);
			DownArrowCallout.CalloutStroke = new SolidColorBrush(Colors.Black);

			System.Windows.Controls.TextBlock TextLabel = new System.Windows.Controls.TextBlock();
			TextLabel.Text = Text;
			TextLabel.Foreground = new SolidColorBrush(Colors.Black);
			// MinWidth keeps the label at least 30 px wide, even when Text is empty or null.
			TextLabel.MinWidth = 30;

			DownArrowCallout.Children.Add(TextLabel);
			// Measuring with unlimited space fills in DesiredSize, so the callout can be placed
			// before layout.
			DownArrowCallout.Measure(new System.Windows.Size(double.MaxValue, double.MaxValue));

			System.Windows.Point ScreenPoint = MapProjection.GeoToScreen(Coordinates);

			// Shifting by half the width and the full height puts the bottom centre at the screen
			// point. For example, an 80×30 callout at (200, 100) starts at (160, 70).
			DownArrowCallout.RenderTransform = 
				new TranslateTransform() { 
					X = (int)ScreenPoint.X - DownArrowCallout.DesiredSize.Width/2, 
					Y = (int)ScreenPoint.Y - DownArrowCallout.DesiredSize.Height
				};
			
			Projection.Element = DownArrowCallout;
			Projection.SelectionPosition = ScreenPoint;
			return Projection;
		}

		/// <summary>
		/// Adds nothing to ProjectionOnMap, because the callout keeps no state per projection.
		/// </summary>
		class MarkerProjection : ProjectionOnMap
		{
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
