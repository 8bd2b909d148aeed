using System;
using System.IO;
using System.Windows.Media;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.XPS
{
    internal class ImageSilverlight : Image
    {
        public ImageSilverlight(int index, int relationId, Reports.Graphics.Image image, Reports.Graphics.Color transparentColor)
            : base(index, relationId, image, transparentColor)
        {
        }

        /// <summary>
        /// Overrides the base conversion with one that needs no System.Drawing.
        /// </summary>
        public override MemoryStream GetData()
        {
            // Fast way out. Silverlight supports JPGs, so just give it the data if it is JPG.
            // A transparent colour needs PNG, as GetExtension says.
            if (_transparentColor == null && _image.Preferences.Compressor.Type == CompressorType.JPEG)
            {
                // With a JPEG compressor the stored bytes are returned as they are, without
                // re-encoding.
                return new MemoryStream(this._image.Data);
            }

            // just converting to PNG using editable image
            Utils.EditableImage eimg = new Utils.EditableImage(_image.Width, _image.Height);
            // Every pixel is copied one by one; the visiting order does not affect the result.
            for (int x = 0; x < _image.Width; x++)
            {
                for (int y = 0; y < _image.Height; y++)
                {
                    var pixel = _image.GetPixel(x, y);
                    byte a = pixel.A;
                    byte r = pixel.R;
                    byte g = pixel.G;
                    byte b = pixel.B;

                    // The transparent colour is knocked out, as the base class does with MakeTransparent.
                    if (_transparentColor != null && _transparentColor.Equals(pixel))
                        a = 0;

                    // note: silverlight does not do alpha chanel correctly, so I need to set decoded colors and awpha chanel separate
                    if (_image.AlphaChannel != null && a != 0 && a != 255)
                    {
                        // Divides the colour by alpha, e.g. r = 64 with a = 128 gives 64 * 255 /
                        // 128 = 127. Alpha 0 is skipped to avoid dividing by zero, and 255 would
                        // leave the value unchanged.
                        r = (byte)(r * 255 / a);
                        g = (byte)(g * 255 / a);
                        b = (byte)(b * 255 / a);
                    }
                    
                    Reports.Graphics.Color decodedPixel = new Reports.Graphics.Color(a, r, g, b);
                    eimg.SetPixel(x, y, decodedPixel);
                }
            }

            // send data to pngstream
            Stream data = eimg.GetPngStream();
            // Rewound before copying, and the copy goes into a new array, so the returned stream
            // starts at 0.
            data.Position = 0;
            byte[] arr = new byte[data.Length];
            data.Read(arr, 0, (int)data.Length);

            return new MemoryStream(arr);
        }
    }
}
