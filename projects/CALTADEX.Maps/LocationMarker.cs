/*
 * Shows a single geographic point on the map. MakeProjectionOnMap converts Coordinates to a screen
 * point through the given MapProjection and places the MapLocation image resource there.
 * AdjustOptimalZoomFrame widens the zoom frame to include the point. An AlwaysVisible change
 * reaches the map through UpdateObject only after SetMap has been called.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CALTADEX.Data;

namespace CALTADEX.Maps
{
    public class LocationMarker : IMapObject
    {
        #region IMapObject Members

        /// <summary>
        /// Read each time a projection is made, so a change shows only in the next projection.
        /// </summary>
        public CALTADEX.Data.GeoPoint Coordinates = new CALTADEX.Data.GeoPoint();
        
        public string Text;

        public LocationMarker()
        {
        }

        private bool _AlwaysVisible;
        public bool AlwaysVisible
        {
            get { return _AlwaysVisible; }
            set
            {
                _AlwaysVisible = value;
                if (Map != null)
                {
                    Map.UpdateObject(this);
                }
            }
        }

        /// <summary>
        /// Stays true whatever AlwaysVisible holds.
        /// </summary>
        public bool Visible { get { return true; } }

        private int _ZIndex;
        public int ZIndex { get { return _ZIndex; } set { _ZIndex = value; } }

        private MapControl Map;
        public void SetMap(MapControl Map)
        {
            this.Map = Map;
        }

        private class MarkerProjection : ProjectionOnMap
        {
            public MarkerProjection()
            {
            }
        }

        public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
        {
            MarkerProjection Projection = new MarkerProjection();
            Image Marker = new Image();
            Marker.Source = Application.Current.Resources["MapLocation"] as ImageSource;

            // The int casts below truncate, so a point at (10.7, 50.9) puts the image at (10, 20).
            Point ScreenPoint = MapProjection.GeoToScreen(Coordinates);

            // The image is shifted 30 pixels up, and its left edge is placed at the point.
            Marker.RenderTransform = new TranslateTransform { X = (int)ScreenPoint.X, Y = (int)ScreenPoint.Y - 30 };
            Projection.Element = Marker;
            // Selection keeps the untruncated point, not the image's shifted offset.
            Projection.SelectionPosition = ScreenPoint;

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
    }
}
