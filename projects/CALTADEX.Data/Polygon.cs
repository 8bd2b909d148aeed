/*
 * A geographic polygon stored as a list of vertices. A bounding box gives a quick reject before
 * the ray-crossing point-in-polygon test. CalcBoundingBox must run after Points change, because
 * ContainsPoint rejects anything outside the four bounds, which all start at 0. CopyFrom copies
 * the vertices but not the box.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
namespace CALTADEX.Data
{
    [DataContract]
    public class Polygon
    {
        [DataMember]
        public List<GeoPoint> Points = new List<GeoPoint>();

        /// <summary>
        /// Минимальная широта
        /// </summary>
        public double MinLat = 0;

        /// <summary>
        /// Максимальная широта
        /// </summary>
        public double MaxLat = 0;

        /// <summary>
        /// Минимальная долгота
        /// </summary>
        public double MinLon = 0;

        /// <summary>
        /// Максимальная долгота
        /// </summary>
        public double MaxLon = 0;

        /// <summary>
        /// Содержит ли полигон указанную точку
        /// </summary>
        public bool ContainsPoint(GeoPoint Pt)
        {
            double x = Pt.Lat;
            double y = Pt.Lon;
            // If the box was never computed, all bounds are 0 and every point except (0,0) is
            // rejected here.
            if (x <MinLat || x > MaxLat || y < MinLon || y > MaxLon) 
                return false;

            // n is the last index. Fewer than three vertices cannot enclose an area, so the method
            // returns false.
            int n = Points.Count - 1;
            if (n < 2)
                return false;
            bool res = false;
            int np = 0;
            // The Lon of the last crossing counted; a crossing at the same Lon is not counted twice.
            double lnx = -10000;

            try
            {
                GeoPoint pt1, pt2;
                // Visits every edge from Points[i] to Points[j], starting with the closing edge
                // from the last vertex back to the first. It counts how often a ray from the point
                // along Lat = x, toward larger Lon, crosses the outline.
                for (int i = n, j = 0; j <= n; i = j++)
                {
                    pt1 = Points[i];
                    pt2 = Points[j];
                    // Each vertex is the end of exactly one edge, so it is looked at only as pt2.
                    if (pt2.Lat == x)
                    {
                        // A vertex lying on the ray's line at or beyond the point counts as a
                        // crossing.
                        if (pt2.Lon >= y)
                        {
                            if (pt2.Lon != lnx)
                                np++;
                            lnx = pt2.Lon;
                        }
                    }
                    // Only edges that strictly cross Lat x are interpolated. Edges that end on
                    // that line are handled by the vertex test above.
                    if (pt1.Lat < x)
                    {
                        if (pt2.Lat > x)
                        {
                            // k is the fraction of the edge at which it reaches Lat x, and lx is
                            // the Lon there. For example, the edge (0,0)-(2,4) with x = 1 gives k
                            // = 0.5 and lx = 2.
                            double k = (x - pt1.Lat) / (pt2.Lat - pt1.Lat);
                            double lx = pt1.Lon + (pt2.Lon - pt1.Lon) * k;
                            if (lx >= y)
                            {
                                if (lx != lnx)
                                    np++;
                                lnx = lx;
                            }
                        }
                    }
                    else
                    {
                        if (pt1.Lat > x)
                        {
                            if (pt2.Lat < x)
                            {
                                // The same interpolation for edges running from higher to lower
                                // Lat, measured from pt1.
                                double k = (pt1.Lat - x) / (pt1.Lat - pt2.Lat);
                                double lx = pt1.Lon + (pt2.Lon - pt1.Lon) * k;
                                if (lx >= y)
                                {
                                    if (lx != lnx)
                                        np++;
                                    lnx = lx;
                                }
                            }
                        }
                    }
                }
                // An odd number of crossings means the point is inside.
                res = (np & 1) != 0;
            }
            catch 
            {
                // Any exception during the walk, such as a null vertex, makes the result false.
                res = false;
            }

            return res;
        }

        public void CalcBoundingBox()
        {
            // Starting from extreme values lets the first vertex set all four bounds. With no
            // points the box stays inverted, so ContainsPoint rejects every point.
            MinLat = 100000000; MaxLat = -100000000;
            MinLon = 100000000; MaxLon = -100000000;
            foreach (GeoPoint t_Pt in Points)
            {
                if (t_Pt.Lat < MinLat) MinLat = t_Pt.Lat;
                if (t_Pt.Lat > MaxLat) MaxLat = t_Pt.Lat;
                if (t_Pt.Lon < MinLon) MinLon = t_Pt.Lon;
                if (t_Pt.Lon > MaxLon) MaxLon = t_Pt.Lon;
            }
        }

        public void CopyFrom(Polygon tSource)
        {
            // Vertices are copied into new GeoPoint objects, so later edits to one polygon do not
            // reach the other. Only Lat and Lon are copied, and the bounding box is left
            // unchanged.
            Points.Clear();

            foreach (GeoPoint t_Pt in tSource.Points)
            {
                GeoPoint t_P = new GeoPoint();
                t_P.CopyFrom(t_Pt);
                Points.Add(t_P);
            }
        }
    }
}
