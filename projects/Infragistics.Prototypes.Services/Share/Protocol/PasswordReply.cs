/*
 * Reply base whose Password getter undoes the tagging that PasswordRequest applies. The raw value
 * is stored as received, and the tag is stripped only when the value is read.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol

{

    [DataContract]
    public class PasswordReply
    {
        private string _password;

        [DataMember(Name = "password")]
        public string Password
        {
            // The getter strips the tag, so "plain$abc" reads back as "abc".
            get { return RemoveTag(_password); }
            set { _password = value; }
        }

        private string RemoveTag(string password)
        {
            // Null, empty and MD5-encoded values are returned untouched.
            if (string.IsNullOrEmpty(password) || Extensions.MD5Hash.IsMd5Encoded(password))
            {
                return password;
            }

            if (password.StartsWith(PasswordRequest.Tag))
            {
                return password.Substring(PasswordRequest.Tag.Length);
            }

            //Don't remove the ending '$' because user might als have entered a '$' as part of the passwordText
            return password;
        }
    }
}
