/*
 * Reply type with no fields of its own, expected by StopPlanningRequest.Send.
 */
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class StopPlanningResponse : OptimizerResponse
    {
    }
}
