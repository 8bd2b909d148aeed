using Infragistics.Documents.Reports.Utils;
using System.Collections.Generic;
using System;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Represents a list of <see cref="ColorBlendEntry"/> objects that can be used to create shaded gradients.
	/// </summary>
	public class ColorBlend : List<ColorBlendEntry>, ISealable
	{
		#region Member Variables

		/// <summary>
		/// Set only by Seal and never cleared.
		/// </summary>
		private bool _sealed;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Infragistics.Documents.Reports.Graphics.ColorBlend"/> class.
		/// </summary>
		public ColorBlend()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Infragistics.Documents.Reports.Graphics.ColorBlend"/> class.
        /// </summary>
        public ColorBlend( System.Drawing.Drawing2D.ColorBlend blend )
        {
            if ( null == blend )
                throw new ArgumentNullException( "blend" );

            // Positions are read at the same index as Colors, so the source must have at least as
            // many positions as colours.
            for ( int i = 0, count = blend.Colors.Length; i < count; i++ )
            {
                Color color = new Color( blend.Colors[ i ] );
                float position = blend.Positions[ i ];

                this.Add( color, position );
            }
        }

		#endregion // Constructor

		#region Base Class Override

		/// <summary>
		/// adds the given color and position ot the color blend.
		/// </summary>
		/// <param name="color">The color to add.</param>
		/// <param name="position">Overriden. See Remarks.</param>
		/// <remarks>The position is the gradient position where the specified color should appear.
		/// The value can be between 0.0 and 1.0. Gradients are always drawn in the clockwise
		/// horizontal or diagonal direction or in the counterclockwise vertical direction. This
		/// means that the 0 position is at left and the 1 position is at right in diagonal and 
		/// horizontal gradients, and is at top and at bottom, respectively, in vertical ones.</remarks>
		public void Add(Color color, float position)
		{
			// Throws once the blend is sealed.
			SealableBase.VerifyNotSealed(this);
			base.Add(new ColorBlendEntry(color, position));
		}

		#endregion // Base Class Override

		#region Public Methods

		/// <summary>
		/// Creates a clone of this object.
		/// </summary>
		/// <returns>A clone of this <see cref="ColorBlend"/> object.</returns>
		public ColorBlend Clone()
		{
			// The copy and its entries start unsealed, whatever the state of this blend.
			ColorBlend colorBlend = new ColorBlend();
			
			foreach ( ColorBlendEntry colorBlendEntry in this )
			{
				colorBlend.Add(colorBlendEntry.Clone());
			}

			return colorBlend;
        }

        /// <summary>
        /// Returns a clone of this color blend object complete with the position 0 and 1.
        /// </summary>
        /// <returns></returns>
        public ColorBlend Complete()
        {
            // Requires at least one entry, because an empty blend throws on this[0]. For example,
            // red at 0.2 and blue at 0.8 give four entries: red at 0, red at 0.2, blue at 0.8 and
            // blue at 1. An end already at 0 or 1 is not duplicated.
            ColorBlend ret = new ColorBlend( );

            // Make sure we have position 0 and color at position 0 is the same as the first
            // entry in the list.
            // 
            if ( this[0].Position != 0f )
                ret.Add( this[0].Color, 0f );

            foreach ( ColorBlendEntry entry in this )
            {
                ret.Add( entry.Clone( ) );
            }

            // Pads the far end with the last colour so the gradient reaches position 1.
            if ( this[this.Count - 1].Position != 1f )
                ret.Add( this[this.Count - 1].Color, 1f );

            return ret;
        }

		/// <summary>
		/// Add the specified <see cref="Color"/> structure and float value to the collection at the specified index.
		/// </summary>
		/// <param name="index">The index in the collection to add the <see cref="ColorBlendEntry"/>.</param>
		/// <param name="color">The color to add.</param>
		/// <param name="position">The position of the color to add.</param>
		/// <remarks>
		/// <p class="body">This method overloads the <see cref="System.Collections.Generic.List&lt;ColorBlendEntry&gt;"/> Insert method.</p>
		/// </remarks>
		public void Insert(int index, Color color, float position)
		{
			SealableBase.VerifyNotSealed(this);
			base.Insert(index, new ColorBlendEntry(color, position));
		}

		/// <summary>
		/// Compares this instance against the specified colorBlend object to determine if they are equal.
		/// </summary>
		/// <param name="blend">The other <see cref="ColorBlend"/> being compared with this one.</param>
		/// <returns>Returns true if the argument has the same entries as this <see cref="ColorBlend"/>; otherwise, returns false.</returns>
		public bool Equals(ColorBlend blend)
		{
			if ( null == blend )
				return false;

			if ( (object)blend == (object)this )
				return true;

			// Entries are compared by index, so the same entries in a different order are unequal.
			if ( blend.Count != this.Count )
				return false;

			int i = 0;
			foreach ( ColorBlendEntry colorBlendEntry in this )
			{
				if ( !colorBlendEntry.Equals( blend[i] ) )
					return false;

				i++;
			}

			return true;
        }

        /// <summary>
		/// Seals this instance of <see cref="ColorBlend"/>.
		/// </summary>
		public void Seal()
		{
			// The flag is set before the entries are sealed. Sealing cascades, so the entry
			// setters also throw afterwards.
			this._sealed = true;

			foreach ( ColorBlendEntry colorBlendEntry in this )
				colorBlendEntry.Seal();
		}

		internal System.Drawing.Drawing2D.ColorBlend ToNative()
		{
			int count = this.Count;

			// Colors and Positions are both sized to Count, so an empty blend converts to empty
			// arrays.
			System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend( count );

			for ( int i = 0; i < count; i++ )
			{
				ColorBlendEntry entry = this[i];
				blend.Colors[i] = entry.Color.ToNative( );
				blend.Positions[i] = entry.Position;
			}

			return blend;
		}

		#endregion // Public Methods

        #region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is sealed.
		/// </summary>
		public bool IsSealed
		{
			get { return this._sealed; }
		}

        #endregion // Properties
    }
}
