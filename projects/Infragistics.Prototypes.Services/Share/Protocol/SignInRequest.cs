/*
 * Sign-in credentials; this class does not derive from PasswordRequest, so its password is sent
 * without the tag.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class SignInRequest
    {
        [DataMember(Name = "username")]
        public string Username { get; set; }
        
        [DataMember(Name = "password")]
        public string Password { get; set; }
    }
}
