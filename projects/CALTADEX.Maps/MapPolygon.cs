using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using CALTADEX.Data;
using CALTADEX.GUI;
using System.IO;

namespace CALTADEX.Maps
{
    /// <summary>
    /// Specifies a polygon object on map.
    /// </summary>
    public class MapPolygon : IMapObject
    {
        /// <summary>
        /// Provides an ARGB color to be used when drawing the polygon's interior.
        /// </summary>
        public Color FillColor;
        /// <summary>
        /// Provides a list of coordinates specifying polygon points.
        /// </summary>
        public List<GeoPoint> Points;
        /// <summary>
        /// Kept parallel to Points: the marker at index i edits Points[i], so every insert or
        /// removal must touch both lists at the same index.
        /// </summary>
        private List<Marker> PointsMarkers;
        /// <summary>
        /// Provides a callback that will be called when the polygon is changed.
        /// </summary>
        public Action OnChanged;
        private bool _AlwaysVisible;
        private int _ZIndex;
        /// <summary>
        /// Provides a reference to a Map that this polygon belongs to.
        /// </summary>
        protected MapControl Map;


        /// <summary>
        /// Creates a new instance of MapPolygon. 
        /// </summary>
        public MapPolygon()
        {
            Points = new List<GeoPoint>();
            PointsMarkers = new List<Marker>();
            FillColor = Color.FromArgb(64, 50, 200, 20);
        }



        /// <summary>
        /// Forcibly refreshes a polygon object (in case it was changed internally).
        /// </summary>
        public void Refresh()
        {
            // Markers are always deleted and rebuilt, so a refresh on a non-editable polygon
            // leaves no handles on the map.
            foreach (Marker LMarker in PointsMarkers)
            {
                Map.DeleteObject(LMarker);
            }
            PointsMarkers.Clear();

            if (IsEditable)
            {
                foreach (var P in Points)
                {
                    PointsMarkers.Add(CreatePointMarker(P));
                }
            }
        }



        /// <summary>
        /// Each marker sits one above the polygon's z-index so it stays on top of the fill and can
        /// be grabbed.
        /// </summary>
        private Marker CreatePointMarker(GeoPoint Pt)
        {
            var PtMarker = new Marker();
            PtMarker.Coordinates.CopyFrom(Pt);
            PtMarker.ZIndex = ZIndex + 1;
            PtMarker.Removable = true;
            PtMarker.OnChangeLocation += (Marker M, GeoPoint NewPt) =>
                {
                    // The index is looked up at drag time rather than captured, because inserts
                    // and removals shift positions after the marker is created.
                    var PtIndex = PointsMarkers.IndexOf(PtMarker);
                    Points[PtIndex].CopyFrom(NewPt);
                    Map.UpdateObject(this);
                    if (OnChanged != null) OnChanged();
                };
            PtMarker.OnRemove += (Marker RemMarker) =>
                {
                    RemovePoint(PointsMarkers.IndexOf(RemMarker));
                };
            Map.AddObject(PtMarker);
            return PtMarker;
        }



        /// <summary>
        /// The marker is deleted from the map before both lists drop the entry, while the index
        /// still points at it.
        /// </summary>
        private void RemovePoint(int PtIndex)
        {
            Map.DeleteObject(PointsMarkers[PtIndex]);
            Points.RemoveAt(PtIndex);
            PointsMarkers.RemoveAt(PtIndex);
            Map.UpdateObject(this);
            if (OnChanged != null) OnChanged();
        }



        /// <summary>
        /// Returns true when the line from Pt to vertex Index crosses no polygon edge, skipping the
        /// two edges that end at that vertex. Those edges share the vertex, so they would always
        /// count as touching.
        /// </summary>
        private bool IsPointMatch(Point Pt, int Index)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                // The last vertex wraps to 0, so the closing edge from the last point back to the
                // first is also tested. With 4 points the edges are 0-1, 1-2, 2-3, 3-0.
                int ii = i + 1;
                if (ii == Points.Count) ii = 0;

