namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// The result of IThumbnailServices.GetThumbnailAsync: the rendered pixels and the options
    /// (with the rendered size) they were rendered with.
    /// </summary>
    public class ThumbnailRenderResult
    {
        public ThumbnailRenderResult(ThumbnailRenderOptions options, int[] output, bool isCanceled)
        {
            this.Options = options;
            this.Output = output;
            this.IsCanceled = isCanceled;
        }

        public ThumbnailRenderOptions Options { get; private set; }

        /// <summary>
        /// The pixels, one premultiplied ARGB32 int each, row by row; null when canceled.
        /// </summary>
        public int[] Output { get; private set; }

        /// <summary>Set when the render failed or was canceled, so there is no output.</summary>
        public bool IsCanceled { get; private set; }
    }
}
