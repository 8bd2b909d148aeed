/*
 * Reply reporting a task's state as a description text, a double Progress, a completion flag and
 * an integer Routes.
 */
using System;
using System.Runtime.Serialization;

namespace CALTADEX.Optimizer
{
    [DataContract]
    public class GetPlanningStateResponse : OptimizerResponse
    {
        [DataMember]
        public string Description;

        [DataMember]
        public double Progress;

        [DataMember]
        public bool IsCompleted;

        [DataMember]
        public int Routes;
    }
}
