/*
 * Requests vehicles from storage page by page; Send and SendPaged make the same call expecting a
 * GetVehiclesResponse and differ only in how the reply is cast for the callback.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    [DataContract]
    public class GetVehiclesRequest : PagedRequest
    {
        public void Send(Action<GetVehiclesResponse, Exception> OnComplete)
        {
            SendRequest(typeof(GetVehiclesResponse), (Response, Exception) => OnComplete(Response as GetVehiclesResponse, Exception));
        }

        public override void SendPaged(Action<PagedResponse, Exception> OnComplete)
        {
            SendRequest(typeof(GetVehiclesResponse), (Response, Exception) => OnComplete(Response as PagedResponse, Exception));
        }

        public override Type GetRecordType()
        {
            // Names VehicleData as the type of each record in a page.
            return typeof(GetVehiclesResponse.VehicleData);
        }
    }
}
