using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Primitives
{
	/// <summary>
	/// Converter for <see cref="Position"/> values.
	/// </summary>
	public class PositionDataType : DataPrimitiveType<Position>
	{
		#region Fields

		/// <summary>
		/// Singleton instance.
		/// </summary>
		public static readonly PositionDataType Instance = new PositionDataType();
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes the singleton instance.
		/// </summary>
		private PositionDataType()
		{
		}
		#endregion

		#region Methods

		#region ValueFromString

		/// <summary>
		/// Converts a string value to <see cref="Position"/> value.
		/// </summary>
		/// <param name="str">String to convert.</param>
		/// <returns>
		/// Value produced by converting the <paramref name="str"/> string.
		/// </returns>
		protected override Position ValueFromString(string str)
		{
			// Accepts exactly "x,y", where "*" and "-*" stand for the int extremes. Whitespace may
			// follow each number but may not come before it. Example: "-5,*" gives x -5 and y
			// int.MaxValue.
			int x = 0, y = 0;

			int k = 0;
			int partIdx = 0;
			while (k < str.Length)
			{
				// Every part after the first must begin with a comma.
				if (k != 0)
				{
					if (str[k] != ',')
						throw new ArgumentException(EX.InvalidPositionFormat(str));
					k++;
				}

				int number = BoundsDataType.ParseNumber(str, ref k);
				switch (partIdx)
				{
					case 0: x = number; break;
					case 1: y = number; break;
				}
				partIdx++;
				BoundsDataType.SkipSpaces(str, ref k);
			}

			// Empty text gives no parts and is rejected, and so is a third part.
			if (partIdx != 2 || k < str.Length)
				throw new ArgumentException(EX.InvalidPositionFormat(str));

			return new Position(x, y);
		}
		#endregion

		#region ValueToString

		/// <summary>
		/// Converts a <see cref="Position"/> value to a string.
		/// </summary>
		/// <param name="value"><see cref="Position"/> value to convert.</param>
		/// <returns>
		/// A string value produced by converting the <paramref name="value"/> argument.
		/// </returns>
		protected override string ValueToString(Position value)
		{
			return BoundsDataType.ToString(value.X) + "," + BoundsDataType.ToString(value.Y);
		}
		#endregion
		#endregion
	}
}
