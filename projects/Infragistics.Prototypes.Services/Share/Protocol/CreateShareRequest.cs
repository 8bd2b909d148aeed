/*
 * Request contracts for creating a share. CreateShareRequest inherits PasswordRequest, so
 * assigning Password adds the plain-text tag before serialization. The request nests three small
 * contracts: CreateShareOptions holds display flags, UserInfo describes the owner, and
 * SocialProfile holds that owner's avatar. Each property is sent under the camel-case name in its
 * DataMember attribute, not under its C# name.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class CreateShareRequest : PasswordRequest
    {
        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "tags")]
        public string[] Tags { get; set; }

        /// <summary>
        /// Visibility, Kind and Device are types declared elsewhere; they serialize with this
        /// request under the names shown.
        /// </summary>
        [DataMember(Name = "visibility")]
        public Visibility Visibility { get; set; }

        [DataMember(Name = "kind")]
        public Kind Kind { get; set; }

        /// <summary>
        /// The owner is sent as a full UserInfo object, not as the username string that
        /// ClaimShareRequest sends.
        /// </summary>
        [DataMember(Name = "owner")]
        public UserInfo Owner { get; set; }

        [DataMember(Name = "shareKey")]
        public string ShareKey { get; set; }

        [DataMember(Name = "device")]
        public Device Device { get; set; }

        /// <summary>
        /// Three independent flags for code, highlight and notes; a bool the caller does not set
        /// serializes as false.
        /// </summary>
        [DataMember(Name="options")]
        public CreateShareOptions Options { get; set; }

        [DataMember(Name = "homeThumb")]
        public string HomeThumb { get; set; }

        [DataMember(Name = "designsThumbs")]
        public string[] DesignsThumbs { get; set; }

        [DataMember(Name = "projectId")]
        public string ProjectId { get; set; }

        [DataMember(Name = "indigoVersion")]
        public string IndigoVersion { get; set; }

        [DataMember(Name = "viewport")]
        public string Viewport { get; set; }
    }

    [DataContract]
    public class CreateShareOptions
    {
        [DataMember(Name = "code")]
        public bool Code { get; set; }

        [DataMember(Name = "highlight")]
        public bool Highlight { get; set; }

        [DataMember(Name = "notes")]
        public bool Notes { get; set; }
    }

    /// <summary>
    /// Owner description shared by requests and by Share replies, with an optional social profile.
    /// </summary>
    [DataContract]
    public class UserInfo
    {
        [DataMember(Name = "username")]
        public string Username { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "socialProfile")]
        public SocialProfile SocialProfile { get; set; }
    }

    [DataContract]
    public class SocialProfile
    {
        [DataMember(Name = "avatarUrl")]
        public string AvatarUrl { get; set; }

        /// <summary>
        /// The C# property is AvatarType, but it is serialized under the name "avatar", so the
        /// property name and the wire name differ.
        /// </summary>
        [DataMember(Name = "avatar")]
        public string AvatarType { get; set; }
    }
}
