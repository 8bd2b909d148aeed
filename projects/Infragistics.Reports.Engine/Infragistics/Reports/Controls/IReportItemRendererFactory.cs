namespace Infragistics.Reports.Controls
{
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Finds the renderer of an item instance on the surface the factory was made for.
    /// </summary>
    public interface IReportItemRendererFactory
    {
        IReportItemRenderer GetRenderer(IRenderableElement element);
    }
}
