/*
 * Writes text objects for a PDF content stream. Open and Close wrap the output in BT and ET.
 * SetFont, SetFillColor, SetFillPattern, SetCharSpacing and SetPosition only record state and
 * raise pending flags, and OutText then writes just the pending state before the characters. The
 * text matrix starts as a vertical flip and also carries synthetic styling: SetFont stretches it
 * for bold and shears it for italic when the font lacks that style. Apart from a full Tm, moves
 * are written as relative Td steps from the last written origin.
 */
using System;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.PDF.Operators
{
    internal class TextOperator : Operator
    {
        public TextOperator()
        {
            // Starting at -1 makes any non-negative ReferenceIndex of the first font count as a
            // change.
            this._referenceIndex = -1;
            // The matrix (1, 0, 0, -1, 0, 0) flips the y axis of text space.
            this._matrix = new Matrix(1f, 0f, 0f, -1f, 0f, 0f);
        }

        public Matrix Matrix
        {
            get
            {
                return this._matrix;
            }
        }

        /// <summary>
        /// ForceApplyFont and ForceApplyMatrix make the next OutText write Tf or Tm even when the
        /// recorded values have not changed.
        /// </summary>
        public void ForceApplyFont()
        {
            this._applyFont = true;
        }

        public void ForceApplyMatrix()
        {
            this._applyMatrix = true;
        }

        public void OutText(string text)
        {
            if (text == null) throw new ArgumentNullException("text");
            // Nothing is written while inactive or before SetFont, and pending flags stay set for
            // a later call.
            if (this._active && this._font != null)
            {
                int length = text.Length;
                // An empty string, or a single space or control character, writes nothing and
                // leaves the last origin unchanged.
                if (length == 0 || (length == 1 && text[0] <= ' ')) return;
                if (this._applyFillPattern)
                {
                    this._writer.Write("/Pattern cs ");
                    this._writer.Write("/");
                    this._writer.Write(this._fillPattern.ResourceName());
                    this._writer.Write(" scn ");
                    this._applyFillPattern = false;
                }
                if (this._applyFillColor)
                {
                    this._writer.Write(this._fillR);
                    this._writer.Write(" ");
                    this._writer.Write(this._fillG);
                    this._writer.Write(" ");
                    this._writer.Write(this._fillB);
                    this._writer.Write(" rg ");
                    this._applyFillColor = false;
                }
                if (this._applyCharSpacing)
                {
                    // Tc is measured in text space, which the matrix scales by M11, so dividing
                    // keeps the visible spacing as set; with synthetic bold (M11 1.15), a spacing
                    // of 2.3 is written as 2 Tc.
                    this._writer.Write(this._charSpacing / this._matrix.M11);
                    this._writer.Write(" Tc ");
                    this._applyCharSpacing = false;
                }
                if (this._applyMatrix)
                {
                    this._writer.Write(this._matrix.M11);
                    this._writer.Write(" ");
                    this._writer.Write(this._matrix.M12);
                    this._writer.Write(" ");
                    this._writer.Write(this._matrix.M21);
                    this._writer.Write(" ");
                    this._writer.Write(this._matrix.M22);
                    this._writer.Write(" ");
                    this._writer.Write(this._matrix.OffsetX);
                    this._writer.Write(" ");
                    this._writer.Write(this._matrix.OffsetY);
                    this._writer.Write(" Tm ");
                    this._applyMatrix = false;
                }
                else
                {
                    // Inverts the line matrix to turn the offset change into Td operands, ignoring
                    // M12, which this class leaves at zero: ty = dy/M22 and tx = (dx -
                    // ty*M21)/M11. With M11 1, M21 0 and M22 -1, a move from (72, 100) to (72,
                    // 114) writes 0 -14 Td; with italic shear M21 0.35 it writes 4.9 -14 Td. This
                    // holds only while the line matrix in the output has this scale and shear at
                    // (_posX, _posY).
                    float x = this._matrix.OffsetX - this._posX;
                    float y = this._matrix.OffsetY - this._posY;
                    x /= this._matrix.M11;
                    y /= this._matrix.M22;
                    x -= y * this._matrix.M21 / this._matrix.M11;
                    // Rounds to three decimals. Convert.ToInt32 rounds half to even and throws
                    // OverflowException when a value times 1000 exceeds the int range.
                    x = Convert.ToInt32(x * 1000) / 1000f;
                    y = Convert.ToInt32(y * 1000) / 1000f;

                    this._writer.Write(x);
                    this._writer.Write(" ");
                    this._writer.Write(y);
                    this._writer.Write(" Td ");
                }
                // Records the origin just written so that the next call moves relative to it.
                this._posX = this._matrix.OffsetX;
                this._posY = this._matrix.OffsetY;
                bool stringActive = false;
                bool enableCIDFontRendering = this._font.EnableCIDFontRendering;
                // The font check runs per character, after CharCode, so a change of ReferenceIndex
                // mid-string closes the open string with Tj and writes a new Tf before the next
                // character.
                for (int i = 0; i < length; i++)
                {
                    char ch = text[i];
                    int charCode = 0;
                    if (!enableCIDFontRendering)
                    {
                        charCode = this._font.CharCode(ch);
                    }

                    if (this._applyFont || this._referenceIndex != this._font.ReferenceIndex)
                    {
                        this._applyFont = false;
                        this._referenceIndex = this._font.ReferenceIndex;
                        if (stringActive)
                        {
                            this._writer.Write(enableCIDFontRendering ? "> Tj " : ") Tj ");
                            stringActive = false;
                        }
                        this._writer.Write("/");
                        this._writer.Write(this._font.ResourceName());
                        this._writer.Write(" ");
                        this._writer.Write(this._fontSize);
                        this._writer.Write(" Tf ");
                    }
                    if (!stringActive)
                    {
                        this._writer.Write(enableCIDFontRendering ? "<" : "(");
                        stringActive = true;
                    }
                    if (enableCIDFontRendering)
                    {
                        // Each glyph id takes at least four hex digits, e.g. 1A is written as
                        // 001A, inside a <...> hex string.
                        this._writer.Write(Converter.ToHex(this._font.GlyphId(ch)).PadLeft(4, '0'));
                        this._font.WriteOutCIDFontRenderingInformation(ch);
                    }
                    else
                    {
                        if (this._font.Symbolic)
                        {
                            // Symbolic fonts write each character as a backslash and
                            // Converter.ToOctal of its code; other fonts write the code as a
                            // single character inside a (...) literal string.
                            this._writer.Write("\\" + Converter.ToOctal((int)this._font.CharCode(ch)));
                        }
                        else
                        {
                            this._writer.Write((char)charCode);
                        }
                    }
                }
                if (stringActive)
                {
                    this._writer.Write(enableCIDFontRendering ? "> Tj " : ") Tj ");
                    stringActive = false;
                }
                this._empty = false;
            }
        }

        public void SetCharSpacing(float value)
        {
            this._charSpacing = value;
            this._applyCharSpacing = true;
        }

        /// <summary>
        /// A colour cancels a pending pattern and SetFillPattern cancels a pending colour, so the
        /// later call wins at the next OutText.
        /// </summary>
        public void SetFillColor(float r, float g, float b)
        {
            this._fillR = r;
            this._fillG = g;
            this._fillB = b;
            this._applyFillColor = true;
            this._applyFillPattern = false;
        }

        public void SetFillPattern(Pattern pattern)
        {
            if (pattern == null) throw new ArgumentNullException("pattern");
            this._fillPattern = pattern;
            this._applyFillPattern = true;
            this._applyFillColor = false;
        }

        public void SetFont(Font font)
        {
            if (font == null) throw new ArgumentNullException("font");

            // A change of name, size, reference index, bold or italic against the previous font
            // makes OutText emit Tf.
            if (this._fontName == null || this._fontName != font.Name)
            {
                this._fontName = font.Name;
                this._applyFont = true;
            }

            if (this._fontSize != font.Size)
            {
                this._fontSize = font.Size;
                this._applyFont = true;
            }

            if (this._referenceIndex != font.ReferenceIndex)
            {
                this._referenceIndex = font.ReferenceIndex;
                this._applyFont = true;
            }

            FontStyle style = font.Style;
            bool bold = (style & FontStyle.Bold) == FontStyle.Bold;
            bool italic = (style & FontStyle.Italic) == FontStyle.Italic;

            FontStyle internalStyle = font.InternalStyle;
            bool internalBold = (internalStyle & FontStyle.Bold) == FontStyle.Bold;
            bool internalItalic = (internalStyle & FontStyle.Italic) == FontStyle.Italic;

            if (this._bold != bold)
            {
                this._bold = bold;
                this._applyFont = true;
            }

            // Synthetic bold: when bold is requested but the font's own style is not bold, M11
            // becomes 1.15. A bold face or a non-bold request sets M11 back to 1. The M11 == 1f
            // test stops the stretch from being applied twice.
            if (_bold && !internalBold && this._matrix.M11 == 1f)
            {
                this._matrix.M11 = 1.15f;
                this._applyMatrix = true;
            }

            if (_bold && internalBold && this._matrix.M11 != 1f)
            {
                this._matrix.M11 = 1f;
                this._applyMatrix = true;
            }

            if (!_bold && this._matrix.M11 != 1f)
            {
                this._matrix.M11 = 1f;
                this._applyMatrix = true;
            }

            if (this._italic != italic)
            {
                this._italic = italic;
                this._applyFont = true;
            }

            // Synthetic italic works the same way with a shear of 0.35 in M21, which also feeds
            // the Td computation in OutText.
            if (_italic && !internalItalic && this._matrix.M21 == 0f)
            {
                this._matrix.M21 = 0.35f;
                this._applyMatrix = true;
            }

            if (_italic && internalItalic && this._matrix.M21 != 0f)
            {
                this._matrix.M21 = 0f;
                this._applyMatrix = true;
            }

            if (!_italic && this._matrix.M21 != 0f)
            {
                this._matrix.M21 = 0f;
                this._applyMatrix = true;
            }

            this._font = font;
        }

        /// <summary>
        /// Rounded to three decimals like the Td operands and only stored; OutText turns the change
        /// into Td or Tm.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            this._matrix.OffsetX = Convert.ToInt32(x * 1000) / 1000f;
            this._matrix.OffsetY = Convert.ToInt32(y * 1000) / 1000f;
        }

        /// <summary>
        /// The active check keeps BT and ET balanced across repeated Open and Close calls, and
        /// Close leaves ET in the buffer for the next flush.
        /// </summary>
        public override void Close()
        {
            if (this._active)
            {
                this._writer.Write((byte)'\n');
                this._writer.Write("ET");
                this._writer.Write((byte)'\n');
                this._active = false;
            }
        }

        public override void Open()
        {
            if (!this._active)
            {
                this._writer.Write((byte)'\n');
                this._writer.Write("BT");
                this._writer.Write((byte)'\n');
                this._active = true;
            }
        }

        private Font _font;

        private string _fontName;

        private float _fontSize;

        private bool _bold;

        private bool _italic;

        private int _referenceIndex;

        private Matrix _matrix;

        private float _posX;

        private float _posY;

        private float _fillR;

        private float _fillG;

        private float _fillB;

        private Pattern _fillPattern;

        private float _charSpacing;

        private bool _applyFont;

        private bool _applyMatrix;

        private bool _applyFillColor;

        private bool _applyFillPattern;

        private bool _applyCharSpacing;
    }
}
