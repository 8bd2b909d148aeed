/*
 * Request naming a task by TaskId together with a long Position; Send posts it expecting a
 * GetOptimizationLogResponse and passes any other reply type to OnComplete as null.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetOptimizationLogRequest : OptimizerRequest
    {
        [DataMember]
        public Guid TaskId;

        [DataMember]
        public long Position;

        public void Send(Action<GetOptimizationLogResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(GetOptimizationLogResponse), (Response, Exception) => OnComplete(Response as GetOptimizationLogResponse, Exception));
        }
    }
}
