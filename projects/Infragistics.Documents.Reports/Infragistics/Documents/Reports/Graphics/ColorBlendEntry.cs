using System;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Stores a color and a position.
	/// </summary>
	public class ColorBlendEntry : SealableBase
	{
		#region Member Variables

		private Color _color;
		private float _position;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ColorBlendEntry"/> class with the specified <see cref="Color"/> and position value.
		/// </summary>
		/// <param name="color"><see cref="Color"/> structure that represents the color at a given position along a gradient.</param>
		/// <param name="position">Float value between 0 and 1, inclusive, that represents the position in a gradient for a specified color. The positions correspond
		/// to the specified set of color values. This means that if the first item in the color array specifies the color of the gradient at its beginning, then
		/// the first item in the position array should be zero.</param>
		public ColorBlendEntry(Color color, float position)
		{
			// Only the colour is validated. The position is stored as given.
			if (color == null)
				throw new ArgumentNullException("color");

			this._color = color;
			this._position = position;
		}

		#endregion // Constructor

		#region Public Properties

		/// <summary>
		/// Gets or sets the <see cref="Color"/>.
		/// </summary>
		public Color Color
		{
			get { return this._color; }
			set
			{
				// The sealed check runs before the null test, so a sealed entry reports that it is
				// sealed whatever value is assigned.
				VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();

				this._color = value;
			}
		}

		/// <summary>
		/// Gets or sets the position value of the <see cref="Color"/>.
		/// </summary>
		public float Position
		{
			get { return this._position; }
			set
			{
				VerifyNotSealed(this);
				this._position = value;
			}
		}

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        /// <returns>A clone of this <see cref="ColorBlendEntry"/> object.</returns>
        public ColorBlendEntry Clone()
        {
            // Built through the constructor, so the copy starts unsealed even when this entry is
            // sealed.
            return new ColorBlendEntry( this._color, this._position );
        }

        /// <summary>
        /// Compares this instance against the specified colorBlendEntry object to determine if they are equal.
        /// </summary>
        /// <param name="entry">The other <see cref="ColorBlendEntry"/> being compared with this one.</param>
        /// <returns>Returns true if the argument has the same color and position as this <see cref="ColorBlendEntry"/>; otherwise, returns false.</returns>
        public bool Equals( ColorBlendEntry entry )
        {
            if ( null == entry )
                return false;

            // The same instance short-circuits the field comparison.
            if ( (object)entry == (object)this )
                return true;

            // Positions must match exactly, so 0.5f and 0.50001f make different entries.
            if ( this._color.Equals( entry.Color ) && this._position == entry.Position )
                return true;

            return false;
        }

		#endregion // Public Properties
	}
}
