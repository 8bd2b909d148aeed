/*
 * Color holds one ARGB value as four settable bytes and offers named static colors plus two
 * FromArgb factories that build new instances. Each named color is a single shared object, so
 * setting a byte on it changes it for every reader.
 */
namespace System.Drawing
{
    public class Color
    {
        internal static Color Empty = new Color();
        internal static Color Green = new Color { A = 0xFF, R = 0x00, G = 0x80, B = 0x00 };
        internal static Color Red = new Color { A = 0xFF, R = 0xFF, G = 0x00, B = 0x00 };
        internal static Color Black = new Color { A = 0xFF, R = 0x00, G = 0x00, B = 0x00 };
        /// <summary>
        /// Its alpha is zero, so it is a see-through color.
        /// </summary>
        internal static Color Transparent = new Color { A = 0x00, R = 0, G = 0, B = 0 };
        internal static Color White = new Color { A = 0xFF, R = 0xFF, G = 0xFF, B = 0xFF };

        internal byte A { get; set; }
        internal byte R { get; set; }
        internal byte G { get; set; }
        internal byte B { get; set; }

        internal static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        /// <summary>
        /// This overload fixes alpha at 0xFF, so FromArgb(0x00, 0x80, 0x00) gives the same bytes as
        /// Green but returns a new object.
        /// </summary>
        internal static Color FromArgb(byte r, byte g, byte b)
        {
            return new Color { A = 0xFF, R = r, G = g, B = b};
        }
    }
}
