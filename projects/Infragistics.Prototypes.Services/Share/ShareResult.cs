using System;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Represents the share result.
    /// </summary>
    public struct ShareResult
    {
        /// <summary>
        /// As a struct, default(ShareResult) has both ShareId and ShareUri null. The constructor
        /// checks neither value.
        /// </summary>
        private readonly string _shareId;
        private readonly Uri _shareUri;

        /// <summary>
        /// Ctor;
        /// </summary>
        /// <param name="shareId">The id of the share.</param>
        /// <param name="shareUri">The share URI.</param>
        public ShareResult(string shareId, Uri shareUri)
        {
            _shareId = shareId;
            _shareUri = shareUri;
        }

        /// <summary>
        /// Gets the id of the share.
        /// </summary>
        public string ShareId
        {
            get { return _shareId; }
        }

        /// <summary>
        /// Gets the share URI.
        /// </summary>
        public Uri ShareUri
        {
            get { return _shareUri; }
        }
    }
}
