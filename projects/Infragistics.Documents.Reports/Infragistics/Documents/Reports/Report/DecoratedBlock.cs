/*
 * Extends Block with width, height, paddings, background and borders. Width and height start as
 * the shared MaxWidth and AutoHeight instances. The other three are created lazily on first read.
 */
using System;

namespace Infragistics.Documents.Reports.Report
{
	// Summary:
	//     This is an abstract base class that should be implemented by block
	//     entities that support sizing and decoration.
	internal abstract class DecoratedBlock : Block
	{
		#region Private static vars

		/// <summary>
		/// Shared by every block without borders of its own, so a change to it would reach all of
		/// them.
		/// </summary>
		private static Borders DefaultBorders = new Borders();

		#endregion Private static vars

		#region Member variables
		
		protected Width _width;
		protected Height _height;
		protected Paddings _paddings;
		protected Background _background;
		private Borders _borders;

		#endregion Member variables
		
		#region Constructor
		
		public DecoratedBlock( Report report ) : base( report )
		{
			// Both start non-null, and their setters reject null, so Width and Height never return
			// null.
			this._width = MaxWidth.Instance;
			this._height = AutoHeight.Instance;
		}

		#endregion Constructor
		
		#region Properties
		
		public Background Background
		{
			get
			{
				// The first read allocates and keeps a Background; a null set is undone by the
				// next read.
				if ( this._background == null ) this._background = new Background();
				return this._background;
			}
			set
			{
				this._background = value;
			}
		}

		public Borders Borders
		{
			get
			{
				if ( this._borders == null ) this._borders = new Borders();
				return this._borders;
			}
			set
			{
				// Borders rejects null, while Background and Paddings accept null and recreate an
				// empty object on the next read.
				if ( value == null ) throw new ArgumentNullException();
				this._borders = value;
			}
		}

		protected Borders BordersResolved
		{
			get
			{
				// Unlike the public getter, this returns the shared default without allocating
				// when no borders were set.
				if ( this._borders == null ) return DecoratedBlock.DefaultBorders;
				else return this._borders;
			}
		}

		public Height Height
		{
			get
			{
				return this._height;
			}
			set
			{
				if ( value == null ) throw new ArgumentNullException();
				this._height = value;
			}
		}

		public Paddings Paddings
		{
			get
			{
				// Allocated and kept on first read, like Background.
				if ( this._paddings == null ) this._paddings = new Paddings();
				return this._paddings;
			}
			set
			{
				this._paddings = value;
			}
		}

		public Width Width
		{
			get
			{
				return this._width;
			}
			set
			{
				if ( value == null ) throw new ArgumentNullException();
				this._width = value;
			}
		}
		
		#endregion Properties
	}
}
