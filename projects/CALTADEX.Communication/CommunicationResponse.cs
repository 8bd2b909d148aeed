/*
 * Base of every reply. A non-empty ErrorDescription makes the request report failure instead of
 * the response.
 */
using System;
using System.Runtime.Serialization;

namespace CALTADEX.Communication
{
    [Serializable]
    [DataContract]
    public class CommunicationResponse
    {
        [DataMember]
        public String ErrorDescription;
    }
}
