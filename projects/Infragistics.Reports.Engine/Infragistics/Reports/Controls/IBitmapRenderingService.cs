namespace Infragistics.Reports.Controls
{
    using System.IO;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Renders an item instance as a bitmap (PNG), for the export formats that can't draw the item themselves.
    /// </summary>
    public interface IBitmapRenderingService
    {
        Stream RenderToBitmap(ReportItem item);
    }
}
