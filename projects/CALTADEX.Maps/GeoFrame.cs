/*
 * Accumulates a latitude/longitude bounding box from points and other frames, counting how many
 * points went into it. An empty frame starts with inverted sentinel edges (top -1000, bottom 1000,
 * left 1000, right -1000), so the first added point replaces all four. A PointsCount of zero marks
 * a frame that AdjustByFrame skips.
 */
namespace CALTADEX.Maps
{
    using CALTADEX.Data;

    public class GeoFrame
    {
        public int PointsCount;
        public double TopLat;
        public double BottomLat;
        public double LeftLon;
        public double RightLon;
        
        public GeoFrame()
        {
            this.PointsCount = 0;
            this.TopLat = -1000;
            this.BottomLat = 1000;
            this.LeftLon = 1000;
            this.RightLon = -1000;
        }
        
        public GeoFrame(double Lat1, double Lon1, double Lat2, double Lon2)
        {
            this.TopLat = Lat1;
            this.LeftLon = Lon1;
            this.BottomLat = Lat2;
            this.RightLon = Lon2;
            // Counts as two points so AdjustByFrame does not treat the frame as empty.
            this.PointsCount = 2;
        }
        
        public GeoFrame(GeoPoint Point)
        {
            if (Point.IsEmpty)
            {
                this.TopLat = -1000;
                this.BottomLat = 1000;
                this.LeftLon = 1000;
                this.RightLon = -1000;
                this.PointsCount = 0;
            }
            else
            {
                this.TopLat = Point.Lat;
                this.LeftLon = Point.Lon;
                this.BottomLat = Point.Lat;
                this.RightLon = Point.Lon;
                this.PointsCount = 1;
            }
        }
        
        public void AdjustByCoordinates(GeoPoint Point)
        {
            // A point with a latitude or longitude of exactly 0 is dropped and not counted.
            if (Point.Lat == 0) return;
            if (Point.Lon == 0) return;
            this.PointsCount++;
            if (Point.Lat > this.TopLat) this.TopLat = Point.Lat;
            if (Point.Lat < this.BottomLat) this.BottomLat = Point.Lat;
            if (Point.Lon < this.LeftLon) this.LeftLon = Point.Lon;
            if (Point.Lon > this.RightLon) this.RightLon = Point.Lon;
        }
        
        public void AdjustByCoordinates(double Lat, double Lon)
        {
            if (Lat == 0) return;
            if (Lon == 0) return;
            this.PointsCount++;
            if (Lat > this.TopLat) this.TopLat = Lat;
            if (Lat < this.BottomLat) this.BottomLat = Lat;
            if (Lon < this.LeftLon) this.LeftLon = Lon;
            if (Lon > this.RightLon) this.RightLon = Lon;
        }
        
        /// <summary>
        /// Merges another frame by feeding its four corners through AdjustByCoordinates, so
        /// PointsCount grows by up to four rather than by Frame.PointsCount.
        /// </summary>
        public void AdjustByFrame(GeoFrame Frame)
        {
            if (Frame.PointsCount == 0) return;
            this.AdjustByCoordinates(Frame.TopLat, Frame.LeftLon);
            this.AdjustByCoordinates(Frame.TopLat, Frame.RightLon);
            this.AdjustByCoordinates(Frame.BottomLat, Frame.RightLon);
            this.AdjustByCoordinates(Frame.BottomLat, Frame.LeftLon);
        }
        
        /// <summary>
        /// Pulls each edge in to the given limit when it lies beyond it: with TopLat 60 and Lat1
        /// 55, TopLat becomes 55, while edges already inside the limits stay.
        /// </summary>
        public void ClipToBounds(double Lat1, double Lon1, double Lat2, double Lon2)
        {
            if (this.TopLat > Lat1) this.TopLat = Lat1;
            if (this.LeftLon < Lon1) this.LeftLon = Lon1;
            if (this.BottomLat < Lat2) this.BottomLat = Lat2;
            if (this.RightLon > Lon2) this.RightLon = Lon2;
        }

        /// <summary>
        /// Midpoint of the box; on an empty frame the sentinels cancel out and give (0, 0).
        /// </summary>
        public GeoPoint GetCenter()
        {
            return new GeoPoint((TopLat + BottomLat) / 2, (LeftLon + RightLon) / 2);
        }
    }
}
