using System.Runtime.Serialization;
using CALTADEX.Distribution;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class SolveTSPResponse : OptimizerResponse
    {
        [DataMember]
        public TSPResult Result;
    }
}
