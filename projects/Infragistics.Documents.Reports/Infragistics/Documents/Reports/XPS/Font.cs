/*
 * Wraps a TrueType font read from a stream so that it can be embedded in an XPS package. The
 * constructor parses the font, copies its metrics and builds a 16-byte key: 14 random bytes
 * followed by the font index. It formats that key as a GUID-style string, which becomes the font's
 * resource file name. Each GlyphWidth call adds the measured glyph to the TrueType font's
 * ActiveGlyphs. GetData later calls Subset and returns the font bytes with the first 32 XORed
 * against the key.
 */
using System;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.TTF;

namespace Infragistics.Documents.Reports.XPS
{
	internal class Font
	{
		/// <summary>
		/// Position of this font in the document. It supplies the fallback internal name and the
		/// last two key bytes.
		/// </summary>
		protected int _index;
		protected int _relationId;
		protected TTF.Font _ttFont;
		/// <summary>
		/// _name, _size and _style are set by callers. _internalName and _internalStyle come from
		/// the font file itself.
		/// </summary>
		protected string _name;
		protected string _internalName;
		protected float _size;
		protected float _ascent;
		protected float _descent;
		protected float _height;
		protected FontStyle _style;
		protected FontStyle _internalStyle;
		/// <summary>
		/// The 16-byte key. Bytes 0 to 13 are random and bytes 14 and 15 hold the low 16 bits of
		/// _index, high byte first.
		/// </summary>
		protected byte[] _guid;
		protected string _obfuscatedName;

		public Font() { }

		public Font(int index, int relationId, Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
		
			_index = index;
			_relationId = relationId;
			this._style = FontStyle.Regular;
			this._internalStyle = FontStyle.Regular;
			
			this._ttFont = new TTF.Font(stream);
			
			// When the font has no name, the index is used instead, so index 2 gives "XPS_2".
			if (this._ttFont.Name != null)
				this._internalName = this._ttFont.Name;

			else
				this._internalName = "XPS_"+ this._index;

			// For a corrupted font, the metrics stay zero and the internal style stays Regular. No
			// key or resource name is built.
			if (this._ttFont.Corrupted)
				return;
			
			this._ascent = this._ttFont.Ascent;
			this._descent = this._ttFont.Descent;
			this._height = this._ttFont.Height;
			this._internalStyle = this._ttFont.Style;
		
			_guid = new byte[16];

			Random random = new Random();
			
			for (int i = 0; i < 14; i++)
			{
				_guid[i] = (byte)random.Next(256);
			}

			// For example, index 300 gives 1 in byte 14 and 44 in byte 15. Index bits above 16 are
			// dropped.
			_guid[14] = (byte)(_index >> 8);
			_guid[15] = (byte)(_index);

			// The string lists bytes 3,2,1,0, then 5,4, then 7,6, then 8,9, then 10 to 15 in
			// order, in the usual 8-4-4-4-12 GUID layout.
			CharBuffer buffer = new CharBuffer();
			
			buffer.Add(Converter.ToHex(_guid[3]));
			buffer.Add(Converter.ToHex(_guid[2]));
			buffer.Add(Converter.ToHex(_guid[1]));
			buffer.Add(Converter.ToHex(_guid[0]));
			buffer.Add('-');
			buffer.Add(Converter.ToHex(_guid[5]));
			buffer.Add(Converter.ToHex(_guid[4]));
			buffer.Add('-');
			buffer.Add(Converter.ToHex(_guid[7]));
			buffer.Add(Converter.ToHex(_guid[6]));
			buffer.Add('-');
			buffer.Add(Converter.ToHex(_guid[8]));
			buffer.Add(Converter.ToHex(_guid[9]));
			buffer.Add('-');
			buffer.Add(Converter.ToHex(_guid[10]));
			buffer.Add(Converter.ToHex(_guid[11]));
			buffer.Add(Converter.ToHex(_guid[12]));
			buffer.Add(Converter.ToHex(_guid[13]));
			buffer.Add(Converter.ToHex(_guid[14]));
			buffer.Add(Converter.ToHex(_guid[15]));
			
			this._obfuscatedName = buffer.ToString();
		}

		public float Ascent
		{
			get
			{
				return this._ascent;
			}
		}

		public float Descent
		{
			get
			{
				return this._descent;
			}
		}

		public float Height
		{
			get
			{
				return this._height;
			}
		}

		public string InternalName
		{
			get
			{
				return this._internalName;
			}
		}

		public FontStyle InternalStyle
		{
			get
			{
				return this._internalStyle;
			}
		}

		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		public float Size
		{
			get
			{
				return this._size;
			}
			set
			{
				this._size = value;
			}
		}

		public FontStyle Style
		{
			get
			{
				return this._style;
			}
			set
			{
				this._style = value;
			}
		}

		public virtual Stream GetData()
		{
			// Subsetting runs only here, so any glyph measured later through GlyphWidth is not
			// part of the returned data.
			this._ttFont.Subset(true);

			Stream data = this._ttFont.Stream;
			MemoryStream stream = new MemoryStream();

			data.Position = 0;
			// Two passes cover bytes 0 to 31. Within each pass the key bytes are used in the exact
			// reverse of their order in the resource name string, so the name alone is enough to
			// reverse the XOR.
			for (int i = 0; i < 2; i++)
			{
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[15]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[14]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[13]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[12]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[11]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[10]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[9]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[8]));
				
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[6]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[7]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[4]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[5]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[0]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[1]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[2]));
				stream.WriteByte((byte)(data.ReadByte() ^ _guid[3]));
			}

			// This is 32 after the XOR passes, so only the remaining bytes are copied unchanged.
			int count = (int)data.Position; 
			int length = (int)data.Length;
				
			while (count < length)
			{
				stream.WriteByte((byte)data.ReadByte());
				count++;
			}

			// The returned stream is left positioned at its end, so a reader must rewind it first.
			return stream;
		}

		public int GlyphWidth(char ch)
		{
			// Records the glyph for the later Subset call in GetData, so every character measured
			// on a page stays in the embedded font.
			this._ttFont.ActiveGlyphs.Add(this._ttFont.GlyphId(ch));

			return this._ttFont.GlyphWidth(ch);
		}

		public string RelationId()
		{
			// Builds the relationship id used in package relationships, so relation id 3 gives
			// "rId3".
			return "rId" + this._relationId;
		}

		public string ResourceName(bool relative)
		{
			// The relative form is resolved from a page part; the other form is the full path
			// inside the package.
			if (relative)
				return "../Resources/Fonts/" + this._obfuscatedName + ".odttf"; 
			
			else
				return "Documents/1/Resources/Fonts/" + this._obfuscatedName + ".odttf";
		}
	}
}
