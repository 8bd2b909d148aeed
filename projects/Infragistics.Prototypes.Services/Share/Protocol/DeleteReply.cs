/*
 * Reply reporting whether a delete succeeded, mapped from the "deleted" field.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class DeleteReply
    {
        [DataMember(Name = "deleted")]
        public bool IsDeleted { get; set; }
    }
}
