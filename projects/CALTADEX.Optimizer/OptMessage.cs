/*
 * Defines log entries as OptMessage subclasses, each a record whose DataMember fields travel
 * inside the lists of GetOptimizationLogResponse and OptMessages. The base class carries
 * SolutionId and ExecutionTime, plus display properties that turn those values, the runtime type
 * name and an optional description callback into strings. State, OnGetDescription and StrIndex
 * have no DataMember attribute, so they are not part of the data contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTADEX.Data;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class OptMessage
    {
        [DataMember]
        public long SolutionId;

        [DataMember]
        public double ExecutionTime;

        /// <summary>
        /// Arbitrary object attached to the entry; without DataMember it is not part of the
        /// serialized message.
        /// </summary>
        public object State;

        /// <summary>
        /// Supplies Description on demand; leaving it null makes Description return null.
        /// </summary>
        public Func<string> OnGetDescription;

        public string StrIndex { get; set; }

        /// <summary>
        /// Defaults to the runtime class name, so an AddOrderToRoute entry shows "AddOrderToRoute";
        /// subclasses may extend it.
        /// </summary>
        public virtual string Header
        {
            get
            {
                return this.GetType().Name;
            }
        }

        public string Time
        {
            get
            { 
                // double.ToString uses the current culture, so the decimal separator can differ
                // between machines.
                return ExecutionTime.ToString(); 
            }
        }
        
        public string Description
        {
            get
            {
                if (OnGetDescription == null)
                    return null;
                // The callback runs on every read, so its text is never cached.
                return OnGetDescription();
            }
        }

        public string Solution
        {
            get
            {
                return SolutionId.ToString();
            }
        }
    }

    [DataContract]
    public class AddOrderToRoute : OptMessage
    {
        [DataMember]
        public long Route;

        /// <summary>
        /// Starts as an empty list, so an entry built with new can add order numbers directly.
        /// </summary>
        [DataMember]
        public List<long> Orders = new List<long>();
    }

    [DataContract]
    public class AllocationMap : OptMessage
    {
        [DataMember]
        public List<long> Orders = new List<long>();

        [DataMember]
        public List<long> Vehicles = new List<long>();
    }

    [DataContract]
    public class CollapseRouteToCenter : OptMessage
    {
        [DataMember]
        public long Id;

        [DataMember]
        public double Lat;

        [DataMember]
        public double Lon;

        /// <summary>
        /// Builds a new GeoPoint from Lat and Lon on every read, so changing the returned point
        /// does not change the message.
        /// </summary>
        public GeoPoint Center
        {
            get
            {
                return new GeoPoint(Lat, Lon);
            }
        }
    }

    [DataContract]
    public class Complete : OptMessage
    {
        /// <summary>
        /// Carried as text rather than as an Exception object.
        /// </summary>
        [DataMember]
        public string Exception;
    }

    [DataContract]
    public class CopySolution : OptMessage
    {
        [DataMember]
        public long SourceId;
    }

    [DataContract]
    public class DeleteRoute : OptMessage
    {
        [DataMember]
        public long Id;
    }

    [DataContract]
    public class DisableRoute : OptMessage
    {
        [DataMember]
        public long Id;
    }

    [DataContract]
    public class DisposeRoute : OptMessage
    {
        [DataMember]
        public long Id;
    }

    [DataContract]
    public class EnableRoute : OptMessage
    {
        [DataMember]
        public long Id;
    }

    [DataContract]
    public class FixRoute : OptMessage
    {
        [DataMember]
        public long Id;

        [DataMember]
        public DateTime StartTime;

        [DataMember]
        public Guid VehicleId;

        /// <summary>
        /// Starts as an empty list, like the other order lists of the message types.
        /// </summary>
        [DataMember]
        public List<long> Orders = new List<long>();
    }

    [DataContract]
    public class Info : OptMessage
    {
        [DataMember]
        public long Order;

        [DataMember]
        public long Route;

        [DataMember]
        public string Text;
    }

    [DataContract]
    public class IsolateOrders : OptMessage
    {
        [DataMember]
        public List<long> Orders = new List<long>();
    }

    [DataContract]
    public class Iteration : OptMessage
    {
        [DataMember]
        public int Number;

        public override string Header
        {
            get
            {
                // Appends the number to the class name, so Number 3 gives "Iteration 3".
                return base.Header + " " + Number.ToString();
            }
        }
    }

    [DataContract]
    public class NewRoute : OptMessage
    {
        [DataMember]
        public long Id;
    }

    [DataContract]
    public class NewSolution : OptMessage
    {
    }

    /// <summary>
    /// Standalone container with the same tagged message list as GetOptimizationLogResponse, but it
    /// does not derive from OptimizerResponse.
    /// </summary>
    [DataContract]
    public class OptMessages
    {
        [DataMember]
        [CALTADEX.Data.SerializeTypeInfo()]
        public List<CALTADEX.Optimizer.OptMessage> Messages = new List<CALTADEX.Optimizer.OptMessage>();
    }

    [DataContract]
    public class RemoveOrderFromRoute : OptMessage
    {
        [DataMember]
        public long Route;

        [DataMember]
        public List<long> Orders = new List<long>();
    }

    [DataContract]
    public class RollbackRoute : OptMessage
    {
        [DataMember]
        public long Id;
    }

    [DataContract]
    public class SolveTSP : OptMessage
    {
        [DataMember]
        public long Id;

        [DataMember]
        public DateTime Departure;

        [DataMember]
        public double TotalDistance;
    }
}
