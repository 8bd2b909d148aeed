/*
 * Converts between latitude and longitude and pixel positions across a whole zoom level in
 * spherical Mercator, scaled to the level's total pixel size. All three GeoToScreen forms use one
 * formula and truncate to whole pixels; ScreenToGeo inverts it.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using CALTADEX.Data;

namespace CALTADEX.Maps
{
    public class ProjectionMercatorOnSphere : MapProjection
    {
        public ProjectionMercatorOnSphere(ZoomLevel Level)
        {
            PixelWidth = Level.TotalWidth;
            PixelHeight = Level.TotalHeight;

            // The offsets start at zero so the top-left corner is measured unshifted; with
            // longitude -180 its X is 0.
            XTopLeft = 0;
            YTopLeft = 0;
            Point P = GeoToScreen(Level.TopLeft);
            XTopLeft = P.X;
            YTopLeft = P.Y;

            // Only the horizontal offset is kept; Y is always measured from the level's top edge.
            YTopLeft = 0;
        }
        private double PixelWidth;
        private double PixelHeight;
        private double XTopLeft;
        private double YTopLeft;
        
        public override Point GeoToScreen(GeoPoint Coordinates)
        {
            double X = (Coordinates.Lon + 180) / 360 * PixelWidth - XTopLeft;
            double Y = (1 - (Math.Log(Math.Tan((Coordinates.Lat * Math.PI) / 180) + 1 / Math.Cos(Coordinates.Lat * Math.PI / 180)) / Math.PI)) / 2 * PixelHeight - YTopLeft;
            
            return new Point((int)X, (int)Y);
        }
        
        public override void GeoToScreen(List<GeoPoint> Positions)
        {
            foreach(var P in Positions)
            {
                P.X = (int)((P.Lon + 180) / 360 * PixelWidth - XTopLeft);
                // Writes the result into each GeoPoint itself instead of returning a list.
                P.Y = (int)((1 - (Math.Log(Math.Tan((P.Lat * Math.PI) / 180) + 1 / Math.Cos(P.Lat * Math.PI / 180)) / Math.PI)) / 2 * PixelHeight - YTopLeft);
            }            
        }

        public override Point[] GeoToScreen(List<TrackPoint> Positions)
        {
            Point[] Points = new Point[Positions.Count];
            
            int I = 0;

            foreach(var P in Positions)
            {
                // Point is a struct, so the array element is changed in place.
                Points[I].X = (int)((P.Lon + 180) / 360 * PixelWidth - XTopLeft);
                Points[I++].Y = (int)((1 - (Math.Log(Math.Tan((P.Lat * Math.PI) / 180) + 1 / Math.Cos(P.Lat * Math.PI / 180)) / Math.PI)) / 2 * PixelHeight - YTopLeft);
            }
            
            return Points;
        }
        
        public override GeoPoint ScreenToGeo(Point ScreenCoordinates)
        {
            // Y = 0 gives π and atan(sinh(π)) ≈ 85.05 degrees; the middle row gives 0, the
            // equator.
            double PsiSinh = (2.0 * Math.PI) * (1.0 - ((ScreenCoordinates.Y + YTopLeft) / PixelHeight)) - Math.PI;
            return new GeoPoint((180.0 / Math.PI) * Math.Atan(Math.Sinh(PsiSinh)), (ScreenCoordinates.X + XTopLeft) / PixelWidth * 360 - 180);
        }
    }
}
