using System;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// A PDF name. When encoding, every character that is not a letter, digit or underscore becomes
	/// #XX.
	/// </summary>
	internal class Name : IAtom
	{
		string _value;
		bool   _encode;


		/// <summary>
		///     Create the name atom.
		/// </summary>
		/// <param name="value">The value.</param>
		public Name( string value )
			: this( value, true )
		{
		}


		/// <summary>
		///     Create the name atom.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="encode">Encode special characters.</param>
		public Name( string value, bool encode )
		{
			if ( value == null ) throw new ArgumentNullException( "value" );

			_value  = value;
			_encode = encode;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			if ( _encode )
			{
				Utils.CharBuffer buffer = new Utils.CharBuffer( 25 );
				char  ch;
				byte  b;


				// Encode a name.
				foreach ( char c in _value )
				{
					ch = (char)c;

					if ( Char.IsLetterOrDigit( ch ) || ch == '_' )
					{
						buffer.Add( ch );
					}
					else
					{
						// Only the low byte is escaped, so a character above 255 loses its high
						// byte.
						b = (byte)ch;
						buffer.Add( '#' );
						buffer.Add( Utils.Defs.HexDigits[b >> 4] );
						buffer.Add( Utils.Defs.HexDigits[b &  15] );
					}
				}

				writer.Write( "/" );

				// Nothing is left only for an empty value. That case writes /NoName, since a bare
				// slash would be empty.
				if ( buffer.Count > 0 )
					writer.Write( buffer.ToString() );
				else
					writer.Write( "NoName" );
			}
			else
			{
				// Without encoding the text is written as given, so the caller must supply a valid
				// name.
				writer.Write( "/" );
				writer.Write( _value );
			}
		}
	}
}
