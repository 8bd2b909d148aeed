/*
 * Extension helpers that convert WPF colors to and from "#AARRGGBB" hex text, alpha first, and
 * test for the all-zero default color; FromHexString reads exactly the layout ToHexString writes.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace CALTADEX.GUI
{
    public static class ColorHelper
    {
        public static bool IsEmpty(this Color Color)
        {
            // Only default(Color) matches; Colors.Transparent (#00FFFFFF) is not empty.
            return Color.A == 0 && Color.R == 0 && Color.G == 0 && Color.B == 0;
        }

        public static string ToHexString(this Color Color)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append('#');
            sb.Append(Color.A.ToString("X2"));
            sb.Append(Color.R.ToString("X2"));
            sb.Append(Color.G.ToString("X2"));
            sb.Append(Color.B.ToString("X2"));

            return sb.ToString();
        }

        public static Color FromHexString(string str)
        {
            Color c = new Color();

            if (String.IsNullOrEmpty(str))
                return c;

            if (str[0] != '#')
                return c;

            // Each pair is parsed in base 16, so Colors.Red, written as #FFFF0000, reads back
            // unchanged; a string shorter than nine characters makes Substring throw.
            c.A = Convert.ToByte(str.Substring(1, 2), 16);
            c.R = Convert.ToByte(str.Substring(3, 2), 16);
            c.G = Convert.ToByte(str.Substring(5, 2), 16);
            c.B = Convert.ToByte(str.Substring(7, 2), 16);

            return c;
        }
    }
}
