/*
 * Reply listing tags, each paired with its count.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class TagsCountReply
    {
        [DataMember(Name = "tags")]
        public TagCount[] Tags { get; set; } 
    }

    /// <summary>
    /// One tag with its count, mapped from "tag" and "count".
    /// </summary>
    [DataContract]
    public class TagCount
    {
        [DataMember(Name = "tag")]
        public string Tag { get; set; }

        [DataMember(Name = "count")]
        public int Count { get; set; }
    }

}
