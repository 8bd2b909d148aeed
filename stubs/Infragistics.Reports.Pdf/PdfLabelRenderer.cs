// Stands in for Infragistics.Reports.Pdf's label renderer: a label becomes a text of the PDF writer at the label's place and size, with its font (TrueType), colours, borders, paddings and alignment.
namespace Infragistics.Reports.Pdf
{
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Instance;
    using Infragistics.Reports.Instance.Property;
    using Writer = Infragistics.Documents.Reports;

    [ItemRenderer(Platform = new[] { PdfDocument.Pdf }, ReportItemType = typeof(Label))]
    internal class PdfLabelRenderer : IReportItemRenderer
    {
        private static readonly Writer.Report.Alignment[] Horizontal = { Writer.Report.Alignment.Left, Writer.Report.Alignment.Center, Writer.Report.Alignment.Right, Writer.Report.Alignment.Justify };
        private static readonly Writer.Report.Alignment[] Vertical = { Writer.Report.Alignment.Top, Writer.Report.Alignment.Middle, Writer.Report.Alignment.Bottom };

        public RenderResult BeginRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            var pdfDocument = document as PdfDocument;
            var label = element as Label;
            if (pdfDocument == null || label == null)
            {
                return RenderResult.RenderFailed;
            }

            if (!label.Visible)
            {
                return RenderResult.DoNotRender;
            }

            var place = pdfDocument.GetPlace(label);
            var text = pdfDocument.Page.AddText((float)place.X, (float)place.Y, 0);
            text.Width = new Writer.Report.FixedWidth(PdfDocument.ToPoints(label.WidthInPx));
            text.Height = new Writer.Report.FixedHeight(PdfDocument.ToPoints(label.HeightInPx));
            var background = PdfDocument.GetColor(label.Background);
            if (background.A != 0)
            {
                text.Background = new Writer.Report.Background(background);
            }

            text.Borders = PdfDocument.GetBorders(label.BorderColor, label.BorderThickness);
            text.Paddings = new Writer.Report.Paddings((float)label.Padding.Left.InPoints, (float)label.Padding.Right.InPoints, (float)label.Padding.Top.InPoints, (float)label.Padding.Bottom.InPoints);
            text.Alignment = new Writer.Report.TextAlignment(Horizontal[(int)label.HorizontalTextAlignment], Vertical[(int)label.VerticalTextAlignment]);

            var style = (label.FontWeight == FontWeight.Bold ? Writer.Graphics.FontStyle.Bold : Writer.Graphics.FontStyle.Regular)
                | (label.FontStyle == FontStyle.Italic ? Writer.Graphics.FontStyle.Italic : Writer.Graphics.FontStyle.Regular)
                | (label.TextDecoration == TextDecoration.Underline ? Writer.Graphics.FontStyle.Underline : Writer.Graphics.FontStyle.Regular);
            var size = label.FontSize.InPoints > 0 ? (float)label.FontSize.InPoints : 10f;
            var brush = new Writer.Graphics.SolidColorBrush(PdfDocument.GetColor(label.Foreground));
            text.AddContent(label.Text ?? string.Empty, new Writer.Report.Text.Style(pdfDocument.GetFont(label.FontFamily, size, style), brush));
            return RenderResult.DoNotRender;
        }

        public RenderResult EndRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            return RenderResult.DoNotRender;
        }
    }
}
