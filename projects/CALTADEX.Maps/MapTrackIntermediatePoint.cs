using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Shapes;
using CALTADEX.Data;

namespace CALTADEX.Maps
{
    /// <summary>
    /// Specifies a map track intermediate point object (round-shaped standard point object), that is used to build tracks on map. If IsHitTestVisible is set false, this point will not handle map control's mouse events.
    /// </summary>
    public class MapTrackIntermediatePoint : IMapObject
    {
        /// <summary>
        /// UpdateLocation checks for a width of 12 to choose a 6-pixel centring offset, so changing
        /// this size without changing that check would move the dot off centre.
        /// </summary>
        private const double MarkerSize = 12;
        /// <summary>
        /// Provides a reference to a track intermediate point that this map object is built from.
        /// </summary>
        public TrackIntermediatePoint TrackPoint;
        /// <summary>
        /// Provides a mouse down event arguments that will be automatically called when mouse pointer enters white round point (used to automatically grub white round point when it is created - because I don't know how to become a mouse capture automatically - there is no such functionality for too new controls (the functionality is old, but it is hidden and had to be adopted)).
        /// </summary>
        public MouseButtonEventArgs AutoMouseDown;



        /// <summary>
        /// Creates a new instance of name MapIntermediatePoint.
        /// </summary>
        public MapTrackIntermediatePoint()
        {
        }



        #region Implementation of IMapObject
        /// <summary>
        /// Holds a reference to the map object hosting the point.
        /// </summary>
        private MapControl Map;



        private bool _AlwaysVisible;
        /// <summary>
        /// Defines whether the intermediate point will be always visible on map.
        /// </summary>
        public bool AlwaysVisible
        {
            get
            {
                return _AlwaysVisible;
            }
            set
            {
                _AlwaysVisible = value;
                if (Map != null) Map.UpdateObject(this);
            }
        }



        /// <summary>
        /// Provides an indication whether the intermediate point is visible on map.
        /// </summary>
        public bool Visible { get { return true; } }



        /// <summary>
        /// Provides a z-index of the intermediate point.
        /// </summary>
        public int ZIndex { get { return _ZIndex; } set { _ZIndex = value; } }
        private int _ZIndex;
        #endregion



        #region Map unit glue
        /// <summary>
        /// Takes a new one reference to the map hosting the point.
        /// </summary>
        public void SetMap(MapControl Map)
        {
            this.Map = Map;
        }



        /// <summary>
        /// Progenerates a projection of an object on map (the object prognosis inside map surface in terms of screen projection).
        /// </summary>
        public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
        {
            MarkerProjection NewProjection = new MarkerProjection();
            NewProjection.Owner = this;
            NewProjection.MapProjection = MapProjection;
            // The screen position is fixed when the projection is built. A drag only shifts it
            // through a render transform until the map rebuilds the object.
            NewProjection.ScreenPoint = MapProjection.GeoToScreen(Coordinates);
            NewProjection.SelectionPosition = NewProjection.ScreenPoint;

            NewProjection.Panel = new Canvas();

            NewProjection.Content = new Canvas();
            NewProjection.Panel.Children.Add(NewProjection.Content);
            NewProjection.Panel.IsHitTestVisible = IsHitTestVisible;
            NewProjection.Content.IsHitTestVisible = IsHitTestVisible;

            Ellipse Marker = new Ellipse();
            NewProjection.Marker = Marker;
            Marker.Width = MarkerSize;
            Marker.Height = MarkerSize;
            Marker.Fill = new SolidColorBrush(Colors.White);
            Marker.Stroke = new SolidColorBrush(Colors.Blue);
            Marker.StrokeThickness = 1;
            Marker.IsHitTestVisible = IsHitTestVisible;

            // The Tag lets the shared mouse handlers find which projection sent the event.
            NewProjection.Content.Tag = NewProjection;
            NewProjection.Content.MouseLeftButtonDown += new MouseButtonEventHandler(MouseDownHandler);
            NewProjection.Content.MouseMove += new MouseEventHandler(MouseMoveHandler);
            NewProjection.Content.MouseLeftButtonUp += new MouseButtonEventHandler(MouseUpHandler);
            NewProjection.Content.LostMouseCapture += new MouseEventHandler(MouseCaptureReleaseHandler);
            NewProjection.Content.MouseEnter += new MouseEventHandler(MouseEnterHandler);
            NewProjection.Content.MouseLeave += new MouseEventHandler(MouseLeaveHandler);


            NewProjection.Content.Children.Add(Marker);
            // This is the value UpdateLocation compares against 12 to choose the centring offset.
            NewProjection.TotalWidth = (int)MarkerSize;


            // A zero offset places the dot's centre on ScreenPoint. For example, with ScreenPoint
            // (100,50) and an offset of 6, the top-left corner sits at (94,44).
            NewProjection.UpdateLocation(0, 0);
            NewProjection.Element = NewProjection.Panel;
            return NewProjection;
        }



