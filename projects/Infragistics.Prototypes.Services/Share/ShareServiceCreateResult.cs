using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Represents a share service create operation result.
    /// </summary>
    public class ShareServiceCreateResult
    {
        private readonly ShareServiceResult _result;
        private readonly string _shareId;

        /// <summary>
        /// Initialize new instance of <see cref="ShareServiceCreateResult"/> class.
        /// </summary>
        private ShareServiceCreateResult(ShareServiceResult result, string shareId)
        {
            _result = result;
            _shareId = shareId;
        }

        /// <summary>
        /// Gets share service create operation result.
        /// </summary>
        public ShareServiceResult Result { get { return _result; } }

        /// <summary>
        /// Gets share id.
        /// </summary>
        public string ShareId { get { return _shareId; } }

        /// <summary>
        /// Creates new ok <see cref="ShareServiceCreateResult"/> instance.
        /// </summary>
        /// <returns>Ok <see cref="ShareServiceCreateResult"/> instance.</returns>
        public static ShareServiceCreateResult Ok(string shareId)
        {
            // shareId is passed through unchecked.
            return new ShareServiceCreateResult(ShareServiceResult.Ok, shareId);
        }

        /// <summary>
        /// Creates new failed <see cref="ShareServiceCreateResult"/> instance.
        /// </summary>
        /// <param name="result">The result. Should be not <see cref="ShareServiceResult.Ok"/>.</param>
        /// <returns>Failed <see cref="ShareServiceCreateResult"/> instance.</returns>
        public static ShareServiceCreateResult Failed(ShareServiceResult result)
        {
            // Rejects Ok, so a failed result never claims success. ShareId is always null for
            // failed results.
            DataContract.Requires(result != ShareServiceResult.Ok, "result != ShareServiceResult.Ok");
            return new ShareServiceCreateResult(result, null);
        }
    }
}
