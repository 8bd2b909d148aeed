// Stands in for the delivery client's router (no road network can be had): a GetRouteRequest is answered with the straight legs between its points, each point's track leading to the next one, timed at the fixed speed of the optimizer's own Router.
using System;
using CALTADEX.Communication;
using CALTADEX.Data;
using CALTADEX.Router;

namespace DeliveryServer
{
    public class RouterService : IDeliveryService
    {
        private readonly CALTADEX.Optimizer.Router _router = new CALTADEX.Optimizer.Router();

        public CommunicationResponse Answer(CommunicationRequest request)
        {
            var get = request as GetRouteRequest;
            if (get == null) return null;

            // One point back for each point sent, in order; a point's track is its leg to the next point (the last one's is the
            // point alone), so the tracks joined make the whole route and Track.Calculate gives its length and duration.
            var response = new GetRouteResponse { Started = DateTime.Now };
            var points = get.Route.Points;
            var time = get.StartTime;
            for (int i = 0; i < points.Count; i++)
            {
                var point = new RoutePoint();
                point.Location.CopyFrom(points[i].Location);
                point.Track.Add(new TrackPoint { Lat = point.Location.Lat, Lon = point.Location.Lon, Time = time });
                if (i + 1 < points.Count)
                {
                    var next = points[i + 1].Location;
                    time += _router.GetTrueRoute(point.Location, next);
                    point.Track.Add(new TrackPoint { Lat = next.Lat, Lon = next.Lon, Time = time });
                }
                response.Route.Points.Add(point);
            }
            response.Completed = DateTime.Now;
            return response;
        }
    }
}
