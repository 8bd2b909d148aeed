/*
 * Base of the optimizer request types, carrying an APIKey and copying the static DefaultUrl into
 * Url at construction, so DefaultUrl must be set before requests are created.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;

namespace CALTADEX.Optimizer
{
    [Serializable]
    [DataContract]
    public class OptimizerRequest : CommunicationRequest
    {
        public static string DefaultUrl;

        [DataMember]
        public Guid APIKey;

        public OptimizerRequest()
        {
            Url = DefaultUrl;
        }
    }
}
