/*
 * Holds the data contracts exchanged with the optimizer: a TSPStatement of vehicles, orders and
 * source routes goes in, and a TSPResult of routes, each a list of timed points with tracks, comes
 * back. Greedy reads only the statement's Orders and its first vehicle's start and end locations.
 * List and GeoPoint fields start as new empty objects, so callers can fill them in place.
 */
using System;
using System.Collections.Generic;
using CALTADEX.Data;
using System.Runtime.Serialization;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class TSPOrder
    {
        [DataMember]
        public Guid Id;

        [DataMember]
        public DateTime StartDate;

        [DataMember]
        public DateTime EndDate;

        [DataMember]
        public DateTime StartTime;

        [DataMember]
        public DateTime EndTime;

        [DataMember]
        public TimeSpan StayTime;

        [DataMember]
        public GeoPoint Location = new GeoPoint();

        [DataMember]
        public GeoPoint StoreLocation = new GeoPoint();

        [DataMember]
        public double Weight;

        [DataMember]
        public double Volume1;

        [DataMember]
        public double Volume2;

        [DataMember]
        public List<string> Tags = new List<string>();

        [DataMember]
        public List<string> BannedTags = new List<string>();

        /// <summary>
        /// Source must also be a GuidDataRef, or the cast throws InvalidCastException. Time window
        /// and stay time come from ArrivalTask, Location from the arrival address and StoreLocation
        /// from the departure address, while Tags and BannedTags are left unchanged.
        /// </summary>
        public void CopyFrom(DeliveryOrderExRef Source)
        {
            Id = ((GuidDataRef)Source).Id;
            StartDate = Source.ArrivalTask.StartDate;
            EndDate = Source.ArrivalTask.EndDate;
            StartTime = Source.ArrivalTask.StartTime;
            EndTime = Source.ArrivalTask.EndTime;
            StayTime = Source.ArrivalTask.StayTime;
            // GeoPoint.CopyFrom writes into the existing instance, so Location and StoreLocation
            // must not be null when this runs.
            Location.CopyFrom(Source.ArrivalTask.ADR.Location);
            StoreLocation.CopyFrom(Source.DepartureTask.ADR.Location);
            Weight = Source.Weight;
            Volume1 = Source.Volume1;
            Volume2 = Source.Volume2;
        }
    }

    [DataContract]
    public class TSPResult
    {
        [DataMember]
        public List<TSPRoute> Routes = new List<TSPRoute>();
    }

    [DataContract]
    public class TSPRoute
    {
        [DataMember]
        public Guid Id;

        [DataMember]
        public DateTime StartTime;

        [DataMember]
        public List<TSPRoutePoint> Points = new List<TSPRoutePoint>();
        
        [DataMember]
        public TSPTrack ReturnTrack = new TSPTrack();

        [DataMember]
        public Guid Vehicle;
    }

    [DataContract]
    public class TSPRoutePoint
    {
        [DataMember]
        public DateTime ArrivalTime;

        /// <summary>
        /// A list, so one route point can carry several order Guids.
        /// </summary>
        [DataMember]
        public List<Guid> Orders = new List<Guid>();

        [DataMember]
        public TSPTrack ArrivalTrack = new TSPTrack();
    }

    [DataContract]
    public class TSPSourceRoute
    {
        [DataMember]
        public Guid Id;

        [DataMember]
        public List<Guid> Orders = new List<Guid>();
    }

    [DataContract]
    public class TSPStatement
    {
        [DataMember]
        public DateTime PlanningDate;

        [DataMember]
        public List<TSPVehicle> Vehicles = new List<TSPVehicle>();

        [DataMember]
        public List<TSPOrder> Orders = new List<TSPOrder>();

        /// <summary>
        /// Greedy does not read these source routes; only Orders and Vehicles feed its search.
        /// </summary>
        [DataMember]
        public List<TSPSourceRoute> Routes = new List<TSPSourceRoute>();
    }

    [DataContract]
    public class TSPTrack
    {
        [DataContract]
        public class Segment
        {
            [DataMember]
            public DateTime Time;

            [DataMember]
            public string Description;

            [DataMember]
            public GeoPoint Location = new GeoPoint();
        }

        [DataMember]
        public TimeSpan Duration;

        [DataMember]
        public double Distance;

        /// <summary>
        /// Ordered list of timed, located segments that make up the track.
        /// </summary>
        [DataMember]
        public List<Segment> Track = new List<Segment>();
    }
}
