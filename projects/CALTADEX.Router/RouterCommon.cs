/*
 * Defines the serializable request and response contracts for a routing service, built on the
 * shared communication base classes. A GetRouteRequest carries a start time, a foot-route flag and
 * a Route of points with waits, time windows and tracks. Send hands it to the base SendRequest and
 * passes the reply back as a GetRouteResponse. Every request's Url comes from the static
 * DefaultUrl at construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTADEX; 
using CALTADEX.Data;
using CALTADEX.Communication;

namespace CALTADEX.Router
{
    [Serializable]
    [DataContract]
    public class RouterRequest : CommunicationRequest
    {
        /// <summary>
        /// Url is copied once from DefaultUrl, so DefaultUrl must be set before any request is
        /// built, and later changes leave existing requests unchanged.
        /// </summary>
        public RouterRequest()
        {
            Url = DefaultUrl;
        }

        [DataMember]
        public Guid APIKey;

        /// <summary>
        /// Shared by all requests and not a DataMember, so it is never serialized.
        /// </summary>
        public static string DefaultUrl;
    }

    [Serializable]
    [DataContract]
    public class RouterResponse : CommunicationResponse
    {
        public RouterResponse()
        {
        }
    }

    [DataContract]
    public class RoutePoint
    {
        [DataMember]
        public GeoPoint Location = new GeoPoint();
        [DataMember]
        public TimeSpan WaitTime;
        [DataMember]
        public DateTime WindowStart;
        [DataMember]
        public DateTime WindowEnd;
        [DataMember]
        public List<TrackPoint> Track = new List<TrackPoint>();
    }

    [DataContract]
    public class Route
    {
        [DataMember]
        public List<RoutePoint> Points = new List<RoutePoint>();
    }

    [DataContract]
    public class GetRouteRequest : RouterRequest
    {
        [DataMember]
        public DateTime StartTime;
        [DataMember]
        public bool FootRoute = false;
        [DataMember]
        public Route Route = new Route();

        /// <summary>
        /// The 'as' cast gives OnComplete a null response, rather than throwing, when the reply is
        /// not a GetRouteResponse.
        /// </summary>
        public void Send(Action<GetRouteResponse, Exception> OnComplete)
        {
            // On complete, return the correct type (GetRouteResponse) with an exception object containing any errors
            SendRequest(typeof(GetRouteResponse), (r, e) => OnComplete(r as GetRouteResponse, e));
        }
    }

    [DataContract]
    public class GetRouteResponse : RouterResponse
    {
        [DataMember]
        public DateTime Started;
        [DataMember]
        public DateTime Completed;
        /// <summary>
        /// Not serialized; for example, Started 10:00:02 and Completed 10:00:05 give 3 seconds.
        /// </summary>
        public TimeSpan ExecutionTime { get { return Completed - Started; } }
        [DataMember]
        public Route Route = new Route();
        [DataMember]
        public List<string> Raw = new List<string>();
    }
}
