/*
 * Sign-in reply holding the session token and a minimal user profile.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class SignInReply
    {
        [DataMember(Name = "token")]
        public string Token { get; set; }

        [DataMember(Name = "profile")]
        public UserProfile Profile { get; set; }
    }

    /// <summary>
    /// Profile with a username and display name only, unlike UserInfo, which also carries a social
    /// profile.
    /// </summary>
    [DataContract]
    public class UserProfile
    {
        [DataMember(Name = "username")]
        public string Username { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }
    }
}
