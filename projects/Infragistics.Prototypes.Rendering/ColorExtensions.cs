using System.Windows.Media;

namespace Infragistics.Prototypes.Rendering
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Converts the color dataObject to int in ARGB and premultiplying the values of the R, G, and B components by the Alpha component. 
        /// </summary>
        /// <param name="color">The color to convert to int.</param>
        public static int ToArgb(this Color color)
        {
            // Multiplying by A + 1 and shifting right by 8 stands in for dividing by 255; e.g. A =
            // 128, R = 255 gives 255 * 129 >> 8 = 128.
            int x = color.A + 1;
            return (color.A << 24) | (((byte)((color.R * x) >> 8)) << 16) | (((byte)((color.G * x) >> 8)) << 8) | ((byte)((color.B * x) >> 8));
        }

        /// <summary>
        /// Applies the supplied opacity to the color using alpha blending and returns
        /// the color in a 32 bit integer format.
        /// </summary>
        public static int ApplyAlpha(int color, double opacity)
        {
            // Only alpha is scaled by opacity; RGB is read as stored and then premultiplied by the
            // new alpha. Opacity is expected to lie in 0..1.
            var a = (byte)(opacity * ((color >> 24) & 0xff));
            var r = (color >> 16) & 0xff;
            var g = (color >> 8) & 0xff;
            var b = (color >> 0) & 0xff;
            var x = a + 1;

            return a << 24 | (byte)((r * x) >> 8) << 16 | (byte)((g * x) >> 8) << 8 | (byte)((b * x) >> 8);
        }
        

        /// <summary>
        /// Applies the supplied opacity to the color using alpha blending and returns
        /// the color in a 32 bit integer format.
        /// </summary>
        public static int ApplyAlpha(Color color, double opacity)
        {
            // Alpha is scaled before premultiplying, so opacity 0.5 on an opaque color gives alpha
            // 127 and RGB about half.
            return ToArgb(Color.FromArgb(
                (byte)(color.A * opacity),
                color.R,
                color.G,
                color.B));
        }

    }
}
