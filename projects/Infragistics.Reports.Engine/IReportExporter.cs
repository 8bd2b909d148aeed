/*
 * Exporter contract with two forms of Export. The callback form returns an exporter object, which
 * can later be passed to CancelExport. The other form returns nothing.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using System.IO;
    using Infragistics.Reports.Controls;

    internal interface IReportExporter
    {
        IReportExporter Export(IBitmapRenderingService bitmapRenderingService, Stream targetStream, string renderingFormat, ExportCallback callback, IEnumerable<EmbeddedFont> embeddedFonts, int totalPages);
        void Export(IBitmapRenderingService bitmapRenderingService, Stream targetStream, string renderingFormat, IEnumerable<EmbeddedFont> embeddedFonts, int totalPages);

        void CancelExport(IReportExporter exporter);
    }
}
