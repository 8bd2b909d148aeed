/*
 * Builds a compressed ToUnicode-style CMap stream that relates a font's codes to Unicode
 * characters. Callers register char and code pairs with Add, then Write renders the CMap program
 * into a memory buffer through a second Writer. The buffer is deflated by the document's
 * compressor and emitted as an indirect stream object with Length and FlateDecode entries. The
 * font reference decides between the CID variant, with a two-byte codespace and Adobe Identity-UCS
 * names, and a simple-font variant named from the font's ResourceName.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.PDF
{
	// class UnicodeMap
	internal class UnicodeMap : Object
	{
		#region Member Variables

		/// <summary>
		/// Maps each character to its code in the font; Write emits each pair as one bfchar entry.
		/// </summary>
		private IDictionary<char, Int32> _unicodeItems;
		/// <summary>
		/// Supplies the CID flag and resource name from its Font, and the Encoding that bounds the
		/// codespace for simple fonts.
		/// </summary>
		private FontReference _fontReference;

		#endregion Member Variables

		#region Constructor

		public UnicodeMap( FontReference fontReference )
		{
			this._unicodeItems = new Dictionary<char, int>( 256 );
			this._fontReference = fontReference;
		}

		#endregion Constructor

		#region Methods

		public void Add( char ch, Int32 code )
		{
			// The indexer overwrites an earlier code for the same char instead of throwing, so
			// each char appears once in the bfchar list.
			this._unicodeItems[ ch ] = code;
		}

		public override void Write( Writer writer )
		{
			writer.Write( this._id );
			writer.Write( " 0 obj" );
			writer.Write( Defs.LineFeed );
			// The CMap text is built in memory first so it can be deflated and its final byte
			// length known before the stream dictionary is written.
			MemoryStream stream = new MemoryStream();
			Writer compresWriter = new Writer( stream );
			compresWriter.Write( "/CIDInit /ProcSet findresource begin" );
			compresWriter.Write( Defs.LineFeed );
			compresWriter.Write( "12 dict begin" );
			compresWriter.Write( Defs.LineFeed );
			compresWriter.Write( "begincmap" );
			compresWriter.Write( Defs.LineFeed );
			// The same flag is read once and reused for the system info, the CMap name, the
			// codespace and the entry format, so all four stay consistent.
			bool isCIDFont = this._fontReference.Font.EnableCIDFontRendering;
			if ( isCIDFont )
			{
				compresWriter.Write( "/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def" );
			}
			else
			{
				compresWriter.Write( "/CIDSystemInfo <</Registry (" + this._fontReference.Font.ResourceName() + "+0) /Supplement 0 >> def" );
			}
			compresWriter.Write( Defs.LineFeed );
			if ( isCIDFont )
			{
				compresWriter.Write( "/CMapName /Adobe-Identity-UCS def" );
			}
			else
			{
				compresWriter.Write( "/CMapName /" + this._fontReference.Font.ResourceName() + "+0 def" );
			}
			compresWriter.Write( Defs.LineFeed );
			compresWriter.Write( "/CMapType 2 def" );
			compresWriter.Write( Defs.LineFeed );
			Encoding fontEncoding = this._fontReference.Encoding;
			// Codespace is 0000 to FFFF for CID fonts. For simple fonts it is the encoding's
			// FirstIndex to LastIndex, each cast to byte, so FirstIndex 32 and LastIndex 255 give
			// 0x20 to 0xFF. Without an encoding it is 0 to 255.
			if ( isCIDFont )
			{
				compresWriter.Write( "1 begincodespacerange <0000> <FFFF> endcodespacerange" );
			}
			else if ( fontEncoding != null )
			{
				compresWriter.Write( "1 begincodespacerange <" + Converter.ToHex( (byte)fontEncoding.FirstIndex ) + "><" + Converter.ToHex( (byte)fontEncoding.LastIndex ) + "> endcodespacerange" );
			}
			else
			{
				compresWriter.Write( "1 begincodespacerange <" + Converter.ToHex( (byte)0 ) + "><" + Converter.ToHex( (byte)255 ) + "> endcodespacerange" );
			}
			compresWriter.Write( Defs.LineFeed );
			// The count written before beginbfchar is the dictionary size, so an empty map yields
			// a 0 beginbfchar block with no entries.
			Int32 count = this._unicodeItems.Count;
			compresWriter.Write( count + " beginbfchar" );
			compresWriter.Write( Defs.LineFeed );
			// Entries come out in dictionary enumeration order and are not sorted by code.
			IEnumerator<KeyValuePair<char, Int32>> iterator = this._unicodeItems.GetEnumerator();
			while ( iterator.MoveNext() )
			{
				KeyValuePair<char, Int32> item = iterator.Current;
				// The char is split into its high and low bytes and hex-encoded in that order, so
				// U+00E9 gives 0x00 then 0xE9.
				byte upper = (byte)( item.Key >> 8 );
				byte lower = (byte)( item.Key );
				if ( isCIDFont )
				{
					// For CID fonts, the code is left-padded to four hex digits to match the
					// two-byte codespace. For example, code 0x41 becomes 0041.
					compresWriter.Write( "<" + Converter.ToHex( item.Value ).PadLeft( 4, '0' ) + "><" + Converter.ToHex( upper ) + Converter.ToHex( lower ) + ">" );
				}
				else
				{
					// For simple fonts, the code's hex text is used as Converter.ToHex returns it,
					// without padding.
					compresWriter.Write( "<" + Converter.ToHex( item.Value ) + "><" + Converter.ToHex( upper ) + Converter.ToHex( lower ) + ">" );
				}
				compresWriter.Write( Defs.LineFeed );
			}
			compresWriter.Write( "endbfchar" );
			compresWriter.Write( Defs.LineFeed );
			compresWriter.Write( "endcmap" );
			compresWriter.Write( Defs.LineFeed );
			compresWriter.Write( "CMapName currentdict /CMap defineresource pop" );
			compresWriter.Write( Defs.LineFeed );
			compresWriter.Write( "end" );
			compresWriter.Write( Defs.LineFeed );
			compresWriter.Write( "end" );
			Infragistics.Documents.Reports.PDF.Atoms.Dictionary dict = new Infragistics.Documents.Reports.PDF.Atoms.Dictionary();
			dict.WrapBound = 1;
			// The writes above left the buffer's position at its end. The buffer is rewound before
			// it is handed to Deflate.
			stream.Position = 0;
			stream = this._document.Compressor.Deflate( stream );
			Encryptor encryptor = writer.Encryptor;
			if ( encryptor != null )
			{
				// Encryption has to be the last step and nothing can be added
				// after encryption is peformed.
				stream.Position = 0;
				stream = Cipher.Encrypt( stream, encryptor.Key, encryptor.Document.Cipher );
			}
			// Length is taken after deflation and any encryption, so it counts the bytes actually
			// written between stream and endstream.
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "Length" ), new Infragistics.Documents.Reports.PDF.Atoms.Long( stream.Length ) );
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "Filter" ), new Infragistics.Documents.Reports.PDF.Atoms.Name( "FlateDecode" ) );
			dict.Write( writer );
			writer.Write( Defs.LineFeed );
			writer.Write( "stream" );
			writer.Write( Defs.CarriageReturn );
			writer.Write( Defs.LineFeed );
			// WriteUnchecked copies the compressed bytes straight to the output. It bypasses the
			// Format and Unicode handling that Write(byte) would apply to them.
			writer.WriteUnchecked( stream.ToArray( ) );
			writer.Write( Defs.CarriageReturn );
			writer.Write( Defs.LineFeed );
			writer.Write( "endstream" );
			writer.Write( Defs.LineFeed );
			writer.Write( "endobj" );
			writer.Write( Defs.LineFeed );
		}

		#endregion Methods
	}
}
