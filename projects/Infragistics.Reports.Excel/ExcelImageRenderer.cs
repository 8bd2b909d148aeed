/*
 * Places a report image on an Excel worksheet as a floating picture instead of as cell content.
 * The image bytes come from one of the model's sources, or from none at all. They are drawn on the
 * UI-thread helper into a bitmap sized to the model and wrapped in a WPF Border, which supplies
 * the background and border. The resulting picture is placed over the current cell or merged
 * region. It is then queued on the document's ShapesToAdd with its ZIndex rather than added to the
 * sheet directly. If drawing fails it is retried once; a second failure gives RenderFailed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Documents.Excel;
using Infragistics.Imaging;
using Infragistics.Reports.Engine;
using Infragistics.Reports.Instance;
using Infragistics.Reports.Pdf;
using Image = System.Windows.Controls.Image;

namespace Infragistics.Reports.Excel
{
    [ItemRenderer(Platform = new[] {"XLS", "XLSX"}, ReportItemType = typeof(Reports.Instance.Image))]
    internal class ExcelImageRenderer : IReportItemRenderer
    {
        #region IReportItemRenderer implemented members

        /// <summary>
        /// Renders the image to the worksheet as a floating picture
        /// </summary>
        /// <param name="document">The document to render the image to</param>
        /// <param name="element">The image to render</param>
        /// <returns>The render result</returns>
        public RenderResult BeginRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            // Both casts must succeed; any other document or element type is reported as a failure
            // rather than thrown.
            var excelDocument = document as ExcelDocument;
            var modelImage = element as Infragistics.Reports.Instance.Image;
            if (excelDocument == null || modelImage == null)
            {
                return RenderResult.RenderFailed;
            }

            // ImageRenderingFailedException comes from DrawImageInternal when layout gives the
            // picture no usable size. The first failure is logged as a warning and retried once; a
            // second failure is logged as an error and aborts this image.
            WorksheetImage image;
            try
            {
                image = GetWorksheetImage(excelDocument, modelImage);
            }
            catch (ImageRenderingFailedException)
            {
                try
                {
                    excelDocument.Log.Warn("Unable to render image, retrying: " + modelImage);

                    // Retry rendering the image one more time before giving up.
                    image = GetWorksheetImage(excelDocument, modelImage);
                }
                catch (ImageRenderingFailedException)
                {
                    excelDocument.Log.Error("Unable to render image, failed: " + modelImage);
                    return RenderResult.RenderFailed;
                }
            }

            // Outside a table the layout manager moves to the label's cell first. Inside a table
            // the current cell is used as it stands.
            if (!excelDocument.InTable)
            {
                excelDocument.LayoutManager.AdjustCellPosition(modelImage);
            }

            // For a merged region, the bounds must be read before UnmergeRegion runs. The picture
            // then covers the whole former region while the cells themselves stay unmerged.
            if (excelDocument.LayoutManager.CurrentCell.AssociatedMergedCellsRegion != null)
            {
                image.SetBoundsInTwips(excelDocument.ActiveWorksheet, excelDocument.LayoutManager.CurrentCell.AssociatedMergedCellsRegion.GetBoundsInTwips());
                excelDocument.LayoutManager.UnmergeRegion();
            }
            else
            {
                image.SetBoundsInTwips(excelDocument.ActiveWorksheet, excelDocument.LayoutManager.CurrentCell.GetBoundsInTwips());
            }

            image.Fill = ExcelDocument.GetShapeFill(modelImage.Background);
            image.Outline = ExcelDocument.GetShapeOutline(modelImage.BorderThickness, modelImage.BorderColor);
            // The picture keeps its size and place when rows or columns are resized later.
            image.PositioningMode = ShapePositioningMode.DontMoveOrSizeWithCells;

            // The Action slot is null because a picture needs no follow-up step. Labels converted
            // to shapes use that slot to set their font.
            excelDocument.ShapesToAdd.Add(image, new Tuple<int, Action>(modelImage.ZIndex, null));

            // A successful render also returns DoNotRender. RenderFailed is used only for wrong
            // argument types or an image that failed twice.
            return RenderResult.DoNotRender;
        }

        /// <summary>
        /// No need to do anything on EndRender
        /// </summary>
        /// <param name="document">The document the image is rendered to</param>
        /// <param name="element">The rendered image</param>
        /// <returns>The render result</returns>
        public RenderResult EndRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            return RenderResult.DoNotRender;
        }
        #endregion

        #region TextSource

        // The sources are tried in order, and each later one that applies overwrites the earlier
        // result. So ImageBytes beats ImageUrl, and ImageUrl beats the embedded image. The
        // embedded image is looked up by exact name only when ImageBytes is null. If nothing
        // produced a result, GetImage runs with no path and no data, so only the background is
        // drawn.
        private static WorksheetImage GetWorksheetImage(ExcelDocument excelDocument, Reports.Instance.Image image)
        {
            WorksheetImage result = null;

            if (!string.IsNullOrEmpty(image.ImageName) && image.ImageBytes == null)
            {
                var embeddedImage = excelDocument.EmbeddedImages.Where(i => i.Name.Equals(image.ImageName)).FirstOrDefault();

                if (embeddedImage != null)
                {
                    result = GetImage(excelDocument, string.Empty, embeddedImage.ImageData, image);
                }
            }

            if (!string.IsNullOrEmpty(image.ImageUrl))
            {
                result = GetImage(excelDocument, image.ImageUrl, null, image);
            }

            if (image.ImageBytes != null)
            {
                result = GetImage(excelDocument, string.Empty, image.ImageBytes, image);
            }

            if (result == null)
            {
                result = GetImage(excelDocument, string.Empty, null, image);
            }

            return result;
        }

        // Data is downloaded only when no buffer was passed in; an empty path leaves the buffer
        // null.
        private static WorksheetImage GetImage(ExcelDocument excelDocument, string path, byte[] imageBuffer, Reports.Instance.Image modelImage)
        {
            WorksheetImage result = null;

            if (imageBuffer == null)
            {
                imageBuffer = DownloadImage(imageBuffer, path);
            }

            // result is assigned inside the callback and read after the helper call returns.
            UiThreadHelper.DoInUiThread(() =>
                                            {
                                                int backgroundColor = ExcelImageRenderer.GetBackgroundColor(modelImage);
                                                BitmapSource bitmapSource = ExcelImageRenderer.GetBitmapSource(imageBuffer, backgroundColor);
                                                // The pixel size is truncated by the int cast, for
                                                // example 100.7 px gives 100. Layout later uses the
                                                // untruncated float.
                                                WriteableBitmap image = WriteableBitmap.Create((int)modelImage.WidthInPx, (int)modelImage.HeightInPx);
                                                // The whole bitmap is pre-filled with the opaque
                                                // background. Areas the drawn image leaves
                                                // uncovered, as Clip and FitProportional can, still
                                                // show that colour.
                                                ExcelImageRenderer.DrawImageBackground(image, backgroundColor);
                                                // Clip maps to Stretch.None, FitToBox to
                                                // Stretch.Fill and FitProportional to
                                                // Stretch.Uniform.
                                                switch (modelImage.Sizing)
                                                {
                                                    case ImageSizing.Clip:
                                                        image = ExcelImageRenderer.DrawClipImage(image, bitmapSource, modelImage);
                                                        break;
                                                    case ImageSizing.FitToBox:
                                                        image = ExcelImageRenderer.DrawFitImage(image, bitmapSource, modelImage);
                                                        break;
                                                    case ImageSizing.FitProportional:
                                                        image = ExcelImageRenderer.DrawFitProportionalImage(image, bitmapSource, modelImage);
                                                        break;
                                                    default:
                                                        result = null;
                                                        break;
                                                }

                                                // The bitmap is wrapped as a PNG-encoded worksheet
                                                // image with an empty encoding property list.
                                                result = new WorksheetImage(image, new PngImageEncoder(), new List<EncodingProperty>(0));
                                            }, ex => ex);
            return result;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "If by any reason we are not able to load the image, we should be able to continue instead of failing to export")]
        private static byte[] DownloadImage(byte[] imageBuffer, string path)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                if (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        using (var client = new CachingWebClient())
                        {
                            imageBuffer = client.DownloadData(path);
                        }
                    }
                    catch (Exception)
                    {
                        imageBuffer = null;
                    }
                }
            }

            return imageBuffer;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "If by any reason we are not able to load the image, we should be able to continue instead of failing to export")]
        private static BitmapSource GetBitmapSource(byte[] imageBuffer, int backgroundColor)
        {
            WriteableBitmap result;
            try
            {
                var source = new BitmapImage();
                if (imageBuffer != null)
                {
                    using (var bufferStream = new MemoryStream(imageBuffer))
                    {
                        source.SetSource(bufferStream);
                    }
                }

                result = new WriteableBitmap(source);
            }
            catch (Exception)
            {
                result = WriteableBitmap.Create(1, 1);
                result.Pixels[0] = backgroundColor;
            }

            return result;
        }

        private static WriteableBitmap DrawClipImage(WriteableBitmap image, BitmapSource bitmapSource, Reports.Instance.Image modelImage)
        {
            return DrawImageInternal(image, modelImage, bitmapSource, Stretch.None);
        }

        private static WriteableBitmap DrawFitImage(WriteableBitmap image, BitmapSource bitmapSource, Reports.Instance.Image modelImage)
        {
            return ExcelImageRenderer.DrawImageInternal(image, modelImage, bitmapSource, Stretch.Fill);
        }

        private static WriteableBitmap DrawFitProportionalImage(WriteableBitmap image, BitmapSource bitmapSource, Reports.Instance.Image modelImage)
        {
            return ExcelImageRenderer.DrawImageInternal(image, modelImage, bitmapSource, Stretch.Uniform);
        }

        // The picture is laid out as a WPF Image inside a Border at exactly the model's pixel
        // size, and then rendered into the pre-filled bitmap.
        private static WriteableBitmap DrawImageInternal(WriteableBitmap image, Reports.Instance.Image modelImage, BitmapSource bitmapSource, Stretch stretch)
        {
            float availableWidth = GetAvailableWidth(modelImage);
            float availableHeight = GetAvailableHeight(modelImage);
            var wpfImage = new System.Windows.Controls.Image
                            {
                                Source = bitmapSource,
                                Stretch = stretch
                            };
            // Negative border thicknesses are clamped to 0 on each side independently, because WPF
            // does not accept negative thickness.
            var parent = new Border
                            {
                                BorderBrush = new SolidColorBrush(GetMediaColor(modelImage.BorderColor)),
                                BorderThickness =
                                    new System.Windows.Thickness(
                                        modelImage.BorderThickness.Left.InPixels > 0 ? modelImage.BorderThickness.Left.InPixels : 0,
                                        modelImage.BorderThickness.Top.InPixels > 0 ? modelImage.BorderThickness.Top.InPixels : 0,
                                        modelImage.BorderThickness.Right.InPixels > 0 ? modelImage.BorderThickness.Right.InPixels : 0,
                                        modelImage.BorderThickness.Bottom.InPixels > 0 ? modelImage.BorderThickness.Bottom.InPixels : 0),
                                Background = new SolidColorBrush(GetMediaColor(modelImage.Background)),
                                Child = wpfImage
                            };
            parent.Measure(new Size(availableWidth, availableHeight));
            parent.Arrange(new Rect(0, 0, availableWidth, availableHeight));
            // A layout width or height under 0.1 px means nothing can be drawn. This throws the
            // exception that makes BeginRender retry once.
            if (parent.ActualWidth < 0.1 || parent.ActualHeight < 0.1)
            {
                throw new ImageRenderingFailedException();
            }

            image.Render(parent, null);
            // Invalidate follows Render so that the bitmap's pixel buffer reflects the drawn
            // content.
            image.Invalidate();
            return image;
        }

        // The document's colour for WPF brushes.
        private static System.Windows.Media.Color GetMediaColor(Reports.Color color)
        {
            var winColor = ExcelDocument.GetWinColor(color);
            // All four channels are copied, so a transparent model colour becomes a transparent
            // brush.
            return System.Windows.Media.Color.FromArgb(winColor.A, winColor.R, winColor.G, winColor.B);
        }

        private static int GetBackgroundColor(Reports.Instance.Image modelImage)
        {
            System.Drawing.Color color = ExcelDocument.GetWinColor(modelImage.Background);
            // The colour is packed as a 32-bit ARGB int with alpha forced to fully opaque, and the
            // model's own alpha is discarded. Red (255,0,0) gives -16777216 + 16711680 = -65536.
            return -16777216 + (color.R << 16) + (color.G << 8) + color.B;
        }

        private static void DrawImageBackground(WriteableBitmap image, int color)
        {
            for (int i = 0; i < image.Pixels.Length; i++)
            {
                image.Pixels[i] = color;
            }
        }

        // Returns the model width unchanged as the layout size; the height helper below does the
        // same.
        private static float GetAvailableWidth(Reports.Instance.Image image)
        {
            return (float)image.WidthInPx;
        }

        private static float GetAvailableHeight(Reports.Instance.Image image)
        {
            return (float)image.HeightInPx;
        }
        #endregion
    }

    /// <summary>
    /// This exception is thrown only by DrawImageInternal, and BeginRender catches it to decide
    /// between retrying and failing.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic", Justification = "It's internal to the exporter mechanism and not intended to be consumed by users")]
    internal class ImageRenderingFailedException : Exception
    {
    }
}
