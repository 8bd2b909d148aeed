// Stands in for Infragistics.Reports.Pdf's PdfDocument, the engine's PDF rendering surface: every page of the processed report becomes a page of a report of the PDF/XPS writer (068), its items drawn at their places by the renderers here, and the writer publishes it as PDF.
namespace Infragistics.Reports.Pdf
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using Infragistics.Reports.Controls;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Instance;
    using Writer = Infragistics.Documents.Reports;

    [PartCreationPolicy(CreationPolicy.NonShared)]
    [RenderingSurface(Platform = new[] { PdfDocument.Pdf }, ReportVisitor = typeof(NonPagedReportVisitor))]
    internal sealed class PdfDocument : Document
    {
        internal const string Pdf = "PDF";

        // The origins, in pixels on the page, of the items being rendered: an item's place is relative to its parent's.
        private readonly Stack<System.Windows.Point> _origins = new Stack<System.Windows.Point>();
        private Writer.Report.Report _writer;

        internal Writer.Report.Section.ISectionPage Page { get; private set; }

        internal IEnumerable<EmbeddedImage> EmbeddedImages { get; private set; }

        public override void Initialize(IBitmapRenderingService bitmapRenderingService, string platform, IReportItemRendererFactory itemRendererFactory, Report report, IEnumerable<EmbeddedFont> embeddedFonts, IReportExporterEventsNotifier exporterEventsNotifier)
        {
            base.Initialize(bitmapRenderingService, platform, itemRendererFactory, report, embeddedFonts, exporterEventsNotifier);
            this._writer = new Writer.Report.Report();
            this.EmbeddedImages = report.EmbeddedImages;
        }

        public override void Export(Stream targetStream)
        {
            UiThreadHelper.DoInUiThread(() => this._writer.Publish(targetStream, Writer.Report.FileFormat.PDF), ex => ex);
        }

        public override RenderResult BeginRender(IRenderableElement element)
        {
            var item = (ReportItem)element;
            var page = item as Instance.Page;
            if (page != null)
            {
                // A section of its own for every page: the writer numbers only the pages after a section's first, and the
                // report's pages carry their own numbers.
                this._origins.Clear();
                this.Page = this._writer.AddSection().AddPage(ToPoints(page.WidthInPx), ToPoints(page.HeightInPx));
            }

            var result = base.BeginRender(element);
            var origin = this.Origin;
            this._origins.Push(new System.Windows.Point(origin.X + item.PositionXInPx, origin.Y + item.PositionYInPx));
            return result;
        }

        public override RenderResult EndRender(IRenderableElement element)
        {
            this._origins.Pop();
            return base.EndRender(element);
        }

        // Items are drawn onto the writer's page by their renderers, so nothing is left to place or record here.
        internal override void PlaceRenderedElement(ReportItem item, object element)
        {
        }

        internal override void AddToRenderedItems(ReportItem item, object rendered)
        {
        }

        internal static float ToPoints(double pixels)
        {
            return (float)new Measure(pixels, Unit.Pixels).InPoints;
        }

        internal static Writer.Graphics.Color GetColor(Color color)
        {
            var value = Utilities.ParseColor(color.Value);
            return new Writer.Graphics.Color(value.A, value.R, value.G, value.B);
        }

        // A pen for a border side; none where the side is thinner than 0.01pt or its colour is transparent.
        internal static Writer.Graphics.Pen GetPen(Color color, Measure width)
        {
            var penColor = GetColor(color);
            return width.InPoints < 0.01 || penColor.A == 0 ? null : new Writer.Graphics.Pen(penColor, (float)width.InPoints);
        }

        internal static Writer.Report.Borders GetBorders(Color color, Thickness thickness)
        {
            return new Writer.Report.Borders(GetPen(color, thickness.Left), GetPen(color, thickness.Right), GetPen(color, thickness.Top), GetPen(color, thickness.Bottom));
        }

        // The top left corner of the item being rendered, in points on the page.
        internal System.Windows.Point GetPlace(ReportItem item)
        {
            var origin = this.Origin;
            return new System.Windows.Point(ToPoints(origin.X + item.PositionXInPx), ToPoints(origin.Y + item.PositionYInPx));
        }

        // The TrueType font of a family: an embedded font of that name, else the font named alone, which the writer reads from the system's file of that name, else DejaVu Sans; either is embedded (subset) in the PDF.
        internal Writer.Graphics.Font GetFont(string family, float size, Writer.Graphics.FontStyle style)
        {
            family = family ?? string.Empty;
            var embedded = this.EmbeddedFonts == null ? null : this.EmbeddedFonts.FirstOrDefault(f => string.Equals(f.FontFamily, family, StringComparison.OrdinalIgnoreCase) && f.Data != null);
            if (embedded != null)
            {
                return new Writer.Graphics.Font(family, size, style, embedded.Data);
            }

            var font = new Writer.Graphics.Font(family, size, style);
            font.Preferences.Embed = true;
            font.Preferences.Subset = true;
            return font;
        }

        private System.Windows.Point Origin
        {
            get { return this._origins.Count == 0 ? new System.Windows.Point() : this._origins.Peek(); }
        }
    }
}
