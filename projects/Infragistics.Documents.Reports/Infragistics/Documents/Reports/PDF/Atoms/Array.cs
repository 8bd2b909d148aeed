/*
 * Writes a PDF array of its atoms, in list order, between brackets. When WrapBound is above zero,
 * a newline goes after every WrapBound items; otherwise items are separated by single spaces.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	internal class Array : List<IAtom>, IAtom
	{
		int _wrapBound;

		/// <summary>
		///     Gets/sets the wrap bound.
		/// </summary>
		public int WrapBound
		{
			get
			{
				return _wrapBound;
			}
			set
			{
				_wrapBound = value;
			}
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			int count = this.Count;

			// A bound of 1 puts each item on its own line, so the brackets are written without
			// inner spaces.
			if ( _wrapBound == 1 )
			{
				writer.Write( "[" );
				writer.Write( (byte)10 );
			}
			else
				writer.Write( "[ " );



			for ( int i = 0; i < count; i++ )
			{
				IAtom atom = this[i];

				atom.Write( writer );

				if ( _wrapBound > 0 )
				{
					if ( i < count - 1 )
					{
						// With WrapBound 2 and five items, the output is "a b", newline, "c d",
						// newline, "e". No separator follows the last item.
						if ( ( i + 1 ) % _wrapBound == 0 )
							writer.Write( (byte)10 );
						else
							writer.Write( " " );
					}
				}
				else
				{
					if ( i < count - 1 )
						writer.Write( " " );
				}
			}


			if ( _wrapBound == 1 )
				writer.Write( "]" );
			else
				writer.Write( " ]" );
		}
	}
}
