using System.Net;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents Windows authentication credentials.
    /// </summary>
    public class XmlaNetworkCredential : NetworkCredential
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaNetworkCredential"/> class.
        /// </summary>
        public XmlaNetworkCredential()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaNetworkCredential"/> class.
        /// </summary>
        /// <param name="username">The user name associated with the credentials.</param>
        /// <param name="password">The password for the user name associated with the credential.</param>
        public XmlaNetworkCredential(string username, string password)
            : base(username, password)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaNetworkCredential"/> class.
        /// </summary>
        /// <param name="username">The user name associated with the credentials.</param>
        /// <param name="password">The password for the user name associated with the credential.</param>
        /// <param name="domain">The domain associated with these credentials.</param>
        public XmlaNetworkCredential(string username, string password, string domain)
            : base(username, password, domain)
        {
        }
    }
}
