using System;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// An explicit destination written as [page /XYZ left top 0].
	/// </summary>
	internal class Destination : IAtom
	{
		PdfPage _page;
		float   _left;
		float   _top;


		/// <summary>
		///     Create the destination dictionary.
		/// </summary>
		/// <param name="page">The page where the document is located.</param>
		/// <param name="left">The left coordinate.</param>
		/// <param name="top">The top coordinate.</param>
		public Destination( PdfPage page, float left, float top )
		{
			if ( page == null ) throw new ArgumentNullException( "page" );

			_page = page;
			_left = left;
			_top  = top;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			writer.Write( "[ " );

			Reference page = new Reference( _page );
			page.Write( writer );

			writer.Write( " /XYZ " );

			writer.Write( _left );
			writer.Write( " " );
			writer.Write( _top );

			writer.Write( " " );
			// A zoom of 0 keeps the viewer's current zoom.
			writer.Write( 0 );

			writer.Write( " ]" );
		}
	}
}
