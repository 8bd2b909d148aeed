/*
 * Carries the TSP result back from a synchronous solve request.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class SolveTSPResponse : OptimizerResponse
    {
        [DataMember]
        public TSPResult Result;
    }
}
