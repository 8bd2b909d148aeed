/*
 * Requests jam areas from storage in pages: Send hands the reply to the callback as a
 * GetJamAreasResponse, SendPaged hands it as a PagedResponse, and GetRecordType names JamAreaData.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    [DataContract]
    public class GetJamAreasRequest : PagedRequest
    {
        public void Send(Action<GetJamAreasResponse, Exception> OnComplete)
        {
            SendRequest(typeof(GetJamAreasResponse), (Response, Exception) => OnComplete(Response as GetJamAreasResponse, Exception));
        }

        public override void SendPaged(Action<PagedResponse, Exception> OnComplete)
        {
            // The as cast gives null instead of throwing when the reply is not a PagedResponse.
            SendRequest(typeof(GetJamAreasResponse), (Response, Exception) => OnComplete(Response as PagedResponse, Exception));
        }

        public override Type GetRecordType()
        {
            return typeof(GetJamAreasResponse.JamAreaData);
        }
    }
}
