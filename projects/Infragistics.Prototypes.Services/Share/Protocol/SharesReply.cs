/*
 * Reply listing shares. Share derives from PasswordReply, so each share's Password reads back
 * without the plain-text tag. The other fields mirror CreateShareRequest, adding the version time,
 * the project id and the design count.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class SharesReply
    {
        [DataMember(Name = "shares")]
        public Share[] Shares { get; set; }
    }

    /// <summary>
    /// Inheriting PasswordReply gives each share the tag-stripping Password getter.
    /// </summary>
    [DataContract]
    public class Share : PasswordReply
    {
        [DataMember(Name = "shareId")]
        public string ShareId { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "tags")]
        public string[] Tags { get; set; }

        [DataMember(Name = "visibility")]
        public Visibility Visibility { get; set; }

        [DataMember(Name = "device")]
        public Device Device { get; set; }

        [DataMember(Name = "kind")]
        public Kind Kind { get; set; }

        [DataMember(Name = "owner")]
        public UserInfo Owner { get; set; }

        /// <summary>
        /// The version creation time is kept as the raw string received, with no date parsing.
        /// </summary>
        [DataMember(Name = "versionCreatedAt")]
        public string VersionCreatedAt { get; set; }

        [DataMember(Name = "projectId")]
        public string ProjectId { get; set; }

        /// <summary>
        /// A count missing from the payload deserializes as 0.
        /// </summary>
        [DataMember(Name = "designCount")]
        public int DesignCount { get; set; }
    }
}
