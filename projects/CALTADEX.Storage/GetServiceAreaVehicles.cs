/*
 * Asks storage for service-area-to-vehicle links, sending an area reference, a vehicle reference
 * and an OnlyAssigned flag, and returns them in one unpaged GetServiceAreaVehiclesResponse.
 */
using System;
using CALTADEX.Data;
using CALTADEX.Communication;
using System.Runtime.Serialization;

namespace CALTADEX.Storage
{
    [DataContract]
    public class GetServiceAreaVehicles : StorageRequest
    {
        [DataMember]
        public ServiceAreaRef Area = new ServiceAreaRef();

        [DataMember]
        public VehicleRef Vehicle = new VehicleRef();

        /// <summary>
        /// This is sent as false unless a caller sets it.
        /// </summary>
        [DataMember]
        public Boolean OnlyAssigned = false;

        public void Send(Action<GetServiceAreaVehiclesResponse, Exception> OnComplete)
        {
            SendRequest(typeof(GetServiceAreaVehiclesResponse), (Response, Exception) => OnComplete(Response as GetServiceAreaVehiclesResponse, Exception));
        }

    }
}
