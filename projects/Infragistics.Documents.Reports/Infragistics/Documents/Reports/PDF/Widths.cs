/*
 * Collects integer glyph widths in insertion order and writes them as one PDF array object. In
 * solid mode the stored values are written as they are. Otherwise six extra entries of 500 are
 * inserted before the value at position 26.
 */
using System;
using Infragistics.Documents.Reports.Utils;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.PDF
{
	// class Widths
	internal class Widths : Object
	{
		#region Member Variables

		private List<Int32> _content;
		/// <summary>
		/// When true, Write emits the stored widths unchanged; when false, it inserts the six-entry
		/// gap.
		/// </summary>
		private bool _solid;

		#endregion Member Variables

		#region Constructor
		
		public Widths( bool solid )
		{
			this._content = new List<Int32>( 256 );
			this._solid = solid;
		}

		#endregion Constructor
		
		#region Methods

		public void Add( Int32 value )
		{
			this._content.Add( value );
		}

		public override void Write( Writer writer )
		{
			writer.Write( this._id );
			writer.Write( " 0 obj" );
			writer.Write( Defs.LineFeed );
			Infragistics.Documents.Reports.PDF.Atoms.Array array = new Infragistics.Documents.Reports.PDF.Atoms.Array();
			array.WrapBound = 16;
			Int32 size = this._content.Count;
			if ( this._solid )
			{
				for ( Int32 i = 0; i < size; i++ )
					array.Add( new Infragistics.Documents.Reports.PDF.Atoms.Integer( this._content [ i ] ) );
			}
			else
			{
				for ( Int32 i = 0; i < size; i++ )
				{
					// For example, 30 stored values produce 36 entries: positions 0 to 25, six
					// 500s, then positions 26 to 29. With fewer than 27 values the gap never
					// appears.
					if ( 26 == i )
					{
						for ( Int32 j = 0 ; j < 6; j++ )
						{
							array.Add( new Infragistics.Documents.Reports.PDF.Atoms.Integer( 500 ) );
						}
					}
					array.Add( new Infragistics.Documents.Reports.PDF.Atoms.Integer( this._content [ i ] ) );
				}
			}
			array.Write( writer );
			writer.Write( Defs.LineFeed );
			writer.Write( "endobj" );
			writer.Write( Defs.LineFeed );
		}
		
		#endregion Methods
	}
}
