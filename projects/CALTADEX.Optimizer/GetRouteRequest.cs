/*
 * Request naming a task by TaskId and a route by the integer Route; Send posts it expecting a
 * GetRouteResponse and passes any other reply on as null.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetRouteRequest : OptimizerRequest
    {
        [DataMember]
        public Guid TaskId;

        [DataMember]
        public int Route;

        public void Send(Action<GetRouteResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(GetRouteResponse), (Response, Exception) => OnComplete(Response as GetRouteResponse, Exception));
        }
    }
}
