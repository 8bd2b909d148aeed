using System;

namespace Infragistics.Documents.Reports.Report
    {
    /// <summary>
    /// Specifies margins.
	/// </summary>
	public class Margins
		{
        // INITIALIZERS ---------------------------------------------------------

        #region Margins()

        /// <summary>
        /// Constructs empty margins (all zero).
        /// </summary>
        public Margins()
            {
            }

        #endregion
        #region Margins(value)

        /// <summary>
        /// Constructs margins having all values set to the corresponding parameter.
        /// </summary>
        /// <param name="value">An initial value for each [left, right, top, bottom] margin. Must not be negative.</param>
        public Margins(Single value)
            {
            // Negative values throw; zero is allowed.
            if (value < 0.0F)
                throw new ArgumentOutOfRangeException("value", "[0.0, ...]");

            this._left = value;
            this._right = value;
            this._top = value;
            this._bottom = value;
            }

        #endregion
        #region Margins(h, v)

        /// <summary>
        /// Constructs margins having separate values set for horizontal and vertical.
        /// </summary>
        /// <param name="h">An initial value for each [left, right] margin. Must not be negative.</param>
        /// <param name="v">An initial value for each [top, bottom] margin. Must not be negative.</param>
        public Margins(Single h, Single v)
            {
            if (h < 0.0F)
                throw new ArgumentOutOfRangeException("h", "[0.0, ...]");

            if (v < 0.0F)
                throw new ArgumentOutOfRangeException("v", "[0.0, ...]");

            this._left = h;
            this._right = h;
            this._top = v;
            this._bottom = v;
            }

        #endregion
        #region Margins(left, right, top, bottom)

        /// <summary>
        /// Constructs margins having separate values set for each [left, right, top, bottom].
        /// </summary>
        /// <param name="left">An initial value for left margin. Must not be negative.</param>
        /// <param name="right">An initial value for right margin. Must not be negative.</param>
        /// <param name="top">An initial value for top margin. Must not be negative.</param>
        /// <param name="bottom">An initial value for bottom margin. Must not be negative.</param>
        public Margins(Single left, Single right, Single top, Single bottom)
            {
            if (left < 0.0F)
                throw new ArgumentOutOfRangeException("left", "[0.0, ...]");

            if (right < 0.0F)
                throw new ArgumentOutOfRangeException("right", "[0.0, ...]");

            if (top < 0.0F)
                throw new ArgumentOutOfRangeException("top", "[0.0, ...]");

            if (bottom < 0.0F)
                throw new ArgumentOutOfRangeException("bottom", "[0.0, ...]");

            this._left = left;
            this._right = right;
            this._top = top;
            this._bottom = bottom;
            }

        #endregion

        // FIELDS ---------------------------------------------------------------

        private Single _left;
        /// <summary>
        /// Each field stays zero or above, since every setter and constructor rejects negatives.
        /// </summary>
        private Single _right;
        private Single _top;
        private Single _bottom;

		// PROPERTIES -----------------------------------------------------------

        #region All

        /// <summary>
        /// Sets all four margins.
        /// </summary>
        public Single All
            {
            // Write-only; the check runs before any field changes, so a bad value leaves all four
            // unchanged.
            set
                {
                if (value < 0.0F)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                this._left = value;
                this._right = value;
                this._top = value;
                this._bottom = value;
                }
            }

        #endregion
        #region Bottom

        /// <summary>
        /// Bottom margin. Default value is zero.
		/// </summary>
        public Single Bottom
            {
            get
                {
                return this._bottom;
                }
            set
                {
                if (value < 0.0F)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                this._bottom = value;
                }
            }

        #endregion
        #region Horizontal

        /// <summary>
        /// Sets both left and right margins.
        /// </summary>
        public Single Horizontal
            {
            // Write-only; the check runs before either field changes.
            set
                {
                if (value < 0.0F)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                this._left = value;
                this._right = value;
                }
            }

        #endregion
        #region Left

        /// <summary>
        /// Left margin. Default value is zero.
		/// </summary>
        public Single Left
            {
            get
                {
                return this._left;
                }
            set
                {
                if (value < 0.0F)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                this._left = value;
                }
            }

        #endregion
        #region Right

        /// <summary>
        /// Right margin. Default value is zero.
		/// </summary>
        public Single Right
            {
            get
                {
                return this._right;
                }
            set
                {
                if (value < 0.0F)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                this._right = value;
                }
            }

        #endregion
        #region Top

        /// <summary>
        /// Top margin. Default value is zero.
		/// </summary>
        public Single Top
            {
            get
                {
                return this._top;
                }
            set
                {
                if (value < 0.0F)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                this._top = value;
                }
            }

        #endregion
        #region Vertical

        /// <summary>
        /// Sets both top and bottom margins.
        /// </summary>
        public Single Vertical
            {
            // Write-only; the check runs before either field changes.
            set
                {
                if (value < 0.0F)
                    throw new ArgumentOutOfRangeException(null, "[0.0, ...]");

                this._top = value;
                this._bottom = value;
                }
            }

        #endregion
        }
    }
