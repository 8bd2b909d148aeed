using System;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.PDF.Atoms;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// A TrueType font of a PDF document. Characters are given codes as they are first drawn; a
	/// simple font's custom encoding holds 52 of them, so a further font reference (a further
	/// resource name) is opened when one fills up. With CID rendering on, one Type0 reference
	/// addresses glyph ids directly.
	/// </summary>
	internal class Font
	{
		private int _index;
		private TTF.Font _ttFont;
		private PdfDocument _document;
		private FontReferenceCollection _references;
		private FontDescriptor _descriptor;
		private CIDWidthArray _cidWidths;
		private int _referenceIndex;
		private string _name;
		private float _size;
		private FontStyle _style;
		private bool _embed;
		private bool _subset;
		private bool _enableCIDFontRendering;

		public Font(int index, TTF.Font ttFont)
		{
			if (ttFont == null) throw new ArgumentNullException("ttFont");
			_index = index;
			_ttFont = ttFont;
			_references = new FontReferenceCollection();
		}

		public PdfDocument Document
		{
			get { return _document; }
			set { _document = value; }
		}

		/// <summary>The font's PostScript name, as written to BaseFont (PDF names take no spaces).</summary>
		public string InternalName
		{
			get { return (_ttFont.Name ?? ("Font" + _index)).Replace(" ", ""); }
		}

		public bool Embed { get { return _embed; } set { _embed = value; } }
		public bool Subset { get { return _subset; } set { _subset = value; } }
		public bool EnableCIDFontRendering { get { return _enableCIDFontRendering; } set { _enableCIDFontRendering = value; } }

		public string Name { get { return _name; } set { _name = value; } }
		public float Size { get { return _size; } set { _size = value; } }
		public FontStyle Style { get { return _style; } set { _style = value; } }

		/// <summary>The style of the font program itself; bold and italic it lacks are simulated.</summary>
		public FontStyle InternalStyle { get { return _ttFont.Style; } }

		public bool Symbolic { get { return _ttFont.Symbolic; } }
		public float Ascent { get { return _ttFont.Ascent; } }
		public float Descent { get { return _ttFont.Descent; } }
		public float Height { get { return _ttFont.Height; } }

		public FontReferenceCollection References { get { return _references; } }

		/// <summary>The index of the reference that holds the last character coded.</summary>
		public int ReferenceIndex { get { return _referenceIndex; } }

		public int GlyphWidth(char ch)
		{
			return _ttFont.GlyphWidth(ch);
		}

		public ushort GlyphId(char ch)
		{
			return _ttFont.GlyphId(ch);
		}

		public string ResourceName()
		{
			return ResourceName(_referenceIndex);
		}

		public string ResourceName(int reference)
		{
			return "F" + _index + "_" + reference;
		}

		/// <summary>
		/// The code of a character in a simple font: found in the reference that already holds it,
		/// else added to the last reference, or to a new one when that is full.
		/// </summary>
		public int CharCode(char ch)
		{
			for (int i = 0; i < _references.Count; i++)
			{
				int code = Symbolic ? (ch & 0xFF) : _references[i].Encoding.GetCharCode(ch);
				if (code >= 0 && (!Symbolic || _references[i].UnicodeMap != null))
				{
					if (Symbolic) _references[i].UnicodeMap.Add(ch, code);
					_referenceIndex = i;
					return code;
				}
			}
			FontReference reference = _references.Count > 0 ? _references[_references.Count - 1] : null;
			if (reference == null || (!Symbolic && reference.Encoding.IsFull))
				reference = AddReference();
			_referenceIndex = _references.Count - 1;
			_ttFont.ActiveGlyphs.Add(_ttFont.GlyphId(ch));
			if (Symbolic)
			{
				reference.UnicodeMap.Add(ch, ch & 0xFF);
				return ch & 0xFF;
			}
			int charCode = reference.Encoding.Add(ch, _ttFont.AGLName(ch));
			reference.Widths.Add(_ttFont.GlyphWidth(ch));
			reference.UnicodeMap.Add(ch, charCode);
			return charCode;
		}

		/// <summary>Records a glyph drawn through the CID font: its width and its character.</summary>
		public void WriteOutCIDFontRenderingInformation(char ch)
		{
			if (_references.Count == 0)
				AddReference();
			_referenceIndex = 0;
			ushort gid = _ttFont.GlyphId(ch);
			_ttFont.ActiveGlyphs.Add(gid);
			_cidWidths.Add(gid, _ttFont.GlyphWidth(ch));
			_references[0].UnicodeMap.Add(ch, gid);
		}

		private FontReference AddReference()
		{
			if (_descriptor == null)
			{
				TTF.Descriptor d = _ttFont.Descriptor;
				_descriptor = new FontDescriptor();
				_descriptor.FontName = InternalName;
				_descriptor.FontAscent = d.FontAscent;
				_descriptor.FontDescent = d.FontDescent;
				_descriptor.FontCapHeight = d.FontCapHeight;
				_descriptor.FontFlags = d.FontFlags;
				_descriptor.FontBBox = d.FontBBox;
				_descriptor.FontItalicAngle = d.FontItalicAngle;
				_descriptor.FontStemVertical = d.FontStemVertical;
				_document.Add(_descriptor);
			}

			FontReference reference = new FontReference(_references.Count);
			reference.Font = this;
			_document.Add(reference);
			reference.UnicodeMap = new UnicodeMap(reference);
			_document.Add(reference.UnicodeMap);
			if (_enableCIDFontRendering)
			{
				_cidWidths = new CIDWidthArray();
				_document.Add(_cidWidths);
				CIDSystemInfo info = new CIDSystemInfo();
				_document.Add(info);
				DescendantFont descendant = new DescendantFont();
				descendant.Font = this;
				descendant.FontDescriptor = _descriptor;
				descendant.CIDSystemInfo = info;
				descendant.CIDWidthArray = _cidWidths;
				_document.Add(descendant);
				reference.DescendantFonts = new DescendantFonts();
				reference.DescendantFonts.DescendantFont = descendant;
				_document.Add(reference.DescendantFonts);
			}
			else
			{
				reference.FontDescriptor = _descriptor;
				reference.Widths = new Widths(Symbolic);
				_document.Add(reference.Widths);
				if (Symbolic)
				{
					for (int code = 0; code < 256; code++)
						reference.Widths.Add(_ttFont.GlyphWidth((char)code));
				}
				else
				{
					reference.Encoding = new Encoding();
					_document.Add(reference.Encoding);
				}
			}
			_references.Add(reference);
			return reference;
		}

		/// <summary>
		/// Attaches the font program (subset to the glyphs drawn, when asked) to the descriptor.
		/// </summary>
		public void EmbedData()
		{
			if (_descriptor == null || _ttFont.Corrupted)
				return;
			if (_subset)
				_ttFont.Subset(true);
			Stream stream = new Stream();
			System.IO.Stream data = _ttFont.Stream;
			data.Position = 0;
			data.CopyTo(stream.Content);
			stream.Dictionary.Add(new Name("Length1"), new Long(stream.Content.Length));
			_document.Add(stream);
			_descriptor.FontFile2 = stream;
		}
	}
}
