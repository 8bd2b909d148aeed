/*
 * Estimates travel time as the ellipsoid distance divided by 30000, read as hours, so a distance
 * of 15000 gives 30 minutes; both methods compute it identically.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.Optimizer
{
    public class Router
    {
        public TimeSpan GetFastRoute(GeoPoint From, GeoPoint To)
        {
            return TimeSpan.FromHours(EllipsoidWGS84.GetDistance(From, To) / 30000);
        }

        public TimeSpan GetTrueRoute(GeoPoint From, GeoPoint To)
        {
            return TimeSpan.FromHours(EllipsoidWGS84.GetDistance(From, To) / 30000);
        }
    }
}
