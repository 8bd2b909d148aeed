/*
 * Builds the share server's URLs. Web pages (home, sign-in help, registration, share landing,
 * community user page) hang directly off the base address, while API endpoints go under the api/1
 * prefix. The base starts as the production or development server, chosen by
 * DeploymentConfig.IsProduction, and can be replaced through ShareServerUrl. Every getter reads
 * the current base, so a change affects all URLs built afterwards.
 */
using System;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class ShareServerConfig
    {
        /// <summary>
        /// Inserted before every API path but not before the web-page URLs.
        /// </summary>
        private const string _ApiCallsPrefix = "api/1";

        /// <summary>
        /// Default base, picked by the deployment flag when an instance is created.
        /// </summary>
        private Uri _ShareServerUrl = DeploymentConfig.IsProduction
                                          ? new Uri("https://share.example/")
                                          : new Uri("https://dev.share.example/");

        public Uri ShareServerUrl
        {
            get { return this._ShareServerUrl; }
            // In production, every "http:" in AbsoluteUri is replaced with "https:", so an http
            // base is stored with the https scheme; outside production the value is stored
            // unchanged.
            set
            {
                if (DeploymentConfig.IsProduction)
                {
                    this._ShareServerUrl = new Uri(value.AbsoluteUri.Replace("http:", "https:"));
                }
                else
                {
                    this._ShareServerUrl = value;
                }
            }
        }

        /// <summary>
        /// Web page under the base address, not under the API prefix.
        /// </summary>
        public Uri ShareServerUserHomeUrl
        {
            get { return this._ShareServerUrl.Combine("home"); }
        }

        public Uri ShareServerSignInTroubleUrl
        {
            get { return this._ShareServerUrl.Combine("account/forgot-password"); }
        }

        public Uri ShareServerRegisterUrl
        {
            get { return this._ShareServerUrl.Combine("account/register"); }
        }

        /// <summary>
        /// shareId goes into the path unescaped, so it is expected to be URL-safe already.
        /// </summary>
        public Uri GetShareLandingUrl(string shareId)
        {
            return this._ShareServerUrl.Combine(string.Format("share/{0}", shareId));
        }

        public Uri GetPrototypeThumbUrl(string shareId)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("shares/{0}/thumbs/default.png", shareId));
        }

        /// <summary>
        /// designIndex is formatted as a plain integer, so index 3 gives
        /// shares/{id}/thumbs/i/3.png.
        /// </summary>
        public Uri GetPrototypeThumbUrl(string shareId, int designIndex)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("shares/{0}/thumbs/i/{1}.png", shareId, designIndex));
        }

        /// <summary>
        /// Single tiles image used as the thumbnail of a shared screenpart library.
        /// </summary>
        public Uri GetScreenpartLibraryThumbUrl(string shareId)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("shares/{0}/thumbs/tiles.png", shareId));
        }

        public Uri GetShare(string shareId)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("shares/{0}", shareId));
        }

        public Uri GetShares()
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine("shares");
        }

        /// <summary>
        /// Usernames are escaped with Uri.EscapeDataString so they stay one path segment; "a b"
        /// becomes "a%20b" and a slash becomes %2F.
        /// </summary>
        public Uri GetUserTags(string username)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("users/{0}/tags", Uri.EscapeDataString(username)));
        }

        public Uri GetUserInfo(string username)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("users/{0}", Uri.EscapeDataString(username)));
        }

        public Uri GetCommunityTags()
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(@"/shares/tags");
        }

        public Uri GetSignIn()
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine("account/login");
        }

        /// <summary>
        /// Adds favorites=0 to the query; GetUserSharesAndFavorites builds the same path without
        /// it.
        /// </summary>
        public Uri GetUserShares(string username)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("users/{0}/shares?favorites=0", Uri.EscapeDataString(username)));
        }

        public Uri GetUserSharesAndFavorites(string username)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("users/{0}/shares", Uri.EscapeDataString(username)));
        }

        /// <summary>
        /// Claim endpoint: the share's owner resource.
        /// </summary>
        public Uri GetClaimShare(string shareId)
        {
            return
                this._ShareServerUrl.Combine(_ApiCallsPrefix)
                    .Combine(string.Format("shares/{0}/owner", shareId));
        }

        /// <summary>
        /// Community web page, not under the API prefix; the username is escaped the same way as in
        /// the API calls.
        /// </summary>
        public Uri CommunityUserSharesUrl(string username)
        {
            return
                this._ShareServerUrl.Combine(string.Format("community/user/{0}", Uri.EscapeDataString(username)));
        }
    }
}
