// Stands in for Infragistics.Reports.Pdf's image renderer: an image becomes a site of the PDF writer at the item's place and size (its background and borders) holding the picture, sized as the item's sizing asks.
namespace Infragistics.Reports.Pdf
{
    using System;
    using System.IO;
    using System.Linq;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Instance;
    using Writer = Infragistics.Documents.Reports;

    [ItemRenderer(Platform = new[] { PdfDocument.Pdf }, ReportItemType = typeof(Image))]
    internal class PdfImageRenderer : IReportItemRenderer
    {
        public RenderResult BeginRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            var pdfDocument = document as PdfDocument;
            var image = element as Image;
            if (pdfDocument == null || image == null)
            {
                return RenderResult.RenderFailed;
            }

            if (!image.Visible)
            {
                return RenderResult.DoNotRender;
            }

            var place = pdfDocument.GetPlace(image);
            float width = PdfDocument.ToPoints(image.WidthInPx), height = PdfDocument.ToPoints(image.HeightInPx);
            var site = pdfDocument.Page.AddSite((float)place.X, (float)place.Y, 0);
            site.Width = new Writer.Report.FixedWidth(width);
            site.Height = new Writer.Report.FixedHeight(height);
            var background = PdfDocument.GetColor(image.Background);
            if (background.A != 0)
            {
                site.Background = new Writer.Report.Background(background);
            }

            site.Borders = PdfDocument.GetBorders(image.BorderColor, image.BorderThickness);
            var picture = GetPicture(pdfDocument, image);
            if (picture == null || picture.Width == 0 || picture.Height == 0)
            {
                // A picture that can't be had leaves the item's background and borders.
                return RenderResult.DoNotRender;
            }

            // Fit to box stretches the picture over the item; fit proportional scales it to fit, and clip keeps its size, both
            // centred and cut at the item's edges.
            float pictureWidth = PdfDocument.ToPoints(picture.Width), pictureHeight = PdfDocument.ToPoints(picture.Height);
            float scale = image.Sizing == ImageSizing.FitProportional ? Math.Min(width / pictureWidth, height / pictureHeight) : 1;
            pictureWidth = image.Sizing == ImageSizing.FitToBox ? width : pictureWidth * scale;
            pictureHeight = image.Sizing == ImageSizing.FitToBox ? height : pictureHeight * scale;
            var content = site.AddImage(picture, (width - pictureWidth) / 2, (height - pictureHeight) / 2, 0);
            content.Width = new Writer.Report.FixedWidth(pictureWidth);
            content.Height = new Writer.Report.FixedHeight(pictureHeight);
            return RenderResult.DoNotRender;
        }

        public RenderResult EndRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            return RenderResult.DoNotRender;
        }

        // The picture's bytes, else the one it names from the web, else the report's embedded image of its name; null when none
        // is there or it can't be read.
        private static Writer.Graphics.Image GetPicture(PdfDocument document, Image image)
        {
            var bytes = image.ImageBytes;
            var url = image.ImageUrl ?? string.Empty;
            if (bytes == null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                try
                {
                    using (var client = new CachingWebClient())
                    {
                        bytes = client.DownloadData(url);
                    }
                }
                catch (System.Net.WebException)
                {
                    bytes = null;
                }
            }

            var embedded = document.EmbeddedImages == null ? null : document.EmbeddedImages.FirstOrDefault(i => i.Name == image.ImageName);
            bytes = bytes ?? (embedded == null ? null : embedded.ImageData);
            try
            {
                return bytes == null ? null : new Writer.Graphics.Image(new MemoryStream(bytes));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
