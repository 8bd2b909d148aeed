namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Enumerates the priorities that a client application may request that the thumbnail service 
    /// should give to carrying out a given thumbnail requrest.
    /// </summary>
    /// <remarks>
    /// The ordering of these values is significant. For instance, a thumbnail that is specified with priority = Normal
    /// will be returned from the server only after all previous high priority images have been rendered.
    /// </remarks>
    public enum ThumbnailPriority
    {
        /// <summary>
        /// This thumbnail will be render when other things in the queue are done.
        /// </summary>
        Normal,

        /// <summary>
        /// This thumbnail is desired immediately, ahead of other in-flight requests.
        /// </summary>
        Interactive,

        /// <summary>
        /// This renderer currently doesn't support jumping the line
        /// </summary>
        Max,
        High,
        Low
    }
}
