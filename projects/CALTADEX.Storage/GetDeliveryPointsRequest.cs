/*
 * Requests delivery points from storage page by page, expecting a GetDeliveryPointsResponse whose
 * records are DeliveryPointData.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    [DataContract]
    public class GetDeliveryPointsRequest : PagedRequest
    {
        public void  Send(Action<GetDeliveryPointsResponse, Exception> OnComplete)
        {
            SendRequest(typeof(GetDeliveryPointsResponse), (Response, Exception) => OnComplete(Response as GetDeliveryPointsResponse, Exception));
        }

        public override void SendPaged(Action<PagedResponse, Exception> OnComplete)
        {
            // This makes the same call as Send, but casts the reply to PagedResponse for callers
            // that take any paged reply; the as cast passes null if the reply has another type.
            SendRequest(typeof(GetDeliveryPointsResponse), (Response, Exception) => OnComplete(Response as PagedResponse, Exception));
        }

        public override Type GetRecordType()
        {
            return typeof(GetDeliveryPointsResponse.DeliveryPointData);
        }
    }
}
