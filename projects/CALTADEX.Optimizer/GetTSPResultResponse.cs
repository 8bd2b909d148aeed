/*
 * Reply wrapping one TSPResult, which holds a list of TSPRoute objects.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetTSPResultResponse : OptimizerResponse
    {
        [DataMember]
        public TSPResult Result;
    }
}
