/*
 * Request naming a task by TaskId; Send posts it expecting a GetDeletedRoutesResponse, and the as
 * cast turns any other reply into null before OnComplete runs.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetDeletedRoutesRequest : OptimizerRequest
    {
        [DataMember]
        public Guid TaskId;

        public void Send(Action<GetDeletedRoutesResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(GetDeletedRoutesResponse), (Response, Exception) => OnComplete(Response as GetDeletedRoutesResponse, Exception));
        }
    }
}
