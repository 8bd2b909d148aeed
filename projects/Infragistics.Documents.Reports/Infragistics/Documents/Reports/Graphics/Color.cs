/*
 * Holds a color as four private bytes for alpha, red, green and blue, which are set only in the
 * constructors and never changed afterwards. A color can be built from separate components, from a
 * packed ARGB integer or from a System.Drawing.Color. It converts back out as a packed integer, a
 * '#'-prefixed hex string or a System.Drawing.Color. Parse reads hex strings and decimal ARGB/RGB
 * lists, and passes any other text to Colors.GetColor. Equality and hashing both use all four
 * channels, so two separate instances with the same channels behave as the same value.
 */
using System;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics
{
	///	<summary>
	///		Represents a color.
	///	</summary>
    public class Color
	{
		#region Private members

        private byte _a;
        private byte _r;
        private byte _g;
        private byte _b;

		#endregion // Private members

		#region Constructor
		
        /// <summary>
        /// Alpha defaults to 255, which gives a fully opaque color.
        /// </summary>
        public Color(byte r, byte g, byte b)
            : this(255, r, g, b) { }

        public Color(byte a, byte r, byte g, byte b)
        {
            _a = a;
            _r = r;
            _g = g;
            _b = b;
        }

        [CLSCompliant(false)]
        public Color(uint value)
        {
            // Alpha comes from the top byte and blue from the bottom byte, so 0xFF123456 gives
            // a=255, r=0x12, g=0x34, b=0x56. The byte casts drop the higher bits after each shift.
            _a = (byte)(value >> 24);
            _r = (byte)(value >> 16);
            _g = (byte)(value >> 8);
            _b = (byte)(value);
        }

        public Color(System.Drawing.Color color)
        {
            _a = color.A;
            _r = color.R;
            _g = color.G;
            _b = color.B;
        }

		#endregion // Constructor

		#region Public members

		///	<summary>
		///		Gets a value indicating the alpha portion of the color.
		///	</summary>
        public byte A
        {
            get { return _a; }
        }

		///	<summary>
		///		Gets a value indicating the red portion of the color.
		///	</summary>
        public byte R
        {
            get { return _r; }
        }

		///	<summary>
		///		Gets a value indicating the green portion of the color.
		///	</summary>
        public byte G
        {
            get { return _g; }
        }

		///	<summary>
		///		Gets a value indicating the blue portion of the color.
		///	</summary>
        public byte B
        {
            get { return _b; }
        }

		///	<summary>
		///		Gets the name of the colors if it is a well-known color.
		///	</summary>
        public string Name
        {
            get { return Colors.GetName(this); }
        }

		#endregion // Public members

		#region Methods

		/// <summary>
		/// Checks null first, then takes a shortcut when both references are the same object, and
		/// otherwise compares all four channels.
		/// </summary>
		public bool Equals(Color color)
        {
            if (color == null) return false;
            if ((object)color == (object)this) return true;
            if (_a == color.A &&
                _r == color.R &&
                _g == color.G &&
                _b == color.B) return true;

            return false;
        }

        [CLSCompliant(false)]
        public uint ToARGB()
        {
            // Reverses the uint constructor by shifting alpha up one byte at a time and OR-ing
            // each channel into the low byte. For example, a=255, r=0x12, g=0x34, b=0x56 gives
            // 0xFF123456.
            uint v = _a;
            v = v << 8;
            v |= _r;
            v = v << 8;
            v |= _g;
            v = v << 8;
            v |= _b;
            return (uint)v;
        }

        public string ToHex()
        {
            CharBuffer cb = new CharBuffer();

            cb.Add('#');
            // Alpha is written only when the color is not fully opaque, so opaque colors produce
            // the shorter form that has no alpha part.
            if (_a != 255) cb.Add(Converter.ToHex(_a));
            cb.Add(Converter.ToHex(_r));
            cb.Add(Converter.ToHex(_g));
            cb.Add(Converter.ToHex(_b));

            return cb.ToString();
        }

        internal System.Drawing.Color ToNative()
        {
            return System.Drawing.Color.FromArgb(_a, _r, _g, _b);
        }

		#endregion // Methods

		#region Static members

		///	<summary>
		///		Returns a new instance of Color with values copied from 'value'
		///	</summary>
        internal static Color Parse(string value)
        {
            if (value == null) return null;
            int len = value.Length;
            if (len == 0) return null;

            // Reads the hex string by its total length, including '#'. A length of 4 or 5 means
            // one digit per channel, and 7 or 9 means two digits per channel. The 5 and 9 forms
            // start with alpha.
            if (value[0] == '#')
            {
                byte a = 255, r = 0, g = 0, b = 0;
                switch (len)
                {
                    case 4:
                        // A single hex digit is repeated into both halves of the byte, so "#F80"
                        // becomes r=0xFF, g=0x88, b=0x00.
                        r = Convert.ToByte(value.Substring(1, 1), 16);
                        r |= (byte)(r << 4);
                        g = Convert.ToByte(value.Substring(2, 1), 16);
                        g |= (byte)(g << 4);
                        b = Convert.ToByte(value.Substring(3, 1), 16);
                        b |= (byte)(b << 4);
                        break;
                    case 5:
                        a = Convert.ToByte(value.Substring(1, 1), 16);
                        a |= (byte)(a << 4);
                        r = Convert.ToByte(value.Substring(2, 1), 16);
                        r |= (byte)(r << 4);
                        g = Convert.ToByte(value.Substring(3, 1), 16);
                        g |= (byte)(g << 4);
                        b = Convert.ToByte(value.Substring(4, 1), 16);
                        b |= (byte)(b << 4);
                        break;
                    case 7:
                        r = Convert.ToByte(value.Substring(1, 2), 16);
                        g = Convert.ToByte(value.Substring(3, 2), 16);
                        b = Convert.ToByte(value.Substring(5, 2), 16);
                        break;
                    case 9:
                        a = Convert.ToByte(value.Substring(1, 2), 16);
                        r = Convert.ToByte(value.Substring(3, 2), 16);
                        g = Convert.ToByte(value.Substring(5, 2), 16);
                        b = Convert.ToByte(value.Substring(7, 2), 16);
                        break;
                    // Any other length after '#' falls through to opaque black, since a=255 and r,
                    // g and b keep their zero starting values.
                    default:
                        break;
                }
                return new Color(a, r, g, b);
            }
            else
            {
                int state = -1;
                // The state starts at 0 for "ARGB" and at 1 for "RGB", so an RGB list skips alpha
                // and alpha stays 255. The loop starts at index 4 - state, which is just past
                // either prefix.
                if (value.StartsWith("ARGB")) state = 0;
                else if (value.StartsWith("RGB")) state = 1;

                if (state != -1)
                {
                    byte a = 255, r = 0, g = 0, b = 0;
                    int c = 0;
                    bool res = false;
                    for (int i = 4 - state; i < len; i++)
                    {
                        char ch = value[i];
                        if (Char.IsNumber(ch))
                        {
                            // Builds up a decimal number from the digit characters. Each later
                            // non-digit stores that number in the channel chosen by the state and
                            // then moves on to the next channel.
                            c = c * 10 + (byte)ch - 48;
                            res = true;
                        }
                        else
                        {
                            if (res)
                            {
                                switch (state)
                                {
                                    case 0:
                                        a = (byte)c;
                                        break;
                                    case 1:
                                        r = (byte)c;
                                        break;
                                    case 2:
                                        g = (byte)c;
                                        break;
                                    case 3:
                                        // The byte cast keeps only the low eight bits, so a value
                                        // such as 300 is stored as 44.
                                        b = (byte)c;

                                        // Returns only once blue has been ended by a non-digit
                                        // character. For example, "ARGB(128,255,0,0)" gives a=128,
                                        // r=255, g=0, b=0 when it reaches ')'. Without a character
                                        // after blue, the loop ends and the text is passed to
                                        // Colors.GetColor.
                                        return new Color(a, r, g, b);
                                }
                                state++;
                                c = 0;
                                res = false;
                            }
                        }
                    }
                }

                return Colors.GetColor(value);
            }
        }

        public override int GetHashCode()
        {
            // XORs the four channels. Channels that are equal under Equals give equal hashes,
            // which keeps the hash consistent with both Equals overloads.
            return _a.GetHashCode() ^
                _b.GetHashCode() ^
                _g.GetHashCode() ^
                _r.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Color color = obj as Color;
            if (color == null) return false;
            return A == color.A && B == color.B && G == color.G && R == color.R;
        }

		#endregion // Static members
	}
}
