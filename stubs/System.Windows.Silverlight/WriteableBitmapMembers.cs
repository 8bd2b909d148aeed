// Stands in for Silverlight's WriteableBitmap members: the Pixels array (premultiplied ARGB32), Render, Invalidate and its (width, height) and (element, transform) constructors.
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class WriteableBitmapMembers
{
    private static readonly ConditionalWeakTable<WriteableBitmap, int[]> PixelArrays = new ConditionalWeakTable<WriteableBitmap, int[]>();

    extension(WriteableBitmap bitmap)
    {
        /// <summary>The bitmap's pixels, read on first use; writes show after Invalidate().</summary>
        public int[] Pixels
        {
            get
            {
                return PixelArrays.GetValue(bitmap, b =>
                {
                    var pixels = new int[b.PixelWidth * b.PixelHeight];
                    if (pixels.Length > 0) b.CopyPixels(pixels, b.PixelWidth * 4, 0);
                    return pixels;
                });
            }
        }

        /// <summary>Writes the Pixels array back into the bitmap.</summary>
        public void Invalidate()
        {
            int[] pixels;
            if (PixelArrays.TryGetValue(bitmap, out pixels) && pixels.Length > 0)
                bitmap.WritePixels(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight), pixels, bitmap.PixelWidth * 4, 0);
        }

        /// <summary>Draws an element (with a transform) onto the bitmap.</summary>
        public void Render(UIElement element, Transform transform)
        {
            if (bitmap.PixelWidth == 0 || bitmap.PixelHeight == 0) return;
            LayOut(element);
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                if (transform != null) context.PushTransform(transform);
                context.DrawRectangle(new VisualBrush(element), null, new Rect(element.RenderSize));
            }
            var target = new RenderTargetBitmap(bitmap.PixelWidth, bitmap.PixelHeight, 96, 96, PixelFormats.Pbgra32);
            target.Render(visual);
            var pixels = bitmap.Pixels;
            target.CopyPixels(pixels, bitmap.PixelWidth * 4, 0);
            bitmap.Invalidate();
        }

        /// <summary>Silverlight's new WriteableBitmap(width, height).</summary>
        public static WriteableBitmap Create(int pixelWidth, int pixelHeight)
        {
            return new WriteableBitmap(Math.Max(pixelWidth, 1), Math.Max(pixelHeight, 1), 96, 96, PixelFormats.Pbgra32, null);
        }

        /// <summary>Silverlight's new WriteableBitmap(element, transform): a snapshot of the element.</summary>
        public static WriteableBitmap Create(UIElement element, Transform transform)
        {
            LayOut(element);
            var size = element.RenderSize;
            if (transform != null) size = transform.TransformBounds(new Rect(size)).Size;
            var snapshot = WriteableBitmap.Create((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
            snapshot.Render(element, transform);
            return snapshot;
        }
    }

    /// <summary>Sizes an element that no layout has sized (one made in code, outside the tree) at its own size, as Silverlight drew it.</summary>
    private static void LayOut(UIElement element)
    {
        if (element.RenderSize.Width != 0 || element.RenderSize.Height != 0) return;
        element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        element.Arrange(new Rect(element.DesiredSize));
    }
}
