/*
 * Reply type with no fields of its own, expected by BeginOptimizationRequest.Send.
 */
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class BeginOptimizationResponse : OptimizerResponse
    {
    }
}
