/*
 * Converts Color values to and from text for the data model. A string starting with '#' is read as
 * hexadecimal ARGB, any other non-empty string is looked up in a table of fifteen names, and the
 * empty string gives black. Output is always the eight-digit '#AARRGGBB' form, never a name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    public class ColorDataType : global::Infragistics.Models.Data.DataPrimitiveType<Color>
    {
        #region Fields

        /// <summary>
        /// Alpha 255 and zero red, green and blue, in the same A, R, G, B argument order that
        /// GetColor uses.
        /// </summary>
        public static readonly Color Default = Color.FromArgb(255, 0, 0, 0);
        public static readonly ColorDataType Instance = new ColorDataType();
        /// <summary>
        /// The table uses the default case-sensitive ordinal comparer, so "Red" is found but "red"
        /// ends in the ArgumentException below.
        /// </summary>
        private static readonly Dictionary<string, Color> _ColorNames = GetColorsByName();

        #endregion

        #region Methods

        private ColorDataType()
        {
        }

        public static Color GetColor(string str)
        {

            if (str.Length > 0)
            {
                if (str[0] == '#')
                {
                    // Example: "#FF102030" parses to a negative int whose bytes, from high to low,
                    // give A=255, R=16, G=32, B=48. The arithmetic shift does no harm because each
                    // byte is masked with 0xFF.
                    int argb = Int32.Parse(str.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    return Color.FromArgb((byte)((argb >> 24) & 0xFF), (byte)((argb >> 16) & 0xFF), (byte)((argb >> 8) & 0xFF), (byte)((argb) & 0xFF));
                }

                Color color;
                lock (_ColorNames)
                {
                    if (_ColorNames.TryGetValue(str, out color))
                        return color;
                }

                throw new ArgumentException(SR.UnknownColor(str));
            }
            else
            {
                return Colors.Black;
            }
        }

        protected override Color ValueFromString(string str)
        {
            return GetColor(str);
        }

        protected override string ValueToString(Color value)
        {
            // Packs the channels back into one int, so A=255, R=16, G=32, B=48 becomes
            // "#FF102030", the same text GetColor reads.
            int argb = (value.A << 24) | (value.R << 16) | (value.G << 8) | (value.B);
            return '#' + argb.ToString("X8", CultureInfo.InvariantCulture);
        }

        private static Dictionary<string, Color> GetColorsByName()
        {
            var dictionary = new Dictionary<string, Color>();

            dictionary.Add("Black", Colors.Black);
            dictionary.Add("Blue", Colors.Blue);
            dictionary.Add("Brown", Colors.Brown);
            dictionary.Add("Cyan", Colors.Cyan);
            dictionary.Add("DarkGray", Colors.DarkGray);
            dictionary.Add("Gray", Colors.Gray);
            dictionary.Add("Green", Colors.Green);
            dictionary.Add("LightGray", Colors.LightGray);
            dictionary.Add("Magenta", Colors.Magenta);
            dictionary.Add("Orange", Colors.Orange);
            dictionary.Add("Purple", Colors.Purple);
            dictionary.Add("Red", Colors.Red);
            dictionary.Add("Transparent", Colors.Transparent);
            dictionary.Add("White", Colors.White);
            dictionary.Add("Yellow", Colors.Yellow);

            return dictionary;
        }

        #endregion
    }
}
