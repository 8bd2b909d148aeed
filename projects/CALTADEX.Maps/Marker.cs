/*
 * Draws a point marker on the map as an 8 px dot with a circle of Radius around it and an optional
 * text label, and lets the user drag it. MakeProjectionOnMap builds a MarkerProjection and
 * attaches the mouse handlers to its Content canvas. Every handler finds that projection again
 * through Content.Tag. A drag runs from mouse-down, which captures the mouse, through mouse moves
 * to the loss of capture. Losing capture commits the new coordinates and asks the map to redraw
 * the marker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using CALTADEX.Data;

namespace CALTADEX.Maps
{
	/// <summary>
	/// Точечный пользовательский маркер на карте.
	/// </summary>
	public class Marker : IMapObject
	{
		/// <summary>
		/// Side of the dot in pixels. The circle, label, background, highlight and drag offsets are
		/// all laid out from it.
		/// </summary>
		private const double РазмерМаркера = 8;

		public GeoPoint Coordinates;
		public string Text;
		/// <summary>
		/// Radius of the circle around the dot, in the units EllipsoidWGS84.GetDistance returns.
		/// Zero gives a circle of zero size.
		/// </summary>
		public double Radius;
		/// <summary>
		/// When true, hovering shows a localized removal label, and pressing it calls OnRemove.
		/// </summary>
		public bool Removable;
		public Action<Marker> OnRemove;
		public object Тэг;

		public Marker()
		{
			Coordinates = new GeoPoint();
			// New markers can be dragged. Set Перетаскиваемый to false so that a press calls
			// ПриНажатии instead.
			Перетаскиваемый = true;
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
				// Pushes the change to the map the marker is attached to. Before SetMap, only the
				// flag is stored.
				if (Map != null)
					Map.UpdateObject(this);
			}
		}

		public bool Visible { get { return true; } }

		int _ZIndex;
		public int ZIndex { get { return _ZIndex; } set { _ZIndex = value; } }

		/// <summary>
		/// Set by SetMap. ЗавершитьПеретаскивание calls UpdateObject on it, so a drag needs the
		/// marker to be attached.
		/// </summary>
		MapControl Map;

		public void SetMap(MapControl Map)
		{
			this.Map = Map;
		}

		public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
		{
			MarkerProjection Projection = new MarkerProjection();
			Projection.Owner = this;
			Projection.MapProjection = MapProjection;
			// ScreenPoint is the marker's screen anchor. A drag changes it only when the drag
			// ends.
			Projection.ScreenPoint = MapProjection.GeoToScreen(Coordinates);
			Projection.SelectionPosition = Projection.ScreenPoint;
			// Panel itself is never moved, so mouse positions read against it stay steady while
			// Content is shifted during a drag.
			Projection.Panel = new Canvas();
			Projection.Content = new Canvas();
			Projection.Panel.Children.Add(Projection.Content);

			// эллипс доступности
			Ellipse AvaliabilityRadiusMarker = new Ellipse();
			AvaliabilityRadiusMarker.StrokeThickness = 1.0;
			GeoPoint GeoPointEndOne = new GeoPoint();
			GeoPointEndOne.CopyFrom(Coordinates);
			GeoPointEndOne.Lon = GeoPointEndOne.Lon + 1;
			// distance is the ground length of one degree of longitude at the marker's latitude.
			double distance = EllipsoidWGS84.GetDistance(Coordinates, GeoPointEndOne);
			// This is the circle's diameter in degrees of longitude. For example, Radius 500 with
			// distance 100000 gives 0.01.
			double onePixelDistance = Radius * 2 / distance;
			// Sets the copy's longitude to the marker's longitude plus that diameter, so the
			// projection can turn it into a pixel width.
			GeoPointEndOne.Lon = GeoPointEndOne.Lon + (onePixelDistance - 1);
			System.Windows.Point siteAt = MapProjection.GeoToScreen(GeoPointEndOne);
			double globalWidth = Math.Abs(siteAt.X - Projection.ScreenPoint.X);
			AvaliabilityRadiusMarker.Width = globalWidth;
			AvaliabilityRadiusMarker.Height = globalWidth;
			double shapeSiteLR = globalWidth / 2 - РазмерМаркера / 2;
			// Centres the circle on the dot's centre at (4,4). For a 40 px width the shift is 40/2
			// − 4 = 16, so the circle spans −16 to 24.
			AvaliabilityRadiusMarker.RenderTransform = new TranslateTransform() { X = -shapeSiteLR, Y = -shapeSiteLR };
			Projection.Content.Children.Add(AvaliabilityRadiusMarker);

			Ellipse NewMarker = new Ellipse();
			Projection.Marker = NewMarker;
			NewMarker.Width = РазмерМаркера;
			NewMarker.Height = РазмерМаркера;
			NewMarker.Fill = (Application.Current.Resources["MapMarkerBackgroundBrush"] as SolidColorBrush);
			NewMarker.StrokeThickness = 1.0;

			// Handlers read the projection back from Content.Tag, which ties each event to the
			// projection it came from.
			Projection.Content.Tag = Projection;
			
			Projection.Content.MouseLeftButtonDown += new MouseButtonEventHandler(MouseDownHandler);
			Projection.Content.MouseMove += new MouseEventHandler(MouseMoveHandler);
			Projection.Content.MouseLeftButtonUp += new MouseButtonEventHandler(MouseUpHandler);
			Projection.Content.LostMouseCapture += new MouseEventHandler(MouseCaptureReleaseHandler);
			Projection.Content.MouseEnter += new MouseEventHandler(MouseEnterHandler);
			Projection.Content.MouseLeave += new MouseEventHandler(MouseLeaveHandler);
			
			Projection.Content.Children.Add(NewMarker);
			
			// With text set, the label is drawn right of the dot and the rounded background
			// rectangle spans both.
			Projection.TotalWidth = (int)РазмерМаркера;

			if (!string.IsNullOrEmpty(Text))
			{
				TextBlock Label = new TextBlock();
				Label.Text = Text;
				Label.IsHitTestVisible = false;
				// Measuring with unlimited space gives the label's natural DesiredSize before
				// layout, which the total width needs.
				Label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				Projection.Content.Children.Add(Label);
				Canvas.SetLeft(Label, РазмерМаркера + 2);
				Canvas.SetTop(Label, -2);
				// Adds the dot, the 2 px gap, the label and 4 px of padding. For example, a 50 px
				// label gives 64.
				Projection.TotalWidth = (int)(РазмерМаркера + 6 + Label.DesiredSize.Width);
				Rectangle Rect = new Rectangle();
				Rect.Height = РазмерМаркера + 4;
				Rect.Width = Projection.TotalWidth;
				Rect.RadiusX = 2;
				Rect.RadiusY = 2;
				// Inserted at index 0 so it draws behind the circle, the dot and the label.
				Projection.Content.Children.Insert(0, Rect);
				Canvas.SetLeft(Rect, -2);
				Canvas.SetTop(Rect, -2);
			}

			// Places the content at the unmoved screen point. UpdateLocation uses a 4 px shift
			// only while TotalWidth equals the dot size, that is, when no text is set.
			Projection.UpdateLocation(0,0);
			
			Projection.Element = Projection.Panel;
			return Projection;
		}

		/// <summary>
		/// Holds one on-screen instance of the marker together with its drag state.
		/// </summary>
		class MarkerProjection : ProjectionOnMap
		{
			public MapProjection MapProjection;
			public Marker Owner;

			public Point BeginDragging;
			public bool Dragging;
			public Point ScreenPoint;
			public Canvas Panel;
			public Canvas Content;
			public Ellipse Marker;
			public int TotalWidth;

			/// <summary>
			/// Moves Content to ScreenPoint plus the drag offset, pulled up and left by shift, with
			/// ScreenPoint truncated to whole pixels. For example, (100.7, 50.2) with no drag and
			/// no text gives (96, 46).
			/// </summary>
			public void UpdateLocation(double dx, double dy)
			{
				double shift = 6;
				if (TotalWidth == (int)РазмерМаркера)
					shift = 4;

				Content.RenderTransform =
					new TranslateTransform()
					{
						X = (int)ScreenPoint.X + dx - shift,
						Y = (int)ScreenPoint.Y + dy - shift
					};
			}

			Rectangle HighlightRect;

			CALTADEX.GUI.RectangleBack RemovingBackground;
			FrameworkElement НадписьУдаления;

			public void Highlight()
			{
				double factor = 1.3;
				// With factor 1.3 the dot grows to 10.4 px, and posfactor is (int)(5.2 − 4) = 1,
				// which moves the dot 1 px up and left so it stays roughly centred.
				int posfactor = (int)(РазмерМаркера * factor / 2 - РазмерМаркера / 2);
				this.Marker.Width = РазмерМаркера * factor;
				this.Marker.Height = РазмерМаркера * factor;
				this.Marker.RenderTransform = new TranslateTransform() { X = -posfactor, Y = -posfactor };

				if (Owner.Removable)
				{
					RemovingBackground = new CALTADEX.GUI.RectangleBack();
					RemovingBackground.Фон.Fill = new SolidColorBrush(Color.FromArgb(64, 0, 0, 255));

					// The removal label sits right of and above the dot, at (9, −11) inside
					// Content.
					double LeftRemove = РазмерМаркера + 1;
					double TopRemove = -3 - РазмерМаркера;
					Content.Children.Add(RemovingBackground);
					Canvas.SetLeft(RemovingBackground, LeftRemove);
					Canvas.SetTop(RemovingBackground, TopRemove);

					TextBlock UserInterface = new TextBlock();
					UserInterface.Text = CALTADEX.GUI.Localization.Localize("RemovePolygonPoint");
					UserInterface.IsHitTestVisible = false;
					UserInterface.Foreground = new SolidColorBrush(Colors.White);
					FrameworkElement Root =  UserInterface;
					RemovingBackground.Children.Add(Root);

					RemovingBackground.MouseEnter += new MouseEventHandler(RemovingBackground_MouseEnter);
					RemovingBackground.MouseLeave += new MouseEventHandler(RemovingBackground_MouseLeave);
					RemovingBackground.MouseLeftButtonDown += new MouseButtonEventHandler(RemovingBackground_MouseLeftButtonDown);
				}
			}

			/// <summary>
			/// Removal is left to the owner's OnRemove. Nothing happens if OnRemove is null.
			/// </summary>
			void RemovingBackground_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
			{
				if (Owner.OnRemove != null)
					Owner.OnRemove(Owner);
			}

			void RemovingBackground_MouseLeave(object sender, MouseEventArgs e)
			{
                RemovingBackground.Фон.Fill = new SolidColorBrush(Color.FromArgb(64, 0, 0, 255));
			}

			void RemovingBackground_MouseEnter(object sender, MouseEventArgs e)
			{
				RemovingBackground.Фон.Fill = new SolidColorBrush(Color.FromArgb(128, 255, 0, 0));
			}

			/// <summary>
			/// Undoes Highlight by restoring the dot's size and offset and taking the removal label
			/// off Content. It is called on MouseLeave.
			/// </summary>
			public void Погасить()
			{
				this.Marker.Width = РазмерМаркера;
				this.Marker.Height = РазмерМаркера;
				this.Marker.RenderTransform = new TranslateTransform();

				if (Owner.Removable)
					Content.Children.Remove(НадписьУдаления);

				if (Owner.Removable)
					Content.Children.Remove(RemovingBackground);
			}
		}

		public bool Перетаскиваемый;
		public Action<Marker> ПриНажатии;

		/// <summary>
		/// A press either reports a click or starts a drag, depending on Перетаскиваемый.
		/// </summary>
		public void MouseDownHandler(object Source, MouseButtonEventArgs MouseParameters)
		{

			if (!Перетаскиваемый)
			{
				if (ПриНажатии != null) ПриНажатии(this);
			}
			else
			{
				MarkerProjection Projection = (Source as FrameworkElement).Tag as MarkerProjection;
				// The start point is taken relative to Panel, which does not move, so later
				// offsets are measured against a fixed frame.
				Projection.BeginDragging = new Point(MouseParameters.GetPosition(Projection.Panel).X, MouseParameters.GetPosition(Projection.Panel).Y);
				Projection.Dragging = true;
				// Capture keeps mouse events coming to the dot while the pointer leaves it. They
				// bubble up to Content, where the handlers are attached.
				Projection.Marker.CaptureMouse();
				// Marking the event handled keeps handlers higher in the tree from also acting on
				// this press.
				MouseParameters.Handled = true;
			}
		}

		void MouseEnterHandler(object Source, MouseEventArgs MouseParameters)
		{
			MarkerProjection Projection = (Source as FrameworkElement).Tag as MarkerProjection;
			Projection.Highlight();
		}

		void MouseLeaveHandler(object Source, MouseEventArgs MouseParameters)
		{
			MarkerProjection Projection = (Source as FrameworkElement).Tag as MarkerProjection;
			Projection.Погасить();
		}

		void MouseMoveHandler(object Source, MouseEventArgs MouseParameters)
		{
			MarkerProjection Projection = (Source as FrameworkElement).Tag as MarkerProjection;
			// During a drag, the view moves by the pointer's offset from the drag start and
			// Coordinates follow it. ScreenPoint stays at the start position until the drag ends.
			if (Projection.Dragging)
			{
				Projection.UpdateLocation(MouseParameters.GetPosition(Projection.Panel).X - Projection.BeginDragging.X,
								MouseParameters.GetPosition(Projection.Panel).Y - Projection.BeginDragging.Y);
				
				Point pos = new Point(Projection.ScreenPoint.X, Projection.ScreenPoint.Y);
				pos.X += (MouseParameters.GetPosition(Projection.Panel).X - Projection.BeginDragging.X);
				pos.Y += (MouseParameters.GetPosition(Projection.Panel).Y - Projection.BeginDragging.Y);
				Coordinates = Projection.MapProjection.ScreenToGeo(pos);

				// Fires on every mouse move of a drag, with the current coordinates.
				if (OnChangeLocation != null)
					OnChangeLocation(this, Coordinates);
			}
		}

		/// <summary>
		/// Adds the drag offset to ScreenPoint, recomputes Coordinates from it and asks the map to
		/// redraw the marker.
		/// </summary>
		void ЗавершитьПеретаскивание(MarkerProjection Projection, MouseEventArgs MouseParameters)
		{
			Projection.Dragging = false;
			Projection.ScreenPoint.X += MouseParameters.GetPosition(Projection.Panel).X - Projection.BeginDragging.X;
			Projection.ScreenPoint.Y += MouseParameters.GetPosition(Projection.Panel).Y - Projection.BeginDragging.Y;
			Coordinates = Projection.MapProjection.ScreenToGeo(Projection.ScreenPoint);
			Map.UpdateObject(this);
		}

		public void MouseUpHandler(object Source, MouseButtonEventArgs MouseParameters)
		{
			MarkerProjection Projection = (Source as FrameworkElement).Tag as MarkerProjection;
			if (Projection.Dragging)
			{
				// Releasing capture raises LostMouseCapture, and that handler ends the drag. This
				// handler does not end it itself.
				Projection.Marker.ReleaseMouseCapture();
			}
		}

		/// <summary>
		/// Ends the drag whenever capture is lost, so a drag also completes if capture is lost by
		/// some other means than mouse-up.
		/// </summary>
		public void MouseCaptureReleaseHandler(object Source, MouseEventArgs MouseParameters)
		{
			MarkerProjection Projection = (Source as FrameworkElement).Tag as MarkerProjection;
			if (Projection.Dragging)
			{
				ЗавершитьПеретаскивание(Projection, MouseParameters);
			}
		}
		public Action<Marker, GeoPoint> OnChangeLocation;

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
