using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Represents a share service delete operation result.
    /// </summary>
    public class ShareServiceDeleteResult
    {
        private readonly ShareServiceResult _result;
        private readonly bool _wasRemoved;

        /// <summary>
        /// Initialize new instance of <see cref="ShareServiceDeleteResult"/> class.
        /// </summary>
        private ShareServiceDeleteResult(ShareServiceResult result, bool wasRemoved)
        {
            _result = result;
            _wasRemoved = wasRemoved;
        }

        /// <summary>
        /// Gets share service delete operation result.
        /// </summary>
        public ShareServiceResult Result { get { return _result; } }

        /// <summary>
        /// Gets a <code>True</code> value whether the share was removed.
        /// The value is available only when the <see cref="Result"/> is equal to <see cref="ShareServiceResult.Ok"/>.
        /// </summary>
        public bool WasRemoved { get { return _wasRemoved; } }

        /// <summary>
        /// Creates new ok <see cref="ShareServiceDeleteResult"/> instance.
        /// </summary>
        /// <param name="wasRemoved">Was the share removed.</param>
        /// <returns>Ok <see cref="ShareServiceDeleteResult"/> instance.</returns>
        public static ShareServiceDeleteResult Ok(bool wasRemoved)
        {
            // Ok(false) is a successful call with WasRemoved false. Check Result first, because
            // failed results also report false.
            return new ShareServiceDeleteResult(ShareServiceResult.Ok, wasRemoved);
        }

        /// <summary>
        /// Creates new failed <see cref="ShareServiceDeleteResult"/> instance.
        /// </summary>
        /// <param name="result">The result. Should be not <see cref="ShareServiceResult.Ok"/>.</param>
        /// <returns>Failed <see cref="ShareServiceDeleteResult"/> instance.</returns>
        public static ShareServiceDeleteResult Failed(ShareServiceResult result)
        {
            // Rejects Ok, so every success goes through Ok and states whether the share was
            // removed.
            DataContract.Requires(result != ShareServiceResult.Ok, "result != ShareServiceResult.Ok");
            // Failed results always carry false for WasRemoved.
            return new ShareServiceDeleteResult(result, false);
        }
    }
}
