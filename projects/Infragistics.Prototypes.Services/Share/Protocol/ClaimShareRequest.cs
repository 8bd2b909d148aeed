/*
 * Request body for claiming a share: it inherits the tagged Password from PasswordRequest and adds
 * the owner, share key and project id.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class ClaimShareRequest : PasswordRequest
    {
        [DataMember(Name = "owner")]
        public string Owner { get; set; }

        [DataMember(Name = "shareKey")]
        public string ShareKey { get; set; }

        [DataMember(Name = "projectId")]
        public string ProjectId { get; set; }
    }
}
