/*
 * Generic envelope pairing an integer status with a typed data payload.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class StatusReply<T>
    {
        [DataMember(Name = "status")]
        public int Status { get; set; }

        [DataMember(Name = "data")]
        public T Data { get; set; }

        /// <summary>
        /// RequestId has no DataMember attribute, so the data contract serializer neither reads nor
        /// writes it.
        /// </summary>
        public string RequestId { get; set; }
    }


}
