/*
 * Request carrying a TSP statement; Send posts it expecting a BeginSolveTSPResponse and casts the
 * reply with as, so any other reply type reaches OnComplete as null.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class BeginSolveTSPRequest : OptimizerRequest
    {
        [DataMember]
        public TSPStatement Statement = new TSPStatement();

        public void Send(Action<BeginSolveTSPResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(BeginSolveTSPResponse), (Response, Exception) => OnComplete(Response as BeginSolveTSPResponse, Exception));
        }
    }
}
