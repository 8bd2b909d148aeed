using System;
using System.Windows;
using System.Globalization;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="Rect"/> primitive type.
    /// </summary>
    public class RectDataType : DataPrimitiveType<Rect>
    {
        /// <summary>
        /// Gets an instance of the rectangle data type.
        /// </summary>
        public static readonly RectDataType Instance = new RectDataType();

        /// <summary>
        /// The text that stands for a NaN component of a rect.
        /// </summary>
        public const string NaN = "*";


        private RectDataType()
        {
        }


        /// <summary>
        /// Converts a string to a <see cref="Rect"/> instance.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="Rect"/> instance.</returns>
        protected override Rect ValueFromString(string str)
        {
            var x = 0.0;
            var y = 0.0;
            var width = 0.0;
            var height = 0.0;
            var index = 0;
            var dataIndex = 0;
            var culture = CultureInfo.InvariantCulture;
            int next;
            // Reads comma-separated parts in x, y, width, height order; missing trailing parts
            // stay 0, and an empty string gives Rect(0,0,0,0). Example: "10,20,*,40" gives x 10, y
            // 20, width NaN, height 40.
            for (; index < str.Length; dataIndex++, index = next + 1)
            {
                next = str.IndexOf(',', index);
                if (next == -1) next = str.Length;
                double value;
                string temp = str.Substring(index, next - index);
                // An empty part, as in "1,,2", reaches double.Parse and throws FormatException.
                if (temp == NaN) { value = double.NaN; }
                else { value = double.Parse(temp, culture); }
                // Parts after the fourth are still parsed but discarded.
                switch (dataIndex)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: width = value; break;
                    case 3: height = value; break;
                }
            }
            if (double.IsNegativeInfinity(width) && double.IsNegativeInfinity(height)) return Rect.Empty;
            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Converts a <see cref="Rect"/> instance to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="Rect"/>.</returns>
        protected override string ValueToString(Rect value)
        {
			// Always writes all four parts, with NaN as "*", so the parser reads it back.
			return 
				ToString(value.X) + ',' + 
				ToString(value.Y) + ',' +
				ToString(value.Width) + ',' +
				ToString(value.Height);
        }

		static string ToString(double value)
		{
			if (double.IsNaN(value)) return NaN;
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
