/*
 * Reply to GetPlanningOrders: a flat list of order references, starting empty rather than null.
 */
using CALTADEX.Data;
using CALTADEX.Communication;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALTADEX.Storage
{
    [DataContract]
    public class  GetPlanningOrdersResponse : StorageResponse
    {
        [DataMember]
        public List<DeliveryOrderExRef> Orders = new List<DeliveryOrderExRef>();
    }
}
