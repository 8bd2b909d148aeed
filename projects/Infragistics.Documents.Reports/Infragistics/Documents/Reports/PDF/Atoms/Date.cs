/*
 * Writes a DateTime as a PDF date text "D:" plus year, month, day, hour, minute and second, then
 * this machine's current UTC offset. If the writer has an encryptor, the text is built in a memory
 * stream, encrypted and written as hex between angle brackets. Otherwise it is written directly as
 * a literal in parentheses.
 */
using System;
using System.IO;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	internal class Date : IAtom
	{
		DateTime _value;


		/// <summary>
		///     Create the atom.
		/// </summary>
		/// <param name="value">The value.</param>
		public Date( DateTime value )
		{
			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			Encryptor encryptor = writer.Encryptor;

			if ( encryptor != null )
			{
				writer.Write( "<" );
				// Hex format must be on while the cipher bytes are written, and is reset to
				// Default before the closing bracket.
				writer.Format = StreamFormat.Hex;

				MemoryStream stream = new MemoryStream();
				// A separate writer collects the plain text so that the whole date goes to Encrypt
				// in one call.
				Writer       tmpWriter = new Writer( stream );

				tmpWriter.Write( "D:" );

				string s;

				s = _value.Year.ToString( "0000" );
				tmpWriter.Write( s );

				s = _value.Month.ToString( "00" );
				tmpWriter.Write( s );

				s = _value.Day.ToString( "00" );
				tmpWriter.Write( s );

				s = _value.Hour.ToString( "00" );
				tmpWriter.Write( s );

				s = _value.Minute.ToString( "00" );
				tmpWriter.Write( s );

				s = _value.Second.ToString( "00" );
				tmpWriter.Write( s );

				// The offset is taken from the clock at write time, not from _value; a zero offset
				// is written as Z.
				TimeSpan diff = DateTime.Now.Subtract( DateTime.UtcNow );

				if ( diff.Hours == 0 && diff.Minutes == 0 )
				{
					tmpWriter.Write( "Z" );
				}
				else
				{
					// For an offset of -5:30, Hours is -5 and Minutes -30, so this gives "-", and
					// the absolute values give -05'30'.
					if ( diff.Hours > 0 || ( diff.Hours == 0 && diff.Minutes > 0 ) )
						tmpWriter.Write( "+" );
					else
						tmpWriter.Write( "-" );

					tmpWriter.Write( Math.Abs( diff.Hours ).ToString( "00" ) );
					tmpWriter.Write( "'" );
					tmpWriter.Write( Math.Abs( diff.Minutes ).ToString( "00" ) );
					tmpWriter.Write( "'" );
				}

				// Rewinds the stream so Encrypt reads it from the start.
				stream.Position = 0;
				System.IO.Stream cipherStream = Cipher.Encrypt( stream, encryptor.Key, encryptor.Document.Cipher );
				cipherStream.Position = 0;
				writer.Write( cipherStream );

				writer.Format = StreamFormat.Default;
				writer.Write( ">" );
			}
			else
			{
				writer.Write( "(D:" );

				string s;

				s = _value.Year.ToString( "0000" );
				writer.Write( s );

				s = _value.Month.ToString( "00" );
				writer.Write( s );

				s = _value.Day.ToString( "00" );
				writer.Write( s );

				s = _value.Hour.ToString( "00" );
				writer.Write( s );

				s = _value.Minute.ToString( "00" );
				writer.Write( s );

				s = _value.Second.ToString( "00" );
				writer.Write( s );

				TimeSpan diff = DateTime.Now.Subtract( DateTime.UtcNow );

				if ( diff.Hours == 0 && diff.Minutes == 0 )
				{
					writer.Write( "Z" );
				}
				else
				{
					if ( diff.Hours > 0 || ( diff.Hours == 0 && diff.Minutes > 0 ) )
						writer.Write( "+" );
					else
						writer.Write( "-" );

					writer.Write( Math.Abs( diff.Hours ).ToString( "00" ) );
					writer.Write( "'" );
					writer.Write( Math.Abs( diff.Minutes ).ToString( "00" ) );
					writer.Write( "'" );
				}

				writer.Write( ")" );
			}
		}
	}
}