        /// <summary>
        /// Internal class: GeoPoint->WhiteRoundPoint
        /// </summary>
        class MarkerProjection : ProjectionOnMap
        {
            public MapProjection MapProjection;
            public MapTrackIntermediatePoint Owner;
            public Point BeginDragging;
            public bool Dragging;
            public Point ScreenPoint;
            public Canvas Panel;
            public Canvas Content;
            public Ellipse Marker;



            public int TotalWidth;



            /// <summary>
            /// dx and dy are the drag offsets from the press position. ScreenPoint is cut to whole
            /// pixels before they are added.
            /// </summary>
            public void UpdateLocation(double dx, double dy)
            {
                double offset = 9;
                if (TotalWidth == 12) offset = 6;
                Content.RenderTransform = new TranslateTransform()
                {
                    X = (int)ScreenPoint.X + dx - offset,
                    Y = (int)ScreenPoint.Y + dy - offset,
                };
            }



            public void Highlight()
            {
                Marker.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                {
                    Color = Colors.Blue,
                    BlurRadius = 10,
                    ShadowDepth = 0
                };
            }



            public void UnHightlight()
            {
                Marker.Effect = null;
            }
        }



        private void MouseEnterHandler(object Source, MouseEventArgs MouseParameters)
        {
            MarkerProjection projection = ((MarkerProjection)((FrameworkElement)Source).Tag);
            projection.Highlight();

            // A stored press is replayed once, the first time the pointer enters, so a newly
            // created point starts out being dragged. It is then cleared so the replay never fires
            // again.
            if (AutoMouseDown != null)
            {
                MouseDownHandler(projection.Content, AutoMouseDown);
                AutoMouseDown = null;
            }
        }



        private void MouseLeaveHandler(object Source, MouseEventArgs MouseParameters)
        {
            MarkerProjection projection = ((MarkerProjection)((FrameworkElement)Source).Tag);
            projection.UnHightlight();
        }



        private void MouseMoveHandler(object Source, MouseEventArgs MouseParameters)
        {
            MarkerProjection projection = ((MarkerProjection)((FrameworkElement)Source).Tag);
            if (projection.Dragging)
            {
                projection.UpdateLocation(
                    MouseParameters.GetPosition(projection.Panel).X - projection.BeginDragging.X,
                    MouseParameters.GetPosition(projection.Panel).Y - projection.BeginDragging.Y);

                // The new position is computed from the original ScreenPoint plus the total drag
                // offset, so ScreenPoint itself stays unchanged until the drag stops.
                var P = new Point(projection.ScreenPoint.X,
                    projection.ScreenPoint.Y);

                P.X += MouseParameters.GetPosition(projection.Panel).X - projection.BeginDragging.X;
                P.Y += MouseParameters.GetPosition(projection.Panel).Y - projection.BeginDragging.Y;
                Coordinates = projection.MapProjection.ScreenToGeo(P);
                if (OnChangeLocation != null) OnChangeLocation(this, Coordinates, P);
            }
        }



