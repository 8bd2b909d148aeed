namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Marks an IUiObject as interested in the IRenderContext
    /// </summary>
    public interface IRenderAware
    {
        /// <summary>
        /// Gets or sets the IRenderContext for the current IUiObject.
        /// Not all IUiObjects may be interested in this. Those that are
        /// are also expected to reset this and/or cleanup any event handlers
        /// when RenderedObject is being disposed
        /// </summary>
        IRenderContext RenderContext { get; set; }
    }
}
