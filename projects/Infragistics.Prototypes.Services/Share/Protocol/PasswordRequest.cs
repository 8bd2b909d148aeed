using System.Runtime.Serialization;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class PasswordRequest
    {
        /// <summary>
        /// This prefix goes on passwords that are not MD5 hashes. PasswordReply strips it again
        /// when reading.
        /// </summary>
        public const string Tag = "plain$";

        private string _password;

        [DataMember(Name = "password")]
        public string Password
        {
            get { return _password; }
            // The tag is applied in the setter, so the stored and serialized value already carries
            // it.
            set { _password = AddTag(value); }
        }

        private string AddTag(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return password;
            }

            if (MD5Hash.IsMd5Encoded(password))
            {
                //We need to remove the tag from md5 hashes because they will be added again on the back-end service
                return password.Substring(1);
            }

            // Already tagged values are kept as they are, so setting the password twice never
            // doubles the prefix.
            if (password.StartsWith(Tag))
            {
                return password;
            }

            return Tag + password;
        }
    }
}
