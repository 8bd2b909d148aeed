using  System;
using  System.IO;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// An indirect reference written as "id 0 R", always with generation 0.
	/// </summary>
	internal class Reference : IAtom
	{
		IObject _value;


		/// <summary>
		///     Create the atom.
		/// </summary>
		/// <param name="value">The value.</param>
		public Reference( IObject value )
		{
			if ( value == null ) throw new ArgumentNullException( "value" );

			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			writer.Write( _value.Id );
			writer.Write( " 0 R" );
		}
	}


	/// <summary>
	/// A text string written as a literal or, when encrypting, as hex.
	/// </summary>
	internal class String : IAtom
	{
		string _value;


		/// <summary>
		///     Create the atom.
		/// </summary>
		/// <param name="value">The value.</param>
		public String( string value )
		{
			if ( value == null ) throw new ArgumentNullException( "value" );

			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			Encryptor encryptor = writer.Encryptor;
			MemoryStream stream  = new MemoryStream();
			bool  unicode = false;

			// Test whether a string is a unicode string.
			foreach ( char ch in _value )
				if ( ch > 255 )
				{
					unicode = true;
					break;
				}
				else
					stream.WriteByte( (byte)ch );

			if ( unicode )
			{
				// UTF-16 big-endian with an FE FF mark, high byte first.
				stream = new MemoryStream();

				// Add BOM.
				stream.WriteByte( (byte)0xFE );
				stream.WriteByte( (byte)0xFF );

				foreach ( char ch in _value )
				{
					byte m = (byte)( ch >> 8 );
					byte n = (byte)ch;

					stream.WriteByte( m );
					stream.WriteByte( n );
				}
			}


			// Encryption runs on the encoded bytes, so the mark and high bytes are encrypted too.
			if ( encryptor != null )
			{
				stream.Position = 0;
				stream = Cipher.Encrypt( stream, encryptor.Key, encryptor.Document.Cipher );

				writer.Write( "<" );
				writer.Format = StreamFormat.Hex;
				writer.Unicode = unicode;

				stream.Position = 0;
				writer.Write( stream );

				// The writer's flags are reset so later writes use the default format.
				writer.Unicode = false;
				writer.Format = StreamFormat.Default;
				writer.Write( ">" );
			}
			else
			{
				writer.Write( "(" );
				writer.Format = StreamFormat.Escape;
				writer.Unicode = unicode;

				stream.Position = 0;
				writer.Write( stream );

				writer.Unicode = false;
				writer.Format = StreamFormat.Default;
				writer.Write( ")" );
			}
		}
	}
}
