using System;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Utils {

	/// <summary>
	/// Unit and number conversions
	/// </summary>
	public static class Converter {

		#region Ïîëÿ äàííûõ
        /// <summary>
        /// The invariant culture makes parsing and formatting use '.' as the decimal separator
        /// whatever the user's locale.
        /// </summary>
        private static NumberFormatInfo _nfi = CultureInfo.InvariantCulture.NumberFormat;
        private static DateTimeFormatInfo _dtfi = CultureInfo.InvariantCulture.DateTimeFormat;

		#endregion // Ïîëÿ äàííûõ

		#region Ñâîéñòâà

		/// <summary>
		/// Format Info
		/// </summary>
		public static DateTimeFormatInfo DateTimeFormatInfo {
			get { 
                return _dtfi;
            }
		}

		/// <summary>
		/// Format Info
		/// </summary>
		public static NumberFormatInfo NumberFormatInfo {
			get { 
                return _nfi;
            }
		}

		#endregion // Ñâîéñòâà
        
        #region Ìåòîäû 
		/// <summary>
		/// Converts millimeters to points
		/// </summary>
		/// <param name="mm"></param>
		/// <returns></returns>
		public static float MillimetersToPoints(float mm) {
			// There are 25.4 mm in an inch and 72 points in an inch, so 25.4 mm gives 72 pt.
			return mm / 25.4f * 72f;
		}


		/// <summary>
		/// Converts pixels to points
		/// </summary>
		/// <param name="pixels"></param>
		/// <returns></returns>
		public static float PixelsToPoints(float pixels) {
			// This assumes 96 pixels per inch, so 96 px gives 72 pt.
			return pixels / 96f * 72f;
		}


		/// <summary>
		/// Converts points to millimeters
		/// </summary>
		/// <param name="points"></param>
		/// <returns></returns>
		public static float PointsToMillimeters(float points) {
			return points / 72 * 25.4f;
		}


		/// <summary>
		/// Converts points to pixels
		/// </summary>
		/// <param name="points"></param>
		/// <returns></returns>
		public static float PointsToPixels(float points) {
			return points / 72f * 96f;
		}


		/// <summary>
		/// Converts points to twips
		/// </summary>
		/// <param name="points"></param>
		/// <returns></returns>
		public static float PointsToTwips(float points) {
			// There are 20 twips in a point, so 12 pt gives 240 twips.
			return points * 20f;
		}

		/// <summary>
		/// Original Documentation
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string[] Split(string data) {
			// Every field is trimmed. A trailing comma adds no empty field, but ",," gives empty
			// fields in the middle.
			if (data == null) return null;
			var l = new List<string>();
			var cb = new CharBuffer();
			foreach (char ch in data) {
				if (ch == ',') {
                    l.Add(cb.ToString().Trim());
					cb.Clear();
				} else {
					cb.Add(ch);
				}
			}
			if (cb.Count > 0)
				l.Add(cb.ToString().Trim());
            return l.ToArray();
		}


		/// <summary>
		/// Convert to a Binary number string equivalent
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ToBin(int value) {
			if (value == 0) return "0";

			var length = 32;
			var chars = new char[length];
			var position = length - 1;
			// The uint cast makes negative values print their full two's-complement bits. For
			// example, -1 gives 32 ones.
			uint n = (uint)value;

			int m = 1;
			while (n != 0) {
				// n & 1 is always 0 or 1, so only the first two hex digit characters are used.
				var d = (int)(n & m);
				chars[position] = Defs.HexDigits[d];
				position--;
				n >>= 1;
			}
			position++;

			return new string(chars, position, length - position);
		}


		/// <summary>
		/// Converts a character to a digit in the given radix
		/// </summary>
		/// <param name="ch"></param>
		/// <param name="radix"></param>
		/// <returns></returns>
		public static int ToDigit(char ch, int radix) {
			int digit = 0;
			switch (radix) {
				case 8:
					// Octal and decimal do no range check. A character that is not a digit gives
					// an out-of-range or negative value.
					digit = ch - '0';
					break;
				case 10:
					digit = ch - '0';
					break;
				case 16:
					// Hex accepts either case. Any other character gives 0.
					if (ch >= '0' && ch <= '9')
						digit = ch - '0';
					else if (ch >= 'a' && ch <= 'f')
						digit = ch - 'a' + 10;
					else if (ch >= 'A' && ch <= 'F')
						digit = ch - 'A' + 10;
					break;
			}
			return digit;
		}


		/// <summary>
		/// Converts a byte to a two-digit hexadecimal string
		/// </summary>
		/// <param name="b"></param>
		/// <returns></returns>
		public static string ToHex(byte b) {
			// The high nibble comes first, so 0x3C gives "3C".
			return new string(
				new char[] { Defs.HexDigits[b >> 4], Defs.HexDigits[b & 0xF] }, 0, 2);
		}


		/// <summary>
		/// Original Documentation
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ToHex(int value) {
			if (value == 0) return "0";

			var length = 8;
			var chars = new char[length];
			var position = length - 1;
			// Negative values print as 8 hex digits of two's complement. For example, -1 gives
			// "FFFFFFFF".
			uint n = (uint)value;

			int m = 15;
			while (n != 0) {
				var d = (int)(n & m);
				chars[position] = Defs.HexDigits[d];
				position--;
				n >>= 4;
			}
			position++;

			return new string(chars, position, length - position);
		}


		/// <summary>
		/// Converts an integer number to a string that contains alphabetic digits.
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public static string ToLetterNumber(int number) {
			var sb = new StringBuilder();
			// Numbering repeats a letter instead of counting in base 26: 1 gives "a", 27 gives
			// "aa", 53 gives "aaa".
			var ch = (char)('a' + (number - 1) % 26);
			sb.Append(ch);
			while (number > 26) {
				number -= 26;
				sb.Append(ch);
			}
			return sb.ToString();
		}


		/// <summary>
		/// Original Documentation
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static int ToInt(string s) {
			if (s == null)
				throw new ArgumentNullException("s");

			var length = s.Length;
			// An empty string gives 0, and a single character is read as one decimal digit.
			if (length == 0) return 0;
			if (length == 1) return ToDigit(s[0], 10);

			var i = 0;
			var j = 0;
			var isNegative = false;
			if (s[j] == '-') {
				if (length == 2)
					return -ToDigit(s[1], 10);
				isNegative = true;
				j++;
			}
			var radix = 10;
			// Following C conventions, a leading "0" means octal and "0x" means hex. For example,
			// "010" gives 8 and "0x1F" gives 31. Uppercase "0X" is not recognised.
			if (s[j] == '0') {
				radix = 8;
				j++;
				if (s[j] == 'x') {
					radix = 16;
					j++;
				}
			}
			while (j < length) {
				var ch = s[j];
				// Overflow wraps silently, because unchecked int arithmetic is the default.
				i *= radix;
				i += ToDigit(ch, radix);
				j++;
			}
			if (isNegative) i = -i;
			return i;
		}
		

		/// <summary>
		/// Convert to an Octal number string equavalent
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ToOctal(int value) {
			if (value == 0) return "0";

			var length = 12;
			var chars = new char[length];
			var position = length - 1;
			// The uint cast makes negative values print as 11 octal digits of two's complement.
			uint n = (uint)value;

			int m = 7;
			while (n != 0) {
				var d = (int)(n & m);
				chars[position] = Defs.HexDigits[d];
				position--;
				n >>= 3;
			}
			position++;

			return new string(chars, position, length - position);
		}


		/// <summary>
		/// Original Documentation
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static float ToPoints(string s) {
			if (s == null) 
                throw new ArgumentNullException("s");
			// The unit suffixes are case-sensitive. A value with no suffix is already in points.
			if (s.EndsWith("pt")) {
				s = s.Substring(0, s.Length - 2);
				s = s.Trim();
				return Convert.ToSingle(s, NumberFormatInfo);
			} else if (s.EndsWith("px")) {
				s = s.Substring(0, s.Length - 2);
				s = s.Trim();
				return PixelsToPoints(Convert.ToSingle(s, NumberFormatInfo));
			} else if (s.EndsWith("tw")) {
				s = s.Substring(0, s.Length - 2);
				s = s.Trim();
				return TwipsToPoints(Convert.ToSingle(s, NumberFormatInfo));
			} else if (s.EndsWith("mm")) {
				s = s.Substring(0, s.Length - 2);
				s = s.Trim();
				return MillimetersToPoints(Convert.ToSingle(s, NumberFormatInfo));
			} else {
				return Convert.ToSingle(s, NumberFormatInfo);
			}
		}


		/// <summary>
		/// Converts an Arabic number into a Roman.
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public static string ToRomanNumber(int number) {
			// The thousands table stops at five m's, so values are clamped to 1-5999. For example,
			// 0 gives "i".
			const int RomanNumberLimit = 5999;

			var s = "";
			if (number < 1) number = 1;
			if (number > RomanNumberLimit) number = RomanNumberLimit;
			// Splits the number into decimal digits. For 1994, m=1, c=9, x=9 and i=4, which gives
			// "mcmxciv".
			var m = (number - number % 1000) / 1000;
			number -= m * 1000;
			var c = (number - number % 100) / 100;
			number -= c * 100;
			var x = (number - number % 10) / 10;
			var i = number % 10;
			s += Defs.RomanThousands[m];
			s += Defs.RomanHundreds[c];
			s += Defs.RomanTens[x];
			s += Defs.RomanUnits[i];
			return s;
		}


		/// <summary>
		/// Converts an integer number to a string
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ToString(int value) {
			// MinValue cannot be negated, so it is returned before the sign is removed.
			if (value == int.MinValue) return "-2147483648";
			if (value == int.MaxValue) return "2147483647";
			if (value == 0) return "0";

			// Twelve characters hold ten digits plus a sign.
			var length = 12;
			var chars = new char[length];

			var sign = false;
			if (value < 0) {
				sign = true;
				value = -value;
			}

			var position = length - 1;
			while (value != 0) {
				int n = value % 10;
				chars[position--] = Defs.Digits[n];
				value /= 10;
			}
			if (sign)
				chars[position] = '-';
			else
				position++;
			return new string(chars, position, length - position);
		}


		/// <summary>
		/// Original Documentation
		/// </summary>
		/// <param name="value"></param>
		/// <param name="precision"></param>
		/// <returns></returns>
		public static string ToString(float value, int precision) {
			// A precision of 3 builds the pattern "0.###", so 1.5 gives "1.5" and 2 gives "2". A
			// negative precision makes the length below 2, and the array writes then throw.
			int length = precision + 2;
			var chars = new char[length];
			chars[0] = '0';
			chars[1] = '.';
			for (int i = 2; i < length; i++) {
				chars[i] = '#';
			}
            return value.ToString(new string(chars), NumberFormatInfo);
		}


		/// <summary>
		/// Contract
		/// </summary>
		/// <param name="points"></param>
		/// <returns></returns>
		public static string ToString(Point[] points) {
			if (points == null)
				throw new ArgumentNullException("points");
			var cb = new CharBuffer();
			int count = points.Length;
			foreach (Point point in points) {
				cb.Add(point.X.ToString(NumberFormatInfo));
				cb.Add(", ");
				cb.Add(point.Y.ToString(NumberFormatInfo));
				count--;
				if (count > 0)
					cb.Add(' ');
			}
			return cb.ToString();
		}

        /// <summary>
		/// Original Documentation
		/// </summary>
		/// <param name="matrix"></param>
		/// <returns></returns>
		public static string ToString(Matrix matrix) {
			if (matrix == null) 
                throw new ArgumentNullException("matrix");
            var cb = new CharBuffer {
                ToString(matrix.M11, 3), ", ", 
                ToString(matrix.M12, 3), ", ",
                ToString(matrix.M21, 3), ", ", 
                ToString(matrix.M22, 3), ", ",
                ToString(matrix.OffsetX,3), ", ", 
                ToString(matrix.OffsetY,3)
            };
            return cb.ToString();
		}

		/// <summary>
		/// Original Documentation
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		internal static string ToString(Path path) {
			if (path == null)
				throw new ArgumentNullException("path");

			var cb = new CharBuffer();
			// The "F 1" prefix selects the nonzero winding fill rule.
			if (path.Mode == FillMode.Winding)
				cb.Add("F 1 ");
			var command = CommandType.MoveTo;
			int count = path.Commands.Count;
			foreach (IPathCommand pc in path.Commands) {
				switch (pc.Type) {
					case CommandType.MoveTo:
						var mt = (MoveToCommand)pc;
						cb.Add("M ");
						cb.Add(ToString(mt.X, 3));
						cb.Add(", ");
						cb.Add(ToString(mt.Y, 3));
						break;
					case CommandType.LineTo:
						var lt = (LineToCommand)pc;
						// Repeated commands of the same type drop their letter, so two line-tos in
						// a row give "L x1, y1 x2, y2".
						if (command != CommandType.LineTo)
							cb.Add("L ");
						cb.Add(ToString(lt.X, 3));
						cb.Add(", ");
						cb.Add(ToString(lt.Y, 3));
						break;
					case CommandType.CurveTo:
						var ct = (CurveToCommand)pc;
						if (command != CommandType.CurveTo)
							cb.Add("C ");
						cb.Add(ToString(ct.X1, 3));
						cb.Add(", ");
						cb.Add(ToString(ct.Y1, 3));
						cb.Add(" ");
						cb.Add(ToString(ct.X2, 3));
						cb.Add(", ");
						cb.Add(ToString(ct.Y2, 3));
						cb.Add(" ");
						cb.Add(ToString(ct.X3, 3));
						cb.Add(", ");
						cb.Add(ToString(ct.Y3, 3));
						break;
					case CommandType.ClosePath:
						cb.Add("Z");
						break;
				}
				count--;
				if (count > 0)
					cb.Add(' ');
				// The type just written is remembered so the next command can leave out its
				// letter.
				command = pc.Type;
			}
			return cb.ToString();
		}


		/// <summary>
		/// Contract
		/// </summary>
		/// <param name="twips"></param>
		/// <returns></returns>
		public static float TwipsToPoints(float twips) {
			return twips / 20f;
		}

		#endregion // Ìåòîäû 
    }
}
