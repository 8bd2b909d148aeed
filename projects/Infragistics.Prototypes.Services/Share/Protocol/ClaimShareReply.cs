/*
 * Data contract for the reply to a share claim, carrying the share id and last version id under
 * camel-case serialized names, plus a nested Status enumeration.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class ClaimShareReply
    {
        public enum Status
        {
            AlreadyClaimedByCurrentUser = 1,
            AlreadyClaimedByDifferentUser = 2
        }

        [DataMember(Name = "shareId")]
        public string ShareId { get; set; }

        [DataMember(Name = "lastVersionId")]
        public string LastVersionId { get; set; }
    }

}
