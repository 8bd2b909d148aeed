/*
 * Converts Bounds values to and from the text form "left,top,width[range],height[range]", and its
 * static helpers are also used by the position and dimensions converters. Parsing moves one cursor
 * k through the string: ParseNumber reads an integer or a "*"/"-*" sentinel, SkipSpaces steps over
 * whitespace, and ParseRange reads an optional "*" auto marker and then an optional "{min,max}"
 * pair. Formatting follows the same layout and writes the range only when it differs from the
 * defaults 0 and int.MaxValue.
 */
using System;
using System.Globalization;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Primitives
{
	/// <summary>
	/// Converter for <see cref="Bounds"/> values.
	/// </summary>
	public class BoundsDataType : DataPrimitiveType<Bounds>
	{
		#region Fields

		/// <summary>
		/// Singleton instance.
		/// </summary>
		public static readonly BoundsDataType Instance = new BoundsDataType();
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes the singleton instance.
		/// </summary>
		private BoundsDataType()
		{
		}
		#endregion

		#region Methods

		#region ToString

		/// <summary>
		/// int.MaxValue and int.MinValue are written as "*" and "-*", which ParseNumber reads back
		/// to the same values.
		/// </summary>
		internal static string ToString(int value)
		{
			if (value == int.MaxValue)
				return "*";
			if (value == int.MinValue)
				return "-*";
			return value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a number starting at k and leaves k on the first character after it, for example
		/// "12,3" with k at 0 returns 12 and leaves k at 2.
		/// </summary>
		internal static int ParseNumber(string str, ref int k)
		{
			int number = 0;
			bool negate = false;
			if (k < str.Length)
			{
				char ch = str[k];
				if (ch == '-')
				{
					negate = true;
					k++;
					if (k >= str.Length)
						throw new ArgumentException(EX.InvalidBoundsFormat(str));
					ch = str[k];
				}

				if (ch >= '0' && ch <= '9')
				{
					for (; k < str.Length; k++)
					{
						ch = str[k];
						if (ch < '0' || ch > '9')
							break;

						number = number * 10 + (ch - '0');
					}
					return negate ? -number : number;
				}
				if (ch == '*')
				{
					k++;
					return negate ? int.MinValue : int.MaxValue;
				}

				throw new ArgumentException(EX.InvalidBoundsFormat(str));
			}

			// Reached only when k is already at the end, so a trailing comma such as "1,2," yields
			// a 0 field.
			return negate ? -number : number;
		}

		/// <summary>
		/// The defaults (min 0, max int.MaxValue, not auto) mean "unconstrained", and the formatter
		/// leaves them out when writing.
		/// </summary>
		internal static void ParseRange(string str, ref int k,
			out int minValue, out int maxValue, out bool auto)
		{
			minValue = 0;
			maxValue = int.MaxValue;
			auto = false;

			if (k < str.Length)
			{
				char ch = str[k];
				if (ch == '*')
				{
					auto = true;
					k++;
					SkipSpaces(str, ref k);
					if (k >= str.Length)
						return;
					ch = str[k];
				}

				if (ch == '{')
				{
					k++;
					SkipSpaces(str, ref k);
					if (k >= str.Length)
						throw new ArgumentException(EX.InvalidBoundsFormat(str));
					// An empty minimum such as "{,5}" keeps minValue at 0.
					if (str[k] == ',')
					{
						k++;
					}
					else
					{
						minValue = ParseNumber(str, ref k);
						SkipSpaces(str, ref k);
						if (k >= str.Length || str[k] != ',')
							throw new ArgumentException(EX.InvalidBoundsFormat(str));
						k++;
					}
					if (k >= str.Length)
						throw new ArgumentException(EX.InvalidBoundsFormat(str));
					// An empty maximum such as "{3,}" keeps maxValue at int.MaxValue.
					if (str[k] == '}')
					{
						k++;
					}
					else
					{
						maxValue = ParseNumber(str, ref k);
						SkipSpaces(str, ref k);
						if (k >= str.Length || str[k] != '}')
							throw new ArgumentException(EX.InvalidBoundsFormat(str));
						k++;
					}
					return;
				}

				// The comma is left in place so that the caller's separator check consumes it; any
				// other character throws.
				if (ch != ',')
				{
					throw new ArgumentException(EX.InvalidBoundsFormat(str));
				}
			}
		}

		internal static void SkipSpaces(string str, ref int k)
		{
			while (k < str.Length)
			{
				if (!char.IsWhiteSpace(str, k))
					break;

				k++;
			}
		}
		#endregion

		#region ValueFromString

		/// <summary>
		/// Converts a string value to <see cref="Bounds"/> value.
		/// </summary>
		/// <param name="str">String to convert.</param>
		/// <returns>
		/// Value produced by converting the <paramref name="str"/> string.
		/// </returns>
		protected override Bounds ValueFromString(string str)
		{
			// Only the width and height fields take a range suffix, so "10,20,100*{50,200},40"
			// gives width 100 (auto, 50 to 200) and height 40 with default limits.
			int left = 0, top = 0;
			int width = 0, minWidth = 0, maxWidth = 0;
			bool autoWidth = false;
			int height = 0, minHeight = 0, maxHeight = 0;
			bool autoHeight = false;

			int k = 0;
			int partIdx = 0;
			while (k < str.Length)
			{
				// Spaces are skipped before a comma but not after it, so "1, 2" throws.
				if (k != 0)
				{
					if (str[k] != ',')
						throw new ArgumentException(EX.InvalidBoundsFormat(str));
					k++;
				}

				int number = ParseNumber(str, ref k);
				switch (partIdx)
				{
					case 0: left = number; break;
					case 1: top = number; break;
					case 2:
						width = number;
						SkipSpaces(str, ref k);
						ParseRange(str, ref k, out minWidth, out maxWidth, out autoWidth);
						break;
					case 3:
						height = number;
						SkipSpaces(str, ref k);
						ParseRange(str, ref k, out minHeight, out maxHeight, out autoHeight);
						break;
				}
				partIdx++;
				SkipSpaces(str, ref k);
			}

			// The input must have exactly four fields; an empty string leaves partIdx at 0 and
			// throws.
			if (partIdx != 4 || k < str.Length)
				throw new ArgumentException(EX.InvalidBoundsFormat(str));

			return Bounds.Create(left, top,
				width, height,
				minWidth, maxWidth,
				minHeight, maxHeight,
				autoWidth, autoHeight);
		}
		#endregion

		#region ValueToString

		/// <summary>
		/// Converts a <see cref="Bounds"/> value to a string.
		/// </summary>
		/// <param name="value"><see cref="Bounds"/> value to convert.</param>
		/// <returns>
		/// A string value produced by converting the <paramref name="value"/> argument.
		/// </returns>
		protected override string ValueToString(Bounds value)
		{
			if (value == null)
				return string.Empty;

			return ToString(value.Left) + "," + ToString(value.Top)
				+ "," + ToString(value.Width, value.MinWidth, value.MaxWidth, value.AutoWidth)
				+ "," + ToString(value.Height, value.MinHeight, value.MaxHeight, value.AutoHeight);
		}

		/// <summary>
		/// Width 100 with default limits and auto set prints "100*"; with limits 50 and 200 it
		/// prints "100*{50,200}".
		/// </summary>
		private static string ToString(int value, int minValue, int maxValue, bool auto)
		{
			if (minValue == 0 && maxValue == int.MaxValue)
			{
				if (!auto)
					return value.ToString(CultureInfo.InvariantCulture);
				return value.ToString(CultureInfo.InvariantCulture) + "*";
			}

			return value.ToString(CultureInfo.InvariantCulture)
				+ (auto ? "*" : string.Empty)
				+ "{" + minValue.ToString(CultureInfo.InvariantCulture)
				+ "," + maxValue.ToString(CultureInfo.InvariantCulture) + "}";
		}
		#endregion
		#endregion
	}
}
