/*
 * Reply carrying a single TSPRoute in its Route field.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetRouteResponse : OptimizerResponse
    {
        [DataMember]
        public TSPRoute Route;
    }
}
