using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// A link annotation: a rectangle on a page bound to one action, written as its own indirect
	/// object.
	/// </summary>
	internal class Annot : Object
	{
		Infragistics.Documents.Reports.Graphics.Rectangle _rectangle;
		Action _action;

		/// <summary>
		///     Create a link annotation.
		/// </summary>
		/// <param name="rectangle">The link bounds.</param>
		/// <param name="action">The action.</param>
		public Annot( Infragistics.Documents.Reports.Graphics.Rectangle rectangle, Action action )
		{
			if ( rectangle == null ) throw new ArgumentNullException( "rectangle" );
			if ( action == null  ) throw new ArgumentNullException( "action" );

			_rectangle = rectangle;
			_action    = action;
		}


		/// <summary>
		///     Try to merge this annotation with another one.
		/// </summary>
		/// <param name="rectangle">The rectangle to merge.</param>
		/// <param name="action">The action.</param>
		/// <returns><c>True</c> if the merge succeeded, <c>false</c> otherwise.</returns>
		public bool TryMerge( Infragistics.Documents.Reports.Graphics.Rectangle rectangle, Action action )
		{
			if ( rectangle == null ) throw new ArgumentNullException( "rectangle" );
			if ( action == null  ) throw new ArgumentNullException( "action" );

			// Merging needs the same action instance and the same vertical band, so only
			// horizontal neighbours on one line join.
			if ( _action == action )
				if ( _rectangle.Y == rectangle.Y && _rectangle.Height == rectangle.Height )
				{
					// Edges are scaled by 1000 to whole units, with one unit of slack so touching
					// rectangles count as overlapping. For X=10, Width=5 the right edge is 15001
					// and a left edge of 15.0 gives 15000, so they merge.
					int thisRight = (int)( ( rectangle.X + rectangle.Width ) * 1000 ) + 1;
					int rightLeft = (int)( _rectangle.X * 1000 );

					int rectLeft  = (int)( rectangle.X * 1000 );
					int thisLeft  = (int)( ( _rectangle.X + _rectangle.Width ) * 1000 ) + 1;

					// Both tests must hold, in either order, before the union replaces the stored
					// bounds.
					if ( thisRight >= rightLeft && rectLeft <= thisLeft )
					{
						_rectangle = _rectangle.Union( rectangle );
						return true;
					}
				}

			// Reached when the action differs, the band differs or there is a horizontal gap.
			return false;
		}


		/// <summary>
		///     Write the annotation to the writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public override void Write( Writer writer )
		{
			writer.Write( _id );
			writer.Write( " 0 obj" );
			// The 10 byte is a line feed between the object header and its dictionary.
			writer.Write( (byte)10 );

			Infragistics.Documents.Reports.PDF.Atoms.Dictionary dict = new Infragistics.Documents.Reports.PDF.Atoms.Dictionary();
			// A wrap bound of 1 puts each entry on its own line.
			dict.WrapBound = 1;

			// Add type annot.
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "Type"    ), new Infragistics.Documents.Reports.PDF.Atoms.Name( "Annot" ) );

			// Add subtype link.
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "Subtype" ), new Infragistics.Documents.Reports.PDF.Atoms.Name( "Link" ) );

			// Add the rectangle.
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "Rect"    ), new Infragistics.Documents.Reports.PDF.Atoms.Rectangle( _rectangle ) );

			// Add the border.
			Infragistics.Documents.Reports.PDF.Atoms.Array border = new Infragistics.Documents.Reports.PDF.Atoms.Array();
			// Three zeros give a border of width zero, so no box is drawn around the link.
			border.Add( new Infragistics.Documents.Reports.PDF.Atoms.Real( 0 ) );
			border.Add( new Infragistics.Documents.Reports.PDF.Atoms.Real( 0 ) );
			border.Add( new Infragistics.Documents.Reports.PDF.Atoms.Real( 0 ) );
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "Border"  ), border );


			// Add the highlight mode none.
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "H"       ), new Infragistics.Documents.Reports.PDF.Atoms.Name( "N" ) );


			// Add the action.
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "A"       ), new Infragistics.Documents.Reports.PDF.Atoms.Reference( _action ) );


			// Write annot dictionary.
			dict.Write( writer );

			writer.Write( (byte)10 );
			writer.Write( "endobj" );
			writer.Write( (byte)10 );
		}
	}

	/// <summary>
	/// Holds a page's annotations, and the merge relies on the order they are added in.
	/// </summary>
	internal class AnnotCollection : List<Annot>
	{
		/// <summary>
		///     Create the annot collection.
		/// </summary>
		public AnnotCollection()
		{
		}
	}
}
