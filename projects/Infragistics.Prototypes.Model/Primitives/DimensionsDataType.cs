using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Primitives
{
	/// <summary>
	/// Converter for <see cref="Dimensions"/> values.
	/// </summary>
	public class DimensionsDataType : DataPrimitiveType<Dimensions>
	{
		#region Fields

		/// <summary>
		/// Singleton instance.
		/// </summary>
		public static readonly DimensionsDataType Instance = new DimensionsDataType();
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes the singleton instance.
		/// </summary>
		private DimensionsDataType()
		{
		}
		#endregion

		#region Methods

		#region ValueFromString

		/// <summary>
		/// Converts a string value to <see cref="Dimensions"/> value.
		/// </summary>
		/// <param name="str">String to convert.</param>
		/// <returns>
		/// Value produced by converting the <paramref name="str"/> string.
		/// </returns>
		protected override Dimensions ValueFromString(string str)
		{
			// Accepts exactly "width,height", where "*" and "-*" stand for the int extremes.
			// Whitespace may follow each number but may not come before it.
			int width = 0, height = 0;

			int k = 0;
			int partIdx = 0;
			while (k < str.Length)
			{
				// Each part after the first must start with a comma.
				if (k != 0)
				{
					if (str[k] != ',')
						throw new ArgumentException(EX.InvalidPositionFormat(str));
					k++;
				}

				int number = BoundsDataType.ParseNumber(str, ref k);
				switch (partIdx)
				{
					case 0: width = number; break;
					case 1: height = number; break;
				}
				partIdx++;
				BoundsDataType.SkipSpaces(str, ref k);
			}

			// Empty input gives no parts and is rejected, and so is a third part.
			if (partIdx != 2 || k < str.Length)
				throw new ArgumentException(EX.InvalidPositionFormat(str));

			return new Dimensions(width, height);
		}
		#endregion

		#region ValueToString

		/// <summary>
		/// Converts a <see cref="Dimensions"/> value to a string.
		/// </summary>
		/// <param name="value"><see cref="Dimensions"/> value to convert.</param>
		/// <returns>
		/// A string value produced by converting the <paramref name="value"/> argument.
		/// </returns>
		protected override string ValueToString(Dimensions value)
		{
			// Uses the same text form as PositionDataType.
			return BoundsDataType.ToString(value.Width) + "," + BoundsDataType.ToString(value.Height);
		}
		#endregion
		#endregion
	}
}
