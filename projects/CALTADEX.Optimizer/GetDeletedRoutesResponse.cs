/*
 * Declares OptimizerResponse, the base of the optimizer reply types, and a reply listing route
 * Guids that starts as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [Serializable]
    [DataContract]
    public class OptimizerResponse : CommunicationResponse
    {
    }

    [DataContract]
    public class GetDeletedRoutesResponse : OptimizerResponse
    {
        [DataMember]
        public List<Guid> Routes = new List<Guid>();
    }
}
