/*
 * Reply to GetServiceAreaVehicles: the list of area-to-vehicle links, created empty so it is not
 * null after construction.
 */
using CALTADEX.Data;
using CALTADEX.Communication;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALTADEX.Storage
{
    [DataContract]
    public class GetServiceAreaVehiclesResponse: StorageResponse
    {
        [DataMember]
        public List<ServiceAreaToVehicle> Records = new List<ServiceAreaToVehicle>();
    }
}
