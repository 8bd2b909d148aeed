namespace Infragistics.Prototypes.Services
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Ide;
    using Infragistics.Prototypes.Model.Views;
    using System;
    using System.Windows;
    using System.Windows.Interactivity;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides services to request renders of a given object.
    /// </summary>
    public interface IThumbnailServices
    {
        /// <summary>
        /// Gets or sets the URI path to referencing the server used for on demand rendering of the document references.
        /// </summary>
        /// <remarks>A null or empty set value indicates that the server which hosts the url from which the shell loaded is the same as the server
        /// that processes requests for the thumbnailer</remarks>
        Uri ServerUri { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is server side thumbnails enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is server side thumbnails enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsServerSideThumbnailsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cache enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is cache enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsCacheEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is memory cache enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is memory cache enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsMemoryCacheEnabled { get; set; }

        /// <summary>
        /// Adds the specified thumbnail to the cache using the document reference of this thumbnail, used for cropping and resizing, source and last modified time of its content
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="options">The options.</param>
        /// <param name="source">The source.</param>
        /// <param name="lastModificationTime">The last modification time.</param>
        void AddThumbnail(DocRef reference, ThumbnailRenderOptions options, ImageSource source, DateTime lastModificationTime);

        /// <summary>
        /// Renders the element provided to the specified writeablebitmap buffer, behaving like ImageBrush or DrawingBrush rendering,
        /// it maps the bounds of the element to the complete bitmap.
        /// </summary>
        void RenderElement(UIElement element, WriteableBitmap bitmap);

        /// <summary>
        /// Renders the element to the specified write able bitmap at the given bounds, behaves like the RenderTargetBitmap renderer,
        /// or VisualBrush which renders the visual tree provided at a specific offset
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <param name="element">The element.</param>
        /// <param name="bitmap">The bitmap.</param>
        void RenderElement(Rect bounds, UIElement element, WriteableBitmap bitmap);

        /// <summary>
        /// Renders the element to the specified write able bitmap at the given bounds, behaves like the RenderTargetBitmap renderer,
        /// or VisualBrush which renders the visual tree provided at a specific offset
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <param name="element">The element.</param>
        /// <param name="bitmap">The bitmap.</param>
        void RenderElement(Rect bounds, UIElement element, WriteableBitmap bitmap, AsyncCallback<WriteableBitmap> callback);

        /// <summary>
        /// Clears all cached thumbnails for the given reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        void ClearThumbnails(DocRef reference);

        /// <summary>
        /// Updates the thumbnails found for the given reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        void UpdateThumbnails(DocRef reference);

        /// <summary>
        /// Calculates the appropriate size to cache the given size.
        /// </summary>
        /// <param name="contentWidth">The content width.</param>
        /// <param name="contentHeight">The content height.</param>
        /// <returns></returns>
        Size GetThumbnailSize(int contentWidth, int contentHeight, double ratio = 16.0 / 12.0, int minHeight = 128, int heightIncrement = 256, int maxHeight = 768);

        /// <summary>
        /// Loads the thumbnail corresponding to the reference and options provided returning the results in asynchronously via a task.
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        Task<byte[]> GetThumbnailBytes(DocRef reference, ThumbnailRenderOptions options);

        /// <summary>
        /// Gets the thumbnail for the reference provided using the render options specified.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="renderOptions">The render options.</param>
        /// <returns></returns>
        ImageSource GetThumbnail(DocRef reference, ThumbnailRenderOptions renderOptions);

        /// <summary>
        /// Loads the thumbnail for the reference provided into the bitmap provided, which is marked as waiting, updated and
        /// available (or canceled) as the render goes.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="options">The options.</param>
        /// <param name="bitmap">The bitmap.</param>
        void LoadThumbnail(DocRef reference, ThumbnailRenderOptions options, BitmapSource bitmap);

        /// <summary>
        /// Renders the document provided on the client, bypassing the caches, and calls back with its pixels.
        /// </summary>
        /// <param name="document">The document, usually a detached copy of the one being edited.</param>
        /// <param name="options">The render options.</param>
        /// <param name="renderCallback">Called with the rendered pixels, or with a canceled result if the render failed.</param>
        void GetThumbnailAsync(IDocument document, ThumbnailRenderOptions options, Action<ThumbnailRenderResult> renderCallback);

        /// <summary>
        /// Gets the server thumbnail path.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        Uri GetServerThumbnailUri(DocRef reference, ThumbnailRenderOptions options);
    }
}
