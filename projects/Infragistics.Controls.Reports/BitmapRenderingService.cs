/*
 * Renders one report item to a PNG stream. The item is drawn as an element and placed in a viewbox
 * borrowed from the factory. It is measured and arranged at the item's pixel size, rendered into a
 * 96 DPI bitmap, encoded as a single PNG frame and returned rewound. The finally block hands the
 * viewbox back to the factory whether rendering succeeds or throws.
 */
namespace Infragistics.Controls.Reports
{
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Infragistics.Reports.Controls;
    using Infragistics.Reports.Instance;
    using Infragistics.Reports.Render;

    /// <summary>
    /// Draws a report item (a chart, for instance) into a PNG for the exporters, laying it out in a viewbox of the viewer's
    /// hidden root.
    /// </summary>
    internal sealed class BitmapRenderingService : IBitmapRenderingService
    {
        private readonly IViewboxFactory _viewboxFactory;

        public BitmapRenderingService(IViewboxFactory viewboxFactory)
        {
            this._viewboxFactory = viewboxFactory;
        }

        public Stream RenderToBitmap(ReportItem item)
        {
            var element = ViewerBindings.Draw(item, null);
            var viewbox = this._viewboxFactory.GetChildViewbox();
            try
            {
                viewbox.Child = element;
                var size = new Size(item.WidthInPx, item.HeightInPx);
                element.Measure(size);
                element.Arrange(new Rect(size));
                // Fractional sizes round up to whole pixels: an item 100.2 by 50 px gives a 101 by
                // 50 bitmap.
                var bitmap = new RenderTargetBitmap((int)System.Math.Ceiling(size.Width), (int)System.Math.Ceiling(size.Height), 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(element);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                var stream = new MemoryStream();
                encoder.Save(stream);
                // Rewound so the caller reads the PNG from its start; the caller takes over the
                // returned stream.
                stream.Position = 0;
                return stream;
            }
            finally
            {
                this._viewboxFactory.ReleaseViewbox(viewbox);
            }
        }
    }
}
