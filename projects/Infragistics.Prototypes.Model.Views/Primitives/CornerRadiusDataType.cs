using System;
using System.Windows;
using System.Globalization;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="CornerRadius"/> primitive type.
    /// </summary>
    public class CornerRadiusDataType : DataPrimitiveType<CornerRadius>
    {
        /// <summary>
        /// Gets an instance of the corner radius data type.
        /// </summary>
        public static readonly CornerRadiusDataType Instance = 
            new CornerRadiusDataType();

		/// <summary>
		/// The default, fallback value for corder radii.
		/// </summary>
		public static readonly CornerRadius Default = new CornerRadius(0.0, 0.0, 0.0, 0.0);
		

        /// <summary>
        /// Converts a string to a <see cref="CornerRadius"/> instance.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="CornerRadius"/> instance.</returns>
        protected override CornerRadius ValueFromString(string str)
        {
            // Accepts one value for all corners, or four in TopLeft, TopRight, BottomRight,
            // BottomLeft order, parsed with the invariant culture.
            var split = str.Split(new [] { ',' });
            if (split.Length == 1)
            {
				// An empty string splits into one empty part and throws FormatException here.
				var value = double.Parse(split[0], CultureInfo.InvariantCulture);
                return new CornerRadius(
					value,
					value,
					value,
					value);
            }
            else
            {
                // Two or three parts throw IndexOutOfRangeException; parts after the fourth are
                // ignored. Example: "1,2,3,4" gives TopLeft 1, TopRight 2, BottomRight 3,
                // BottomLeft 4.
                return new CornerRadius(
                    double.Parse(split[0], CultureInfo.InvariantCulture),
                    double.Parse(split[1], CultureInfo.InvariantCulture),
                    double.Parse(split[2], CultureInfo.InvariantCulture),
                    double.Parse(split[3], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Converts a <see cref="CornerRadius"/> instance to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="CornerRadius"/>.</returns>
        protected override string ValueToString(CornerRadius value)
        {
			// Equal corners collapse to one number, so "5,5,5,5" writes back as "5".
			if (value.TopLeft == value.TopRight &&
				value.TopLeft == value.BottomLeft &&
				value.TopLeft == value.BottomRight)
			{
				return value.TopLeft.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				// Written in the same corner order the parser reads, so four distinct values
				// round-trip.
				return string.Join(
					",",
					new[] 
					{ 
						value.TopLeft.ToString(CultureInfo.InvariantCulture), 
						value.TopRight.ToString(CultureInfo.InvariantCulture),
						value.BottomRight.ToString(CultureInfo.InvariantCulture),
						value.BottomLeft.ToString(CultureInfo.InvariantCulture),
					});
			}
        }
	}
}
