/*
 * Output document contract. Initialize receives the renderer factory, the report, fonts and the
 * event notifier, elements are then rendered through the inherited renderer members, and Export
 * writes the result to a stream. ExportPreferences carries string options.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using System.IO;

    using Infragistics.Reports;
    using Infragistics.Reports.Controls;
    using Infragistics.Reports.Instance;

    internal interface IDocument : IRenderableElementRenderer
    {
        void Initialize(
            IBitmapRenderingService bitmapRenderingService,
            string platform,
            IReportItemRendererFactory itemRendererFactory,
            Report report,
            IEnumerable<EmbeddedFont> embeddedFonts,
            IReportExporterEventsNotifier exporterEventsNotifier);


        IDictionary<string, string> ExportPreferences { get; set; }

        void Export(Stream targetStream);
    }
}
