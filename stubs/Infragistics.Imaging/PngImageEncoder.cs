// Stands in for Infragistics.Imaging's PngImageEncoder: writes a bitmap as PNG through WPF's PngBitmapEncoder.
namespace Infragistics.Imaging
{
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Media.Imaging;

    public class PngImageEncoder
    {
        public void Encode(BitmapSource image, IList<EncodingProperty> properties, Stream stream)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            encoder.Save(stream);
        }
    }
}
