/*
 * Serializes bytes, characters, strings and numbers onto an output stream while counting the bytes
 * it emits. Text and number overloads all funnel through Write(byte). That method applies the
 * current Format: hex digit pairs, backslash-escaping of parentheses and backslash, or raw bytes.
 * Char and string writes first apply the Unicode flag, which splits each char into a high byte
 * then a low byte. The WriteUnchecked overloads skip that formatting but still advance Counter, so
 * Counter stays the total bytes written through this writer.
 */
using System;
using System.IO;

using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.PDF
{
	// class Writer
	internal class Writer
	{
		#region Member Variables

		private System.IO.Stream _stream;
		/// <summary>
		/// Advanced on every byte sent to the stream, including escape and hex expansion, so it
		/// reflects output size rather than input size.
		/// </summary>
		private Int32 _counter;
		private StreamFormat _format;
		private bool _unicode;

		#endregion Member Variables

		#region Constructor

		public Writer( System.IO.Stream stream )
		{
			if ( stream == null ) throw new ArgumentNullException( "stream" );
			this._stream = stream;
			this._format = StreamFormat.Default;
		}

		#endregion Constructor
		
		#region Properties

		public Int32 Counter
		{
			get
			{
				return this._counter;
			}
		}

		/// <summary>
		/// The getter returns null and the setter stores nothing, so callers such as
		/// UnicodeMap.Write skip their encryption branch.
		/// </summary>
		public Encryptor Encryptor
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public StreamFormat Format
		{
			get
			{
				return this._format;
			}
			set
			{
				this._format = value;
			}
		}

		public System.IO.Stream Stream
		{
			get
			{
				return this._stream;
			}
		}

		public bool Unicode
		{
			get
			{
				return this._unicode;
			}
			set
			{
				this._unicode = value;
			}
		}				
		
		#endregion Properties

		#region Methods

		public void Write( byte b )
		{
			switch ( this._format )
			{
				case StreamFormat.Hex:
				{
					// In hex mode each nibble indexes Defs.HexDigits. For example, 0xA7 becomes
					// the digits for 10 and 7, which is two output bytes and two counts.
					byte upper = (byte)Defs.HexDigits[ b >> 4 ];
					byte lower = (byte)Defs.HexDigits[ b & 0x00F ];
					this._stream.WriteByte( upper );
					this._counter++;
					this._stream.WriteByte( lower );
					this._counter++;
				}
				break;
				
				case StreamFormat.Escape:
				{
					// Escape mode writes Defs.Escape before an opening or closing parenthesis or a
					// backslash, so each of these costs two output bytes.
					if (b == '(' || b == ')' || b == '\\')
					{
						this._stream.WriteByte( Defs.Escape );
						this._counter++;
					}
					this._stream.WriteByte( b );
					this._counter++;	
				}break;
				
				default:
				{
					this._stream.WriteByte( b );
					this._counter++;
				}break;
			}
		}

		public void Write( byte[] buffer )
		{
			// A null buffer throws NullReferenceException here; unlike WriteUnchecked, each byte
			// goes through the formatting.
			foreach ( byte b in buffer )
			{
				this.Write( b );
			}
		}

		public void Write( System.IO.Stream stream )
		{
			// Reads from the source's current position until ReadByte returns -1, so a caller
			// wanting the whole stream must rewind it first.
			while ( true )
			{
				int i = stream.ReadByte();
				if ( i == -1 ) break;
				this.Write( (byte)i );
			}
		}
	
		public void Write( char ch )
		{
			// In Unicode mode U+20AC goes out as 0x20 then 0xAC. Otherwise the cast keeps only the
			// low byte, 0xAC.
			if ( this._unicode )
			{
				byte upper = (byte)( ch >> 8 );
				byte lower = (byte)( ch );
				this.Write( upper );
				this.Write( lower );
			}
			else
			{
				this.Write( (byte)ch );
			}
		}

		public void Write( string text )
		{
			if ( this._unicode )
			{
				foreach ( char c in text )
				{
					byte upper = (byte)( c >> 8 );
					byte lower = (byte)( c );
					this.Write( upper );
					this.Write( lower );
				}	
			}
			else
			{
				foreach ( char c in text )
				{
					this.Write( (byte)c );
				}	
			}
		}

		public void Write( int value )
		{
			this.Write( value.ToString() );
		}

		public void Write( long value )
		{
			this.Write( value.ToString() );
		}

		public void Write( UInt64 value )
		{
			this.Write( value.ToString() );
		}
		
		public void Write( float value )
		{
			this.Write( Converter.ToString( value, 3 ) );
		}

		// Writes out true and false.
		public void Write( bool value )
		{
			if ( value )
				this.Write( "true" );
			else
                this.Write( "false" );
		}

		/// <summary>
		/// Empty buffers are skipped; otherwise the array goes out in one call and Counter grows by
		/// its length.
		/// </summary>
		public void WriteUnchecked( byte[] buffer )
		{
			if ( buffer.Length > 0 )
			{
				this._stream.Write( buffer, 0, buffer.Length );
				this._counter += buffer.Length;
			}
		}

		public void WriteUnchecked( System.IO.Stream stream )
		{
			// Copies byte by byte, unformatted, from the source's current position to its end.
			while ( true )
			{
				int i = stream.ReadByte();
				if ( i == -1 ) break;
				this._stream.WriteByte( (byte)i );
				this._counter++;
			}
		}
		
		#endregion Methods
	}
}
