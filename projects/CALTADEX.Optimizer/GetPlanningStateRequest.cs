/*
 * Request naming a task by TaskId; Send posts it expecting a GetPlanningStateResponse, and any
 * other reply type reaches OnComplete as null through the as cast.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetPlanningStateRequest : OptimizerRequest
    {
        [DataMember]
        public Guid TaskId;

        public void Send(Action<GetPlanningStateResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(GetPlanningStateResponse), (Response, Exception) => OnComplete(Response as GetPlanningStateResponse, Exception));
        }
    }
}
