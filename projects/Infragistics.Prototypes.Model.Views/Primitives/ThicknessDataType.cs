using System.Windows;
using System.Globalization;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="Thickness"/> primitive type.
    /// </summary>
    public class ThicknessDataType : DataPrimitiveType<Thickness>
    {
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ThicknessDataType"/> class.
		/// </summary>
		public ThicknessDataType() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThicknessDataType"/> class with overridden default value.
        /// </summary>
		/// <param name="defaultValue">A new default value.</param>
        public ThicknessDataType(Thickness defaultValue) : base(defaultValue) { }
		
        /// <summary>
        /// Gets an instance of the thickness data type.
        /// </summary>
        public static readonly ThicknessDataType Instance = new ThicknessDataType();

        /// <summary>
        /// The default, fallback value for thickness.
        /// </summary>
        public static readonly Thickness Default = new Thickness(0.0, 0.0, 0.0, 0.0);



        /// <summary>
        /// Converts a string to a <see cref="Thickness"/> instance.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="Thickness"/> instance.</returns>
        protected override Thickness ValueFromString(string str)
        {
            // Accepts one value for all sides, or four in Left, Top, Right, Bottom order, parsed
            // with the invariant culture.
            var split = str.Split(new [] { ',' });
            if (split.Length == 1)
            {
				// An empty string splits into one empty part and throws FormatException here.
				var value = double.Parse(split[0], CultureInfo.InvariantCulture);
                return new Thickness(
					value,
					value,
					value,
					value);
            }
            else
            {
                // Two or three parts throw IndexOutOfRangeException; parts after the fourth are
                // ignored. Example: "1,2,3,4" gives Left 1, Top 2, Right 3, Bottom 4.
                return new Thickness(
                    double.Parse(split[0], CultureInfo.InvariantCulture),
                    double.Parse(split[1], CultureInfo.InvariantCulture),
                    double.Parse(split[2], CultureInfo.InvariantCulture),
                    double.Parse(split[3], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Converts a <see cref="Thickness"/> instance to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="Thickness"/>.</returns>
        protected override string ValueToString(Thickness value)
        {
			// Equal sides collapse to one number, so "5,5,5,5" writes back as "5".
			if (value.Left == value.Top &&
				value.Left == value.Right &&
				value.Left == value.Bottom)
			{
				return value.Left.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				// Written in the same side order the parser reads, so four distinct values
				// round-trip.
				return string.Join(
					",",
					new[] 
					{ 
						value.Left.ToString(CultureInfo.InvariantCulture), 
						value.Top.ToString(CultureInfo.InvariantCulture),
						value.Right.ToString(CultureInfo.InvariantCulture),
						value.Bottom.ToString(CultureInfo.InvariantCulture),
					});
			}
        }
    }
}