        /// <summary>
        /// Dragging is cleared first, so mouse moves that arrive during the final update are
        /// ignored.
        /// </summary>
        private void StopDragging(MarkerProjection Projection, MouseEventArgs MouseParameters)
        {
            Projection.Dragging = false;
            Projection.ScreenPoint.X += MouseParameters.GetPosition(Projection.Panel).X - Projection.BeginDragging.X;
            Projection.ScreenPoint.Y += MouseParameters.GetPosition(Projection.Panel).Y - Projection.BeginDragging.Y;
            Coordinates = Projection.MapProjection.ScreenToGeo(Projection.ScreenPoint);
            // The map rebuilds the projection from the new coordinates, which discards the
            // temporary drag transform.
            Map.UpdateObject(this);

            if (OnStopDragging != null) OnStopDragging(this);
        }



        #region Mouse handlers
        /// <summary>
        /// Defines whether an intermediate point can be dragged.
        /// </summary>
        public bool Draggable = true;



        /// <summary>
        /// Provides a reaction of an intermediate point on mouse down event.
        /// </summary>
        public Action<MapTrackIntermediatePoint> OnMouseDown;



        /// <summary>
        /// Provides a reaction of an intermediate point on location change (by building a new track, by dragging track itself, etc.).
        /// </summary>
        public Action<MapTrackIntermediatePoint, GeoPoint, Point> OnChangeLocation;



        /// <summary>
        /// Provides a reaction of an intermediate point on stop dragging by a user.
        /// </summary>
        public Action<MapTrackIntermediatePoint> OnStopDragging;



        public void MouseDownHandler(object Source, MouseButtonEventArgs MouseParameters)
        {
            // A non-draggable point only reports the press and leaves the event unhandled, so the
            // map still receives it.
            if (!Draggable)
            {
                if (OnMouseDown != null) OnMouseDown(this);
            }
            else
            {
                MarkerProjection projection = ((MarkerProjection)((FrameworkElement)Source).Tag);
                projection.BeginDragging = new Point(
                    MouseParameters.GetPosition(projection.Panel).X,
                    MouseParameters.GetPosition(projection.Panel).Y);
                projection.Dragging = true;
                // Capture keeps move and release events coming while the pointer is outside the
                // small dot. Marking the event handled stops the map from also starting a pan.
                projection.Marker.CaptureMouse();
                MouseParameters.Handled = true;
            }
        }



        /// <summary>
        /// Provides a coordinated of a map track intermediate point.
        /// </summary>
        public GeoPoint Coordinates = new GeoPoint();



        /// <summary>
        /// Defines whether a map track intermediate point is hit test visible. This property can be used to disable manual mouse adjusting handling, and create a control point.
        /// </summary>
        public bool IsHitTestVisible = true;



        /// <summary>
        /// Catches an event of stopping dragging.
        /// </summary>
        public void MouseUpHandler(object Source, MouseButtonEventArgs MouseParameters)
        {
            MarkerProjection projection = ((MarkerProjection)((FrameworkElement)Source).Tag);
            if (projection.Dragging)
            {
                // Releasing capture raises LostMouseCapture, and that handler finishes the drag. A
                // capture lost for any other reason ends the drag the same way.
                projection.Marker.ReleaseMouseCapture();
            }
        }



        /// <summary>
        /// Catches an event of losing the mouse capture.
        /// </summary>
        public void MouseCaptureReleaseHandler(object Source, MouseEventArgs MouseParameters)
        {
            MarkerProjection projection = ((MarkerProjection)((FrameworkElement)Source).Tag);
            if (projection.Dragging)
            {
                StopDragging(projection, MouseParameters);
            }
        }
        #endregion



        /// <summary>
        /// Provides a callback that will be called when the object has been removed from map.
        /// </summary>
        public void OnRemovingFromMap()
        {
        }



        /// <summary>
        /// Adjusts the optimal zoom frame to fit an intermediate point.
        /// </summary>
        public void AdjustOptimalZoomFrame(GeoFrame OptimalZoomFrame)
        {
            OptimalZoomFrame.AdjustByCoordinates(Coordinates);
        }
        #endregion



        /// <summary>
        /// Opens an editor form.
        /// </summary>
        public void OpenEditForm()
        {
        }
    }
}
