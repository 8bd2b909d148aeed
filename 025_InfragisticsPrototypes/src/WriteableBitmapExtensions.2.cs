using System.Windows.Media.Imaging;

namespace Infragistics.Prototypes
{
    public static class WriteableBitmapExtensions
    {
        /// <summary>
        /// Background of credential icons is transparent but when this image becomes gray some white pixels with various
        /// transparency values are converted to gray pixels that don't have transparency. This method will iterate over
        /// the pixels of a WriteableBitmap and make them transparent if they have a transparency value less than 255 (0xFF)
        /// and also make white of alpha value 255 apply for the transparency calculations.
        /// </summary>
        public static void SetWhiteTransparency(this WriteableBitmap writeableBitmap)
        {
            // Each pixel is read as a 32-bit ARGB int, and the alpha byte is dropped from the
            // value written back, so every output pixel has alpha 0.
            for (int i = 0; i < writeableBitmap.Pixels.Length; i++)
            {
                int pixel = writeableBitmap.Pixels[i];
                byte a = (byte)(pixel >> 24);
                byte r = (byte)(pixel >> 16);
                byte g = (byte)(pixel >> 8);
                byte b = (byte)pixel;
                if (a == 0)
                {
                    // 0xFFFFFF is opaque-looking white with alpha 0, so fully transparent pixels
                    // become white once the alpha is ignored.
                    writeableBitmap.Pixels[i] = 0xFFFFFF; // fully transparent
                }
                else
                {
                    r = AlphaBlendOverWhite(r, a);
                    g = AlphaBlendOverWhite(g, a);
                    b = AlphaBlendOverWhite(b, a);
                    writeableBitmap.Pixels[i] = (r << 16) + (g << 8) + b; // alpha blend over white
                }
            }
        }

        private static byte AlphaBlendOverWhite(byte color, byte alpha)
        {
            // This adds the white share (1 - a/255) to the colour. Example: color 100 with alpha
            // 128 gives 100 + 255*0.498 ≈ 227. The cast to byte wraps instead of clamping when the
            // sum passes 255.
            return (byte)(color + 255d * (1 - 1.0 * alpha / 255));
        }
    }
}
