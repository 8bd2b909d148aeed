// Stands in for Infragistics.Reports.Pdf's horizontal line renderer: a horizontal line becomes a line of the PDF writer across the item's width, in its colour, thickness and style.
namespace Infragistics.Reports.Pdf
{
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Instance;
    using Writer = Infragistics.Documents.Reports;

    [ItemRenderer(Platform = new[] { PdfDocument.Pdf }, ReportItemType = typeof(HorizontalLine))]
    internal class PdfHorizontalLineRenderer : IReportItemRenderer
    {
        private static readonly Writer.Graphics.DashStyle[] DashStyles = { Writer.Graphics.DashStyle.Solid, Writer.Graphics.DashStyle.Dash, Writer.Graphics.DashStyle.Dot };

        public RenderResult BeginRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            var pdfDocument = document as PdfDocument;
            var line = element as HorizontalLine;
            if (pdfDocument == null || line == null)
            {
                return RenderResult.RenderFailed;
            }

            var definition = line.RelatedHorizontalLine;
            if (!line.Visible || definition == null)
            {
                return RenderResult.DoNotRender;
            }

            // The line runs through the middle of the item's height (its thickness).
            var place = pdfDocument.GetPlace(line);
            var shape = pdfDocument.Page.AddLine();
            shape.X1 = (float)place.X;
            shape.X2 = shape.X1 + PdfDocument.ToPoints(line.WidthInPx);
            shape.Y1 = shape.Y2 = (float)place.Y + PdfDocument.ToPoints(line.HeightInPx) / 2;
            shape.Pen = new Writer.Graphics.Pen(PdfDocument.GetColor(definition.LineColor), (float)definition.LineThickness.InPoints, DashStyles[(int)definition.LineStyle]);
            return RenderResult.DoNotRender;
        }

        public RenderResult EndRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            return RenderResult.DoNotRender;
        }
    }
}
