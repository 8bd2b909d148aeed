/*
 * Reply carrying a flat array of tag names.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class TagsReply
    {
        [DataMember(Name = "tags")]
        public string[] Tags { get; set; }
    }
}