                if (Index == i) continue;
                if (Index == ii) continue;

                if (GeometryUtils.IsSegmentsIntersectButNotTouch(Pt, Points[Index].Location, Points[i].Location, Points[ii].Location))
                    return false;
            }

            return true;
        }



        private double GetDistance(Point A, Point B)
        {
            return Math.Sqrt((A.X - B.X) * (A.X - B.X) + (A.Y - B.Y) * (A.Y - B.Y));
        }



        /// <summary>
        /// Helper class
        /// </summary>
        public class Seg
        {
            /// <summary>
            /// Segment first point index
            /// </summary>
            public int Segment = 0;
            /// <summary>
            /// Angle of segment
            /// </summary>
            public double Angle = 0;
            /// <summary>
            /// Distance from new point to segment
            /// </summary>
            public double Dist = 0;
        }



        /// <summary>
        /// The marker is created first because its coordinates copy GeoPt and are used as the
        /// candidate location.
        /// </summary>
        private void AddPoint(GeoPoint GeoPt)
        {
            Marker PtMarker = CreatePointMarker(GeoPt);

            // With fewer than three points there is no closed edge to split, so the point is
            // appended.
            if (Points.Count > 2)
            {
                // Find optimal segment for new point...
                var EditPoint = PtMarker.Coordinates;
                int OptimalSegment = 0;

                var Segments = new List<Seg>();

                for (int i = 0; i < Points.Count; i++)
                {
                    int ii = i + 1;
                    if (ii == Points.Count) ii = 0;

                    // An edge is a candidate only if the new point can reach both of its ends
                    // without crossing another edge. Inserting there keeps the outline from
                    // self-intersecting.
                    if (IsPointMatch(EditPoint.Location, i))
                        if (IsPointMatch(EditPoint.Location, ii))
                        {
                            var angle = GeometryUtils.GetAngleBetweenSegments(EditPoint.Location, Points[i].Location, Points[ii].Location);
                            var dist = GeometryUtils.DistanceBetweenPointAndSegment(Points[i].Location, Points[ii].Location, EditPoint.Location);
                            Segments.Add(new Seg() { Segment = i, Angle = angle, Dist = dist });
                        }
                }

                // Nearest edges come first; ties go to the wider angle and then to the lower
                // index, so the order is deterministic.
                Segments.Sort((Seg a, Seg b) =>
                    {
                        if (a.Dist < b.Dist) return -1;
                        if (a.Dist > b.Dist) return 1;
                        if (a.Angle < b.Angle) return 1;
                        if (a.Angle > b.Angle) return -1;
                        if (a.Segment < b.Segment) return -1;
                        if (a.Segment > b.Segment) return 1;
                        return 0;
                    });

                while (Segments.Count > 3) Segments.RemoveAt(3);

                // Of the three nearest edges, the one with the widest angle at the new point wins.
                Segments.Sort((Seg a, Seg b) =>
                    {
                        if (a.Angle < b.Angle) return 1;
                        if (a.Angle > b.Angle) return -1;
                        if (a.Segment < b.Segment) return -1;
                        if (a.Segment > b.Segment) return 1;
                        return 0;
                    });

                // If no edge qualifies, the point goes between the last and first vertices.
                if (Segments.Count == 0)
                {
                    OptimalSegment = Points.Count - 1;
                }
                else
                {
                    OptimalSegment = Segments[0].Segment;
                }
                // The new point goes after the edge's first vertex. For the closing edge, which
                // ends at index 0, it is placed at index 0 instead of the end, and the ring order
                // stays the same.
                OptimalSegment++;
                if (OptimalSegment == Points.Count) OptimalSegment = 0;

                Points.Insert(OptimalSegment, GeoPt);
                PointsMarkers.Insert(OptimalSegment, PtMarker);
            }
            else
            {
                Points.Add(GeoPt);
                PointsMarkers.Add(PtMarker);
            }
            Map.UpdateObject(this);
            if (OnChanged != null) OnChanged();
        }



        #region Implementation of IMapObject
        /// <summary>
        /// Defines whether the polygon will be always visible.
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
        /// Defines whether the polygon will be visible on map.
        /// </summary>
        public bool Visible { get { return true; } }



        /// <summary>
        /// Changes a polygon z-index. Polygons have simleft z-order logic.
        /// </summary>
        public int ZIndex
        {
            get
            {
                return _ZIndex;
            }
            set
            {
                _ZIndex = value;
            }
        }



        /// <summary>
        /// Defines whether a polygon is actively edited by user.
        /// </summary>
        public bool IsEditable = false;
        #endregion



        #region Map unit glue
        /// <summary>
        /// Takes a new one reference to the map hosting the polygon object.
        /// Internally used for notifications.
        /// </summary>
        public void SetMap(MapControl NewMap)
        {
            Map = NewMap;
            // The double-click handler holds a reference to this polygon and is never detached.
            // The null check makes it do nothing once the polygon has left a map.
            Map.OnLocationDblClick += (MapControl M, GeoPoint Pt) =>
            {
                if (Map == null) return;
                if (IsEditable)
                    AddPoint(Pt);
                // Refresh runs even when the polygon is not editable, so leaving edit mode clears
                // the markers on the next double-click.
                Refresh();
            };
        }



        /// <summary>
        /// Progenerates a projection of an object on map (the object prognosis inside map surface in terms of screen projection).
        /// </summary>
        public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
        {
            var NewProjection = new PolygonProjection(this);
            NewProjection.MapProjection = MapProjection;
            NewProjection.Create();
            return NewProjection;
        }



        /// <summary>
        /// Internal class: Polygon -> Polygon on screen map
        /// </summary>
        class PolygonProjection : ProjectionOnMap
        {
            public MapProjection MapProjection;
            public MapPolygon Polygon;
            public Canvas Panel;



            public PolygonProjection(MapPolygon Polygon)
            {
                this.Polygon = Polygon;
                Panel = new Canvas();
                Element = Panel;
            }



            public void Create()
            {
                // With fewer than three points the projection is an empty canvas and nothing is
                // drawn.
                if (Polygon.Points.Count < 3) return;
                // This converts the polygon's own points to screen coordinates in place. The X/Y
                // read below are screen positions, not geographic ones.
                MapProjection.GeoToScreen(Polygon.Points);

                System.Windows.Shapes.Polygon PolygonObject = new System.Windows.Shapes.Polygon();
                foreach (var P in Polygon.Points)
                {
                    PolygonObject.Points.Add(new Point(P.X, P.Y));
                }
                PolygonObject.Fill = new SolidColorBrush(Polygon.FillColor);
                // The outline uses the fill colour with full opacity, so it shows even though the
                // default fill alpha is only 64.
                PolygonObject.Stroke = new SolidColorBrush(Color.FromArgb(255, Polygon.FillColor.R, Polygon.FillColor.G, Polygon.FillColor.B));
                PolygonObject.StrokeThickness = 1.0;
                Panel.Children.Add(PolygonObject);
            }
        }



        /// <summary>
        /// Adjusts the optimal zoom frame to fit all polygon points.
        /// </summary>
        public void AdjustOptimalZoomFrame(GeoFrame OptimalZoomFrame)
        {
            foreach (var P in Points)
            {
                OptimalZoomFrame.AdjustByCoordinates(P);
            }
        }



        /// <summary>
        /// Remove object from map and does internal cleanup.
        /// </summary>
        public void OnRemovingFromMap()
        {
            foreach (Marker LMarker in PointsMarkers)
            {
                Map.DeleteObject(LMarker);
            }

            // The map is cleared after the markers are removed, because marker cleanup still needs
            // it.
            this.Map = null;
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
