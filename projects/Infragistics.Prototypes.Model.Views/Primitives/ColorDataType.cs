using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="Color"/> primitive type.
    /// </summary>
    public class ColorDataType : DataPrimitiveType<Color>
    {
        /// <summary>
        /// Gets an instance of the color data type.
        /// </summary>
        public static readonly ColorDataType Instance = new ColorDataType();

        /// <summary>
        /// The default, fallback value for colors.
        /// </summary>
        public static readonly Color Default = Color.FromArgb(255, 0, 0, 0);

        /// <summary>
        /// Names are accepted on input only; ValueToString always writes hex. Lookup is
        /// case-sensitive, so "Red" reads but "red" throws.
        /// </summary>
        private static readonly Dictionary<string, Color> _ColorNames = GetColorsByName();


        private ColorDataType()
        {
        }


        /// <summary>
        /// Reads "#AARRGGBB" hex or a colour name (the static form of <see cref="ValueFromString"/>).
        /// </summary>
        public static Color GetColor(string str)
        {
            return Instance.ValueFromString(str);
        }

        /// <summary>
        /// Converts a string to a <see cref="Color"/> instance.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="Color"/> instance.</returns>
        protected override Color ValueFromString(string str)
        {
            if (str.Length > 0) {
                if (str[0] == '#') {
                    // The digits after '#' are read as AARRGGBB. Eight digits at or above 80000000
                    // parse to a negative int, which the shifts and masks below still split into
                    // the right bytes.
                    var i = int.Parse(
                        str.Substring(1),
                        NumberStyles.HexNumber,
                        CultureInfo.InvariantCulture);
                    // Example: "#80FF0000" gives A 128, R 255, G 0, B 0.
                    return Color.FromArgb(
                        (byte)((i >> 24) & 0xFF),
                        (byte)((i >> 16) & 0xFF),
                        (byte)((i >> 8) & 0xFF),
                        (byte)(i & 0xFF));
                }
                else {
                    Color colour;
                    Dictionary<string, Color> ColorNames;
                    lock (ColorNames = _ColorNames) {
                        if (_ColorNames.TryGetValue(str, out colour))
                            return colour;
                    }
                    // Unknown names throw instead of falling back to Default.
                    throw new ArgumentException(SR.UnknownColor(str));
                }
            }
            // An empty string reads as opaque black, equal to Default.
            return Colors.Black;
        }

        /// <summary>
        /// Converts a <see cref="Color"/> instance to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="Color"/>.</returns>
        protected override string ValueToString(Color value)
        {
            // With A at 128 or above the shift makes i negative; X8 prints its two's-complement
            // bits, so opaque black writes as "#FF000000" and reads back to the same colour.
            var i = (value.A << 24) |
                    (value.R << 16) |
                    (value.G << 8) |
                    (value.B);
            return "#" + i.ToString("X8", CultureInfo.InvariantCulture);
        }


        private static Dictionary<string, Color> GetColorsByName()
        {
            var colors = new Dictionary<string, Color>();
            colors.Add("Black", Colors.Black);
			colors.Add("Blue", Colors.Blue);
			colors.Add("Brown", Colors.Brown);
			colors.Add("Cyan", Colors.Cyan);
			colors.Add("DarkGray", Colors.DarkGray);
			colors.Add("Gray", Colors.Gray);
			colors.Add("Green", Colors.Green);
			colors.Add("LightGray", Colors.LightGray);
			colors.Add("Magenta", Colors.Magenta);
			colors.Add("Orange", Colors.Orange);
			colors.Add("Purple", Colors.Purple);
			colors.Add("Red", Colors.Red);
			colors.Add("Transparent", Colors.Transparent);
			colors.Add("White", Colors.White);
			colors.Add("Yellow", Colors.Yellow);
            return colors;
        }
    }
}
