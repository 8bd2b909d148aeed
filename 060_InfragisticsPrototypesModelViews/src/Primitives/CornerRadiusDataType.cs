/*
 * Converts CornerRadius values to and from comma-separated text in the invariant culture, so the
 * decimal separator is always a period. Output is a single number when all four corners are equal,
 * otherwise TopLeft, TopRight, BottomRight, BottomLeft.
 */
using System;
using System.Globalization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
	public class CornerRadiusDataType : global::Infragistics.Models.Data.DataPrimitiveType<CornerRadius>
	{
		#region Fields

		public static readonly CornerRadiusDataType Instance = new CornerRadiusDataType();
		public static readonly CornerRadius Default = new CornerRadius(0, 0, 0, 0);

		#endregion

		#region Methods

		protected override CornerRadius ValueFromString(string str)
		{
			var split = str.Split(',');

			// Text with no comma gives one part, so "4" sets every corner to 4. Otherwise the
			// first four parts are used, and text with only two or three parts throws when the
			// missing index is read.
			if (split.Length == 1)
			{
				var value = double.Parse(split[0], CultureInfo.InvariantCulture);
				return new CornerRadius(value, value, value, value);
			}
			return new CornerRadius(double.Parse(split[0], CultureInfo.InvariantCulture),
									   double.Parse(split[1], CultureInfo.InvariantCulture),
									   double.Parse(split[2], CultureInfo.InvariantCulture),
									   double.Parse(split[3], CultureInfo.InvariantCulture));
		}

		protected override string ValueToString(CornerRadius value)
		{
			if (value.TopLeft == value.TopRight && value.TopLeft == value.BottomLeft && value.TopLeft == value.BottomRight)
				return value.TopLeft.ToString(CultureInfo.InvariantCulture);

			return string.Join(",", value.TopLeft.ToString(CultureInfo.InvariantCulture),
									value.TopRight.ToString(CultureInfo.InvariantCulture),
									value.BottomRight.ToString(CultureInfo.InvariantCulture),
									value.BottomLeft.ToString(CultureInfo.InvariantCulture));
		}

		#endregion
	}
}
