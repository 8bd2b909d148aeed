using Infragistics.Documents.Reports.Graphics;
using Xunit;

public class ImageDataTransparencyTests
{
    // An image read with pixel transparency keeps the alpha and colour of its opaque pixels.
    [Fact]
    public void OpaquePixelsStayOpaque()
    {
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(2, 1);
        bitmap.SetPixel(0, 0, System.Drawing.Color.FromArgb(0, 0, 0, 0));
        bitmap.SetPixel(1, 0, System.Drawing.Color.FromArgb(255, 200, 10, 20));

        Color pixel = new LazyLoadedImage(bitmap, true).GetPixel(1, 0);

        Assert.Equal(new byte[] { 255, 200, 10, 20 }, new[] { pixel.A, pixel.R, pixel.G, pixel.B });
    }
}
