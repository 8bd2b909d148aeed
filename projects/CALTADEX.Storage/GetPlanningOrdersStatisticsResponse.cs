/*
 * Order counts returned for a statistics request: a total plus geocoded and not-geocoded counts,
 * each an int that is zero until set.
 */
using CALTADEX.Data;
using CALTADEX.Communication;
using System.Runtime.Serialization;

namespace CALTADEX.Storage
{
    [DataContract]
    public class  GetPlanningOrdersStatisticsResponse : StorageResponse
    {
        [DataMember]
        public int TotalOrders;
        [DataMember]
        public int GeocodedOrders;
        [DataMember]
        public int NotGeocodedOrders;
    }
}
