/*
 * A hash-table key for a full text style: font, font variant, brush, optional highlight brush, and
 * character and word spacing. Equality needs the same font, brush and highlight instances, an
 * equal variant and exactly equal spacings. The hash XORs the hash codes of all fields and leaves
 * out the highlight when it is null.
 */
using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text
    {
    /// <summary>
    /// Specifies a key for style hash table.
    /// </summary>
	public class StyleHashKey
		{
		// INITIALIZERS ---------------------------------------------------------

        #region StyleHashKey

        public StyleHashKey(Font font, FontVariant fontVariant, Brush brush, Brush highlight, Single charSpacing, Single wordSpacing)
            {
            // Font and brush are required, but highlight may be null; GetHashCode has a separate
            // branch for that case.
            if (font == null)
                throw new ArgumentNullException("font");

            if (brush == null)
                throw new ArgumentNullException("brush");

            this._font = font;
            this._fontVariant = fontVariant;
            this._brush = brush;
            this._highlight = highlight;
            this._charSpacing = charSpacing;
            this._wordSpacing = wordSpacing;
            }

        #endregion

        // FIELDS ---------------------------------------------------------------

        private Font _font;
        private FontVariant _fontVariant;
        private Brush _brush;
        private Brush _highlight;
        private Single _charSpacing;
        private Single _wordSpacing;

		// PROPERTIES -----------------------------------------------------------

        #region Brush

        public Brush Brush
            {
            get
                {
                return this._brush;
                }
            }

        #endregion
        #region CharSpacing

        public Single CharSpacing
            {
            get
                {
                return this._charSpacing;
                }
            }

        #endregion
        #region Font

        public Font Font
            {
            get
                {
                return this._font;
                }
            }

        #endregion
        #region FontVariant

        public FontVariant FontVariant
            {
            get
                {
                return this._fontVariant;
                }
            }

        #endregion
        #region Highlight

        public Brush Highlight
            {
            get
                {
                return this._highlight;
                }
            }

        #endregion
        #region WordSpacing

        public Single WordSpacing
            {
            get
                {
                return this._wordSpacing;
                }
            }

        #endregion
        #region Equals

        public override Boolean Equals(Object key)
            {
            if (key == null) return false;
            else if (key == (Object)this) return true;
            else
                {
                if (key is StyleHashKey)
                    {
                    StyleHashKey k = (StyleHashKey)key;
                    // Font, brush and highlight are compared by reference, so two null highlights
                    // match. The spacings use exact float equality, so 1.0 and 1.0000001 give
                    // different keys.
                    if (((Object)this._font == (Object)k.Font)
                     && (this._fontVariant == k.FontVariant)
                     && ((Object)this._brush == (Object)k.Brush)
                     && ((Object)this._highlight == (Object)k.Highlight)
                     && (this._charSpacing == k.CharSpacing)
                     && (this._wordSpacing == k.WordSpacing)) return true;
                    }
                return false;
                }
            }

        #endregion
        #region GetHashCode
        
        public override Int32 GetHashCode()
            {
            // The null check keeps GetHashCode from being called on a missing highlight. Two keys
            // that are equal under Equals have the same fields, so they take the same branch and
            // produce the same hash.
            if (this._highlight != null)
                return this._font.GetHashCode()
                    ^ this._fontVariant.GetHashCode()
                    ^ this._brush.GetHashCode()
                    ^ this._highlight.GetHashCode()
                    ^ this._charSpacing.GetHashCode()
                    ^ this._wordSpacing.GetHashCode();
            else
                return this._font.GetHashCode()
                    ^ this._fontVariant.GetHashCode()
                    ^ this._brush.GetHashCode()
                    ^ this._charSpacing.GetHashCode()
                    ^ this._wordSpacing.GetHashCode();
            }

        #endregion
        }
    }
