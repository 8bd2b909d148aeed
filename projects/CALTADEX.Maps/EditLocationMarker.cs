/*
 * Shows one point on a map as a 32-pixel ring and keeps its geographic Coordinates in step with
 * where the user drops it. The map gets a projection through MakeProjectionOnMap, which builds the
 * visual, converts Coordinates to a screen point and attaches the mouse handlers; each handler
 * finds its projection again through the Content canvas's Tag. A mouse press starts a drag only
 * when Editable is set. Each move recomputes Coordinates and raises OnChangeLocation, and losing
 * capture commits the new screen point and asks the map to update the object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CALTADEX.Data;


namespace CALTADEX.Maps
{
    // Значок местоположения, который можно перемещать по карте
    public class EditLocationMarker : IMapObject
    {
        /// <summary>
        /// Marker width and height in pixels; UpdateLocation subtracts half of it so the circle is
        /// centred on the point.
        /// </summary>
        const double Size = 32;

        /// <summary>
        /// Holds the drag state for one projection. Each call to MakeProjectionOnMap creates a new
        /// instance, so separate projections track their drags apart while sharing the owner's
        /// Coordinates.
        /// </summary>
        private class MarkerProjection : ProjectionOnMap
        {
            public MapProjection MapProjection;
            public EditLocationMarker Owner;
            /// <summary>
            /// Mouse position relative to Panel when the drag began; each move is measured as an
            /// offset from it.
            /// </summary>
            public Point BeginDragging;
            public bool Dragging;
            /// <summary>
            /// Screen position of Coordinates under this projection. It stays fixed during a drag
            /// and takes the final offset only in StopDragging.
            /// </summary>
            public Point ScreenPoint;
            public Canvas Panel;
            public Canvas Content;
            public Ellipse Marker;

            public void UpdateLocation(double dx, double dy)
            {
                const double halfSize = Size / 2;
                // Places Content at the truncated screen point plus the drag offset, minus half
                // the marker size. Example: ScreenPoint (100.7, 200) with dx 20 and dy 10 gives a
                // translation of (100+20-16, 200+10-16) = (104, 194).
                Content.RenderTransform = new TranslateTransform { X = (int)ScreenPoint.X + dx - halfSize, Y = (int)ScreenPoint.Y + dy - halfSize };
            }

            public void Highlight()
            {
            }

            public void Downlight()
            {
            }
        }

        /// <summary>
        /// Read when a projection is built, to set the cursor, and again on every mouse press.
        /// </summary>
        public bool Editable = false; // Если признак не установлен, то маркер не перемещается

        #region IMapObject Members

        public CALTADEX.Data.GeoPoint Coordinates;

        public double Radius;

        public object Tag;

        public EditLocationMarker()
        {
            Coordinates = new CALTADEX.Data.GeoPoint();
        }

        private bool _AlwaysVisible;

        public bool AlwaysVisible
        {
            get { return _AlwaysVisible; }
            set
            {
                // Stores the flag and, once SetMap has been called, asks the map to refresh the
                // object; before that only the field changes.
                _AlwaysVisible = value;
                if (Map != null)
                {
                    Map.UpdateObject(this);
                }
            }
        }

        public bool Visible { get { return true; } }

        private int _ZIndex;
        public int ZIndex { get { return _ZIndex; } set { _ZIndex = value; } }

        private MapControl Map;
        public void SetMap(MapControl Map)
        {
            this.Map = Map;
        }

        public Action<EditLocationMarker> OnClick;
        public Action<EditLocationMarker, GeoPoint> OnChangeLocation;            

        public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
        {
            MarkerProjection Projection = new MarkerProjection();
            Projection.Owner = this;
            Projection.MapProjection = MapProjection;
            // Converted once here; during a drag the stored screen point stays fixed and only the
            // offset changes.
            Projection.ScreenPoint = MapProjection.GeoToScreen(Coordinates);
            Projection.SelectionPosition = Projection.ScreenPoint;

            // Only Content is translated and Panel stays where it is, so mouse positions read
            // against Panel stay a steady reference while the marker moves.
            Projection.Panel = new Canvas();
            Projection.Content = new Canvas();
            Projection.Panel.Children.Add(Projection.Content);

            // The brush has an opaque core out to a quarter of the gradient radius, then a faint
            // fill with alpha 32. The stop at 2.0 carries that faint fill past the ellipse edge,
            // so the rest of the disc stays translucent.
            Color color = Color.FromArgb(255, 50, 60, 255);
            Color alpha = Color.FromArgb(32, 50, 60, 255);
            var stops = new GradientStopCollection();
            stops.Add(new GradientStop { Color = color, Offset = 0.0 });
            stops.Add(new GradientStop { Color = color, Offset = 0.25 });
            stops.Add(new GradientStop { Color = alpha, Offset = 0.25 });
            stops.Add(new GradientStop { Color = alpha, Offset = 2.00 });
            RadialGradientBrush gradient = new RadialGradientBrush(stops);


            Ellipse Marker = new Ellipse();
            Projection.Marker = Marker;
            Marker.Width = Size;
            Marker.Height = Size;
            Marker.Fill = gradient;
            Marker.Stroke = new SolidColorBrush(color);
            Marker.StrokeThickness = 1;
            // The hand cursor reflects Editable at the moment the projection is built; changing
            // Editable later changes dragging but not this cursor.
            if (this.Editable)
            {
                Marker.Cursor = Cursors.Hand;
            }

            // Every handler below uses Tag to get from the event source back to this projection.
            // All of them are attached to Content, so Source is Content.
            Projection.Content.Tag = Projection;
            Projection.Content.MouseLeftButtonDown += this.MouseDownHandler;
            Projection.Content.MouseMove += this.MouseMoveHandler;
            Projection.Content.MouseLeftButtonUp += this.MouseUpHandler;
            Projection.Content.LostMouseCapture += this.MouseCaptureReleaseHandler;
            Projection.Content.MouseEnter += this.MouseEnterHandler;
            Projection.Content.MouseLeave += this.MouseLeaveHandler;

            Projection.Content.Children.Add(Marker);

            // Positions Content with a zero offset before the projection is returned.
            Projection.UpdateLocation(0, 0);
            Projection.Element = Projection.Panel;
            
            return Projection;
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

        #endregion

        #region Handlers

        /// <summary>Установка признака перетаскивания и захват мыши</summary>
        public void MouseDownHandler(Object Source, MouseButtonEventArgs MouseParameters)
        {
            // A marker that is not editable only reports the click and leaves the event unhandled.
            // An editable marker starts a drag instead and does not raise OnClick.
            if (!Editable)
            {
                if (OnClick != null)
                {
                    OnClick(this);
                }
            }
            else
            {
                MarkerProjection Projection = (MarkerProjection)((FrameworkElement)Source).Tag;
                // The press point is stored against Panel. Capture goes to the ellipse so moves
                // keep arriving when the pointer outruns the marker, and Handled marks the press
                // as consumed for the parent elements.
                Projection.BeginDragging = new Point(MouseParameters.GetPosition(Projection.Panel).X, MouseParameters.GetPosition(Projection.Panel).Y);
                Projection.Dragging = true;
                Projection.Marker.CaptureMouse();
                MouseParameters.Handled = true;
            }
        }

        private void MouseEnterHandler(Object Source, MouseEventArgs MouseParameters)
        {
            MarkerProjection Projection = (MarkerProjection)((FrameworkElement)Source).Tag;
            Projection.Highlight();
        }

        private void MouseLeaveHandler(Object Source, MouseEventArgs MouseParameters)
        {
            MarkerProjection Projection = (MarkerProjection)((FrameworkElement)Source).Tag;
            Projection.Downlight();
        }

        /// <summary>При перемещении - перемещает маркер на карте</summary>
        private void MouseMoveHandler(Object Source, MouseEventArgs MouseParameters)
        {
            MarkerProjection Projection = (MarkerProjection)((FrameworkElement)Source).Tag;
            if (Projection.Dragging)
            {
                // Coordinates follow the pointer on every move. The offset is added to a copy of
                // ScreenPoint, leaving the stored point unchanged until the drag ends, and
                // OnChangeLocation is raised with each new value.
                Projection.UpdateLocation(
                    MouseParameters.GetPosition(Projection.Panel).X - Projection.BeginDragging.X,
                    MouseParameters.GetPosition(Projection.Panel).Y - Projection.BeginDragging.Y);

                Point ScreenPoint = new Point(Projection.ScreenPoint.X, Projection.ScreenPoint.Y);
                ScreenPoint.X += MouseParameters.GetPosition(Projection.Panel).X - Projection.BeginDragging.X;
                ScreenPoint.Y += MouseParameters.GetPosition(Projection.Panel).Y - Projection.BeginDragging.Y;
                this.Coordinates = Projection.MapProjection.ScreenToGeo(ScreenPoint);

                if (OnChangeLocation != null)
                {
                    OnChangeLocation(this, this.Coordinates);
                }
            }
        }

        /// <summary>Выход из режима перемещения, уточнение географических координат маркера</summary>
        private void StopDragging(MarkerProjection Projection, MouseEventArgs MouseParameters)
        {
            // Adds the last offset to ScreenPoint so the next drag starts from the dropped
            // position. It then recomputes Coordinates and asks the map to update this object.
            Projection.Dragging = false;
            Projection.ScreenPoint.X += MouseParameters.GetPosition(Projection.Panel).X - Projection.BeginDragging.X;
            Projection.ScreenPoint.Y += MouseParameters.GetPosition(Projection.Panel).Y - Projection.BeginDragging.Y;
            this.Coordinates = Projection.MapProjection.ScreenToGeo(Projection.ScreenPoint);
            Map.UpdateObject(this);
        }

        /// <summary>Сброс режима перетаскивания при потере мыши</summary>
        public void MouseUpHandler(Object Source, MouseButtonEventArgs MouseParameters)
        {
            MarkerProjection Projection = (MarkerProjection)((FrameworkElement)Source).Tag;
            if (Projection.Dragging)
            {
                // Releasing capture does not end the drag here. The lost-capture event that
                // follows bubbles from the ellipse to Content, where MouseCaptureReleaseHandler
                // calls StopDragging.
                Projection.Marker.ReleaseMouseCapture();
            }
        }

        public void MouseCaptureReleaseHandler(Object Source, MouseEventArgs MouseParameters)
        {
            MarkerProjection Projection = (MarkerProjection)((FrameworkElement)Source).Tag;
            // Capture can also be lost for other reasons. A drag cut short that way is still
            // committed at the last pointer position.
            if (Projection.Dragging)
            {
                StopDragging(Projection, MouseParameters);
            }
        }

        #endregion
    }

}
