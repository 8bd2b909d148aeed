/*
 * Serializable vehicle record for the route optimizer, holding identity, capacity, volumes,
 * working dates and times, start and end points, and tag lists; CopyFrom fills identity, capacity
 * and first volume from a VehicleRef.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTADEX.Data;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class TSPVehicle
    {
        [DataMember]
        public Guid Id;
        [DataMember]
        public double Capacity;
        /// <summary>
        /// Original volume (m^3)
        /// </summary>
        [DataMember]
        public double Volume1;
        [DataMember]
        public double Volume2;
        [DataMember]
        public DateTime StartDate;
        [DataMember]
        public DateTime EndDate;
        [DataMember]
        public DateTime StartTime;
        [DataMember]
        public DateTime EndTime;

        [DataMember]
        public GeoPoint StartLocation;
        [DataMember]
        public GeoPoint EndLocation;
        [DataMember]
        public List<String> Tags = new List<String>();
        [DataMember]
        public List<String> BannedTags = new List<String>();

        /// <summary>
        /// Leaves every other field as it was, so dates, locations, tags and Volume2 keep their
        /// prior values.
        /// </summary>
        public void CopyFrom(VehicleRef Source)
        {
            Id = Source.Id;

            // LoadCapacity is scaled by 1000, so 2.5 becomes 2500.
            Capacity = Source.LoadCapacity * 1000; // kg
            Volume1 = Source.BodyVolume; // m^3
        }

    }
}
