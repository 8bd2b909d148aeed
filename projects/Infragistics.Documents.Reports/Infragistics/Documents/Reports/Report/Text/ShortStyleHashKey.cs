/*
 * A hash-table key pairing a Font with a Brush. Two keys are equal only when they hold the very
 * same font and brush instances, and the hash is the XOR of the two objects' hash codes.
 */
using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text
    {
    /// <summary>
    /// Specifies a key for short style hash table.
    /// </summary>
	public class ShortStyleHashKey
		{
		// INITIALIZERS ---------------------------------------------------------

        #region ShortStyleHashKey

        public ShortStyleHashKey(Font font, Brush brush)
            {
            // Both values are required, because GetHashCode calls GetHashCode on each of them
            // without a null check.
            if (font == null)
                throw new ArgumentNullException("font");

            if (brush == null)
                throw new ArgumentNullException("brush");

            this._font = font;
            this._brush = brush;
            }

        #endregion

        // FIELDS ---------------------------------------------------------------

        private Font _font;
        private Brush _brush;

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
        #region Font

        public Font Font
            {
            get
                {
                return this._font;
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
                if (key is ShortStyleHashKey)
                    {
                    ShortStyleHashKey k = (ShortStyleHashKey)key;
                    // The casts to Object make these reference comparisons, so two distinct font
                    // objects with identical settings give different keys.
                    if ((Object)this._font == (Object)k.Font && (Object)this._brush == (Object)k.Brush) return true;
                    }
                return false;
                }
            }

        #endregion
        #region GetHashCode

        public override Int32 GetHashCode()
            {
            // This agrees with Equals: equal keys share both instances, and so they share both
            // hash codes.
            return this._font.GetHashCode()
                ^ this._brush.GetHashCode();
            }

        #endregion
        }
    }
