// Stands in for FluxJpeg.Core (Image, ColorModel, ColorSpace) and FluxJpeg.Core.Encoder.JpegEncoder, over WPF's JpegBitmapEncoder.
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FluxJpeg.Core
{
    public enum ColorSpace { Gray, YCbCr, RGB }

    public class ColorModel
    {
        public ColorSpace colorspace;
    }

    /// <summary>Three planes indexed [x, y] (one for Gray) in the given color space.</summary>
    public class Image
    {
        public Image(ColorModel colorModel, byte[][,] raster)
        {
            ColorModel = colorModel;
            Raster = raster;
        }

        public ColorModel ColorModel { get; private set; }

        public byte[][,] Raster { get; private set; }

        public int Width { get { return Raster[0].GetLength(0); } }

        public int Height { get { return Raster[0].GetLength(1); } }
    }
}

namespace FluxJpeg.Core.Encoder
{
    public class JpegEncoder
    {
        private readonly Image _image;
        private readonly int _quality;
        private readonly Stream _output;

        public JpegEncoder(Image image, int quality, Stream output)
        {
            _image = image;
            _quality = quality;
            _output = output;
        }

        public void Encode()
        {
            int w = _image.Width, h = _image.Height;
            var r = _image.Raster;
            var bgr = new byte[w * h * 3];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    double c0 = r[0][x, y], red, green, blue;
                    if (_image.ColorModel.colorspace == ColorSpace.Gray) { red = green = blue = c0; }
                    else if (_image.ColorModel.colorspace == ColorSpace.RGB) { red = c0; green = r[1][x, y]; blue = r[2][x, y]; }
                    else
                    {
                        double cb = r[1][x, y] - 128, cr = r[2][x, y] - 128;
                        red = c0 + 1.402 * cr;
                        green = c0 - 0.344136 * cb - 0.714136 * cr;
                        blue = c0 + 1.772 * cb;
                    }
                    int i = (y * w + x) * 3;
                    bgr[i] = Clamp(blue);
                    bgr[i + 1] = Clamp(green);
                    bgr[i + 2] = Clamp(red);
                }
            var source = BitmapSource.Create(w, h, 96, 96, PixelFormats.Bgr24, null, bgr, w * 3);
            var encoder = new JpegBitmapEncoder { QualityLevel = Math.Max(1, Math.Min(100, _quality)) };
            encoder.Frames.Add(BitmapFrame.Create(source));
            encoder.Save(_output);
        }

        private static byte Clamp(double v)
        {
            return (byte)Math.Max(0, Math.Min(255, Math.Round(v)));
        }
    }
}
