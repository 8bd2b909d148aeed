/*
 * Request carrying a TSP statement and a Debug flag that defaults to false; Send posts it
 * expecting a StartPlanningResponse and passes any other reply type on as null.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class StartPlanningRequest : OptimizerRequest
    {
        [DataMember]
        public TSPStatement Statement = new TSPStatement();

        [DataMember]
        public bool Debug = false;

        public void Send(Action<StartPlanningResponse, Exception> OnComplete)
        {
            base.SendRequest(typeof(StartPlanningResponse), (Response, Exception) => OnComplete(Response as StartPlanningResponse, Exception));
        }
    }
}
