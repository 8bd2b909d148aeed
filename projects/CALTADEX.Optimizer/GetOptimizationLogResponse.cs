/*
 * Reply carrying a list of OptMessage entries, each of which may be any OptMessage subclass, with
 * the list tagged SerializeTypeInfo.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetOptimizationLogResponse : OptimizerResponse
    {
        [DataMember]
        [CALTADEX.Data.SerializeTypeInfo()]
        public List<CALTADEX.Optimizer.OptMessage> Messages = new List<CALTADEX.Optimizer.OptMessage>();
    }
}
