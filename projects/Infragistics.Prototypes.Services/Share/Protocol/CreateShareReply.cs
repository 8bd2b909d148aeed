/*
 * Reply to share creation, returning the new share's id and the URL for running it.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class CreateShareReply
    {
        [DataMember(Name = "shareId")]
        public string ShareId { get; set; }

        [DataMember(Name = "shareRunUrl")]
        public string ShareRunUrl { get; set; }
    }
}
