/*
 * Reply expected by StartPlanningRequest.Send, carrying one TaskId Guid.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class StartPlanningResponse : OptimizerResponse
    {
        [DataMember]
        public Guid TaskId;
    }
}
