/*
 * Empty data-contract reply to a stop request, carrying only inherited members.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class StopOptimizationResponse : OptimizerResponse
    {
    }
}
