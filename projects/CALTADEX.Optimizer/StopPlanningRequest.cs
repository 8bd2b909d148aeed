/*
 * Request naming a task by TaskId; Send posts it expecting a StopPlanningResponse, and any other
 * reply type reaches OnComplete as null.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class StopPlanningRequest : OptimizerRequest
    {
        [DataMember]
        public Guid TaskId;

        public void Send(Action<StopPlanningResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(StopPlanningResponse), (Response, Exception) => OnComplete(Response as StopPlanningResponse, Exception));
        }
    }
}
