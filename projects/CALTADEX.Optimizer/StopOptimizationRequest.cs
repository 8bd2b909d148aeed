/*
 * Serializable request that names an optimization task by its TaskId and sends it through the
 * inherited SendRequest call.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class StopOptimizationRequest : OptimizerRequest
    {
        [DataMember]
        public Guid TaskId;

        public void Send(Action<StopOptimizationResponse, Exception> OnComplete)
        {
            // A reply of any other type reaches OnComplete as null.
            SendRequest(typeof(StopOptimizationResponse), (Response, Exception) => OnComplete(Response as StopOptimizationResponse, Exception));
        }
    }
}
