/*
 * Requests routes through GetRouteRequest and turns each response into a Track: Points holds the
 * joined geometry of all segments, and IntermediatePoints marks where each waypoint's segment
 * starts. GetRoute builds a new two-point track, while GetTrack reroutes an existing track's
 * waypoints in place. Both call Track.Calculate after the points are filled, then report through a
 * callback.
 */
namespace CALTADEX.Router
{
    using System;
    using CALTADEX.Data;

    public class RouterCache
    {
        public static RouterCache Current = new RouterCache();

        public void GetRoute(GeoPoint From, GeoPoint To, Action<Track, Exception> OnComplete)
        {
            var request = new GetRouteRequest();
            var routePoint1 = new RoutePoint();
            routePoint1.Location.CopyFrom(From);
            request.Route.Points.Add(routePoint1);
            var routePoint2 = new RoutePoint();
            routePoint2.Location.CopyFrom(To);
            request.Route.Points.Add(routePoint2);
            request.Send((response, exception) =>
            {
                // When the request fails, the caller still gets an empty Track along with the
                // exception.
                if (response == null)
                {
                    OnComplete(new Track(), exception);
                    return;
                }
                var track = new Track();
                track.IsEmpty = false;
                track.RawData = response;
                foreach (var point in response.Route.Points)
                {
                    // Position is set before AddRange, so it indexes this segment's first track
                    // point. For example, segments of 5 and 3 points give positions 0 and 5.
                    var intermediatePoint = new TrackIntermediatePoint { Position = track.Points.Count };
                    intermediatePoint.CopyFrom(point.Location);
                    track.Points.AddRange(point.Track);
                    track.IntermediatePoints.Add(intermediatePoint);
                }
                track.Calculate();
                
                OnComplete(track, null);
            });
        }

        public void GetTrack(Track Track, Action<Exception> OnComplete)
        {
            var request = new GetRouteRequest();
            foreach (var intermediatePoint in Track.IntermediatePoints)
                request.Route.Points.Add(new RoutePoint { Location = intermediatePoint });
            request.Send((response, exception) =>
            {
                // This is set even when the request fails.
                Track.IsEmpty = false;
                if (response == null)
                {
                    OnComplete(exception);
                    return;
                }
                Track.Points.Clear();
                var k = 0;
                foreach (var point in response.Route.Points)
                {
                    // Each response point must have a matching waypoint at the same index. The
                    // existing object is reused, and only its Position changes.
                    var intermediatePoint = Track.IntermediatePoints[k];
                    k ++;
                    intermediatePoint.Position = Track.Points.Count;
                    Track.Points.AddRange(point.Track);
                }
                Track.Calculate();
                OnComplete(null);
            });
        }
    }
}
