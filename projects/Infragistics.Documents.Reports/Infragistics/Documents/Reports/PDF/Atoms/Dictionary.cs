using  System;
using  System.Collections.Generic;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	///     Represents a dictionary.
	/// </summary>
	internal class Dictionary : List<Dictionary.Entry>, IAtom
	{
		/// <summary>
		/// Entries are kept as a list, so key order is preserved and duplicate keys are not
		/// rejected.
		/// </summary>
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
		///     Add a new entry to the dictionary.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void Add( Name key, IAtom value )
		{
			base.Add( new Entry( key, value ) );
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			if ( _wrapBound == 1 )
			{
				writer.Write( "<<" );
				writer.Write( (byte)10 );
			}
			else
				writer.Write( "<< " );

			int length = base.Count;

			for ( int i = 0; i < length; i++ )
			{
				Entry entry = base[i];

				entry.Write( writer );

				if ( _wrapBound > 0 )
				{
					// Unlike Array, a line feed can follow the last entry too. For example, a
					// bound of 1 with 3 entries puts each entry on its own line, ending with ">>".
					if ( ( i + 1 ) % _wrapBound == 0 )
					{
						writer.Write( (byte)10 );
					}
					else
					{
						if ( i < length - 1 )
							writer.Write( " " );
					}
				}
				else
				{
					if ( i < length - 1 )
						writer.Write( " " );
				}
			}


			if ( _wrapBound == 1 )
				writer.Write( ">>" );
			else
				writer.Write( " >>" );
		}


		/// <summary>
		/// One key and value pair written as key, a space, then the value. Both must be non-null.
		/// </summary>
		internal class Entry : IAtom
		{
			Name _key;
			IAtom _value;


			/// <summary>
			///     Create a new entry.
			/// </summary>
			/// <param name="key">The key.</param>
			/// <param name="value">The value.</param>
			public Entry( Name key, IAtom value )
			{
				if ( key == null ) throw new ArgumentNullException( "key" );
				if ( value == null ) throw new ArgumentNullException( "value" );

				_key = key;
				_value = value;
			}


			/// <summary>
			///     Write the entry to the stream.
			/// </summary>
			public void Write( Writer writer )
			{
				_key.Write( writer );
				writer.Write( " " );
				_value.Write( writer );
			}
		}
	}
}
