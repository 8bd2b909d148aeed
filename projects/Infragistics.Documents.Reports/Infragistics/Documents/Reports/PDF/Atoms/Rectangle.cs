using System;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// A PDF rectangle written as [x1 y1 x2 y2], corner to corner rather than origin and size.
	/// </summary>
	internal class Rectangle : IAtom
	{
		Infragistics.Documents.Reports.Graphics.Rectangle _bounds;


		/// <summary>
		///     Create the rectangle.
		/// </summary>
		/// <param name="x">The left position.</param>
		/// <param name="y">The top position.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public Rectangle( float x, float y, float width, float height )
		{
			_bounds = new Infragistics.Documents.Reports.Graphics.Rectangle( x, y, width, height );
		}


		/// <summary>
		///     Create the rectangle.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		public Rectangle( Infragistics.Documents.Reports.Graphics.Rectangle bounds )
		{
			if ( bounds == null ) throw new ArgumentNullException( "bounds" );

			_bounds = bounds;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			writer.Write( "[ " );
			writer.Write( _bounds.X );
			writer.Write( " " );
			writer.Write( _bounds.Y );
			writer.Write( " " );
			// The right and top corners are derived here. For X=10, Width=5 the written x2 is 15.
			writer.Write( _bounds.X + _bounds.Width );
			writer.Write( " " );
			writer.Write( _bounds.Y + _bounds.Height );
			writer.Write( " ]" );
		}
	}
}
