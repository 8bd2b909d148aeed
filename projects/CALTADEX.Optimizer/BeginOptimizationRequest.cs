/*
 * Request carrying a task id and a TSP statement; Send posts it and hands OnComplete the reply
 * cast to BeginOptimizationResponse, which is null when the reply is missing or of another type.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class BeginOptimizationRequest : OptimizerRequest
    {
        [DataMember]
        public Guid TaskId;

        [DataMember]
        public TSPStatement Statement = new TSPStatement();

        public void Send(Action<BeginOptimizationResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(BeginOptimizationResponse), (Response, Exception) => OnComplete(Response as BeginOptimizationResponse, Exception));
        }
    }
}
