/*
 * Share-delete reply mapping the "deleted" field to Deleted.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class DeleteShareReply
    {
        [DataMember(Name = "deleted")]
        public bool Deleted { get; set; } 
    }
}
