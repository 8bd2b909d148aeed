/*
 * Request carrying a TSP statement; Send posts it expecting a SolveTSPResponse, and the as cast
 * turns any other reply type into null for OnComplete.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class SolveTSPRequest : OptimizerRequest
    {
        [DataMember]
        public TSPStatement Statement = new TSPStatement();

        public void Send(Action<SolveTSPResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(SolveTSPResponse), (Response, Exception) => OnComplete(Response as SolveTSPResponse, Exception));
        }
    }
}
