namespace Infragistics.Reports.Render
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Presentation;
    using Infragistics.Reports.Instance;
    using DataObject = Infragistics.Models.Data.DataObject;
    using Image = Infragistics.Reports.Instance.Image;
    using Label = Infragistics.Reports.Instance.Label;
    using Page = Infragistics.Reports.Instance.Page;

    /// <summary>
    /// The styles with which the viewer's DataRenderer turns a processed report page into WPF elements: a white canvas of the
    /// page's size holding its sections, tables and records as canvases, labels as text blocks, images as pictures and lines as
    /// lines, each at the
    /// position the engine gave it within its container.
    /// </summary>
    internal static class ViewerBindings
    {
        public static readonly DataType DataTypeInstance = new DataType(typeof(ViewerBindings).Namespace, typeof(ViewerBindings).Name, DataTypeKind.Class, typeof(ViewerBindings), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            var pageContent = new DataBindingGroup<Page, Canvas>(new DataBindingDefinition[0]);
            var member = new DataBindings(DataTypeInstance, "PageContent", typeof(Page), typeof(Canvas), () => pageContent);
            DataObjectImpl.SetMetadataCapacity(member, 1);
            DataObjectImpl.AddMetadata(member, new StylePartMetadata { CreateInstance = (model, context) => Draw((Page)model, EmbeddedImagesOf(context)) });
            collection.Add(member);
        }

        /// <summary>
        /// The renderer of the viewer's pages: it holds the report whose pages it draws, where their embedded images are.
        /// </summary>
        internal sealed class PageRenderer : DataRenderer
        {
            public Report Report { get; set; }
        }

        private static System.Collections.Generic.IEnumerable<EmbeddedImage> EmbeddedImagesOf(IRenderContext context)
        {
            var bindingContext = context as DataRendererBindingContext;
            var renderer = bindingContext == null ? null : bindingContext.Renderer as PageRenderer;
            return renderer == null || renderer.Report == null ? null : renderer.Report.EmbeddedImages;
        }

        /// <summary>
        /// The element showing a report item and what it holds; its images are found in its bytes, at their address or
        /// among the report's embedded images.
        /// </summary>
        internal static FrameworkElement Draw(ReportItem item, System.Collections.Generic.IEnumerable<EmbeddedImage> embeddedImages)
        {
            FrameworkElement element;
            var label = item as Label;
            if (label != null)
            {
                element = new TextBlock
                {
                    Text = label.Text,
                    TextWrapping = TextWrapping.Wrap,
                    FontWeight = label.FontWeight == Infragistics.Reports.Instance.Property.FontWeight.Bold ? FontWeights.Bold : FontWeights.Normal,
                    FontStyle = label.FontStyle == Infragistics.Reports.Instance.Property.FontStyle.Italic ? FontStyles.Italic : FontStyles.Normal,
                };
                if (!string.IsNullOrEmpty(label.FontFamily)) ((TextBlock)element).FontFamily = new FontFamily(label.FontFamily);
                if (label.FontSize.InPixels > 0) ((TextBlock)element).FontSize = label.FontSize.InPixels;
                ((TextBlock)element).Foreground = ToBrush(label.Foreground) ?? Brushes.Black;
                ((TextBlock)element).Background = ToBrush(label.Background);
            }
            else if (item is Image)
            {
                element = DrawImage((Image)item, embeddedImages);
            }
            else if (item is HorizontalLine)
            {
                element = new Line { X2 = item.WidthInPx, Stroke = Brushes.Black, StrokeThickness = 1 };
            }
            else
            {
                var canvas = new Canvas { ClipToBounds = true };
                if (item is Page) canvas.Background = Brushes.White;
                foreach (var child in Children(item))
                {
                    canvas.Children.Add(Draw(child, embeddedImages));
                }

                element = canvas;
            }

            element.Width = item.WidthInPx;
            element.Height = item.HeightInPx;
            element.Visibility = item.Visible || item is Page ? Visibility.Visible : Visibility.Collapsed;
            Canvas.SetLeft(element, item.PositionXInPx);
            Canvas.SetTop(element, item.PositionYInPx);
            Panel.SetZIndex(element, item.ZIndex);
            return element;
        }

        /// <summary>
        /// An image as the PDF surface draws it: its background and borders holding the picture (its bytes, else the one its
        /// absolute address names, else the report's embedded image of its name, else the application's resource at its
        /// relative address), stretched over the item, scaled to fit or kept at its size as its sizing asks, centred and cut
        /// at the item's edges.
        /// </summary>
        private static FrameworkElement DrawImage(Image image, System.Collections.Generic.IEnumerable<EmbeddedImage> embeddedImages)
        {
            var border = new Border { Background = ToBrush(image.Background), BorderBrush = ToBrush(image.BorderColor), ClipToBounds = true };
            border.BorderThickness = new System.Windows.Thickness(image.BorderThickness.Left.InPixels, image.BorderThickness.Top.InPixels, image.BorderThickness.Right.InPixels, image.BorderThickness.Bottom.InPixels);
            var source = new System.Windows.Media.Imaging.BitmapImage();
            var embedded = embeddedImages == null || string.IsNullOrEmpty(image.ImageName) ? null : embeddedImages.FirstOrDefault(i => i.Name == image.ImageName && i.ImageData != null);
            try
            {
                source.BeginInit();
                if (image.ImageBytes != null)
                {
                    source.StreamSource = new System.IO.MemoryStream(image.ImageBytes);
                }
                else if (System.Uri.IsWellFormedUriString(image.ImageUrl, System.UriKind.Absolute))
                {
                    source.UriSource = new System.Uri(image.ImageUrl);
                }
                else if (embedded != null)
                {
                    source.StreamSource = new System.IO.MemoryStream(embedded.ImageData);
                }
                else if (!string.IsNullOrEmpty(image.ImageUrl))
                {
                    // A relative address names a resource of the application, as the engine reads a report at one.
                    var resource = Application.GetResourceStream(new System.Uri(image.ImageUrl.TrimStart('/'), System.UriKind.Relative));
                    if (resource == null) return border;
                    source.StreamSource = resource.Stream;
                }
                else
                {
                    return border;
                }

                source.EndInit();
            }
            catch (System.Exception e) when (e is System.NotSupportedException || e is System.IO.IOException || e is System.ArgumentException)
            {
                // A picture that can't be read leaves the item's background and borders.
                return border;
            }

            var stretch = image.Sizing == ImageSizing.FitToBox ? Stretch.Fill : image.Sizing == ImageSizing.FitProportional ? Stretch.Uniform : Stretch.None;
            border.Child = new System.Windows.Controls.Image { Source = source, Stretch = stretch, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            return border;
        }

        /// <summary>
        /// The brush of a report colour (a name or #AARRGGBB), or null when it has none.
        /// </summary>
        private static Brush ToBrush(Infragistics.Reports.Color color)
        {
            if (string.IsNullOrEmpty(color.Value)) return null;
            try
            {
                return (Brush)new BrushConverter().ConvertFromInvariantString(color.Value);
            }
            catch (System.FormatException)
            {
                return null;
            }
        }

        private static System.Collections.Generic.IEnumerable<ReportItem> Children(ReportItem item)
        {
            var page = item as Page;
            if (page != null) return page.Sections;
            var section = item as Section;
            if (section != null) return section.Items;
            var table = item as Table;
            if (table != null) return table.Records;
            var record = item as TableRecord;
            if (record != null) return record.Fields;
            var field = item as TableRecordField;
            if (field != null && field.Item != null) return new[] { field.Item };
            return new ReportItem[0];
        }
    }
}
