using System;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Xunit;

public class ImageSilverlightTests
{
    // A red pixel with red as the transparent colour (and the default JPEG compressor) is written
    // as a PNG, matching its .png name, with that pixel transparent.
    [Fact]
    public void TransparentColourIsWrittenAsTransparentPng()
    {
        Type type = typeof(Image).Assembly.GetType("Infragistics.Documents.Reports.XPS.ImageSilverlight");
        object image = Activator.CreateInstance(type, 0, 0, new Image(1, 1, new byte[] { 255, 0, 0 }), new Color(255, 0, 0));
        MemoryStream png = (MemoryStream)type.GetMethod("GetData").Invoke(image, null);
        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(png))
            Assert.Equal(0, bitmap.GetPixel(0, 0).A);
    }
}
