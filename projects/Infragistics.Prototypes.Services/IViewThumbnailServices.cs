namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Contains methods relating to the rendering of a thumbnail for a view 
    /// </summary>
    /// <typeparam name="TCallbackResult"> The callback result type </typeparam>
    public interface IViewThumbnailServices<TCallbackResult>
    {
        /// <summary>
        /// Gets the thumbnail of a <paramref name="designEntity"/> given a <paramref name="designDocId"/>
        /// </summary>
        /// <param name="designDocId"> The unique identifier for this design document </param>
        /// <param name="designEntity"> The design entity to get a thumbnail from </param>
        /// <param name="options"> Defines whether a new thumbnail should be rendered or not </param>
        /// <param name="callback"> Async callback containing the thumbnail data </param>
        void Get(
            object designDocId,
            object designEntity,
            ViewThumbnailRenderOptions options,
            AsyncCallback<TCallbackResult> callback);
    }
}
