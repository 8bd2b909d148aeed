/*
 * Reply expected by BeginSolveTSPRequest.Send, carrying one serialized TaskId Guid.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class BeginSolveTSPResponse : OptimizerResponse
    {
        [DataMember]
        public Guid TaskId;
    }
}
