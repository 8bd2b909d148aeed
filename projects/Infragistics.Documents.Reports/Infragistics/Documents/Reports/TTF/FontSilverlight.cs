/*
 * Builds TrueType font objects from raw font bytes or from serialized metric resources, and gets
 * glyph widths by measuring characters with the UI text engine. FromNameAndStyle resolves a family
 * and style through FontData's mappings, loads the matching resource and rebuilds the object
 * through SetDataFrom. SetDataFrom must read fields in exactly the order WriteDataTo writes them.
 * The style names it restores feed Name, while NameFontFamily, set after deserialization, is the
 * family GlyphWidth measures with.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Resources;
using System.Fonts;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Graphics;
using FontStyle = Infragistics.Documents.Reports.Graphics.FontStyle;
using FontWeights = System.Windows.FontWeights;
using FontStyles = System.Windows.FontStyles;
using FontFamily = System.Windows.Media.FontFamily;

namespace Infragistics.Documents.Reports.TTF
{
    internal class FontSilverlight : TTF.Font, ICustomBinarySerializable
    {
		/// <summary>
		/// Per-style face names. Name picks among them by the current style only while the base
		/// name is null, which SetDataFrom ensures.
		/// </summary>
		private string _nameNormal;
		private string _nameBold;
		private string _nameItalic;
		private string _nameItalicBold;
		private string _nameFontFamily;

		public override string Name
		{
			get
			{
				// Styles are compared exactly: Bold|Italic gives the italic-bold name, Bold or
				// Italic alone give their own names, and any other value, including Regular, falls
				// through to the normal name.
				if (this._name == null)
				{
					if (this.Style == (FontStyle.Bold | FontStyle.Italic))
						return this._nameItalicBold;
					if (this.Style == FontStyle.Bold)
						return this._nameBold;
					if (this.Style == FontStyle.Italic)
						return this._nameItalic;

					return this._nameNormal;
				}
				return this._name;
			}
		}

		/// <summary>
		/// Family name given to the measuring text block. FromNameAndStyle sets it to the mapping
		/// name or the requested name, even when the fallback resource was loaded.
		/// </summary>
		public string NameFontFamily
		{
			get { return _nameFontFamily; }
			set { _nameFontFamily = value; }
		}

		public string NameNormal
		{
			get { return _nameNormal; }
			set { _nameNormal = value; }
		}

		public string NameBold
		{
			get { return _nameBold; }
			set { _nameBold = value; }
		}

		public string NameItalic
		{
			get { return _nameItalic; }
			set { _nameItalic = value; }
		}

		public string NameItalicBold
		{
			get { return _nameItalicBold; }
			set { _nameItalicBold = value; }
		}

        public override System.IO.Stream Stream
        {
            get
            {
                return this._stream;
            }
        }

        public override void Subset(bool regular)
        {

        }

        public FontSilverlight() : base() { }

        public FontSilverlight(MemoryStream ms) : base(ms) { }

        /// <summary>
        /// Embedded font data takes precedence; without it the font is read from the system's
        /// TrueType file of its family, else DejaVu Sans (the build ships no metrics resources).
        /// </summary>
        public static new Font Create(Infragistics.Documents.Reports.Graphics.Font fnt)
        {
            if (fnt.Data != null)
                return new Font(fnt.ToStream());
            else
                return new Font(new MemoryStream(System.IO.File.ReadAllBytes(FindFontFile(fnt.Name))));
        }

        /// <summary>
        /// Searches both font folders recursively for .ttf files. Folders that are empty strings or
        /// absent are dropped first, since GetFiles throws on a missing directory.
        /// </summary>
        private static string FindFontFile(string family)
        {
            var fonts = new[] { "/usr/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) }
                .Where(folder => !string.IsNullOrEmpty(folder) && System.IO.Directory.Exists(folder))
                .SelectMany(folder => System.IO.Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories)).ToList();
            // Spaces are stripped before a case-insensitive match on the file name without its
            // extension: "Times New Roman" becomes "TimesNewRoman", which matches
            // timesnewroman.ttf but not times.ttf.
            var name = family.Replace(" ", string.Empty);
            // Fallback chain: an exact name match, then a file named exactly DejaVuSans.ttf, then
            // the first .ttf found. Only an empty list reaches the exception.
            var file = fonts.FirstOrDefault(f => string.Equals(System.IO.Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                ?? fonts.FirstOrDefault(f => System.IO.Path.GetFileName(f) == "DejaVuSans.ttf") ?? fonts.FirstOrDefault();
            if (file == null)
            {
                throw new FileNotFoundException("No TrueType font file found for " + family + ".");
            }

            return file;
        }

		public static TTF.Font FromNameAndStyle(string name, FontStyle style)
        {
			FontStyle filteredStyle = style & (FontStyle.Bold | FontStyle.Italic);
			FontMapping styledFont = null;
			System.Fonts.FontFamily silverlightFont = FontData.FontFamilies.FirstOrDefault(ff => ff.Name.Equals(name));
			string finalName = name;

			if (silverlightFont != null)
			{
				// Only the bold and italic bits take part. The first mapping whose style contains
				// every requested bit wins, so a Bold request can be met by a BoldItalic mapping
				// listed earlier, and a Regular request (no bits) takes the first mapping.
				styledFont = silverlightFont.FontMappings.FirstOrDefault(fm => (fm.Style & filteredStyle) == filteredStyle);
				if (styledFont != null)
				{
					finalName = styledFont.FileName;
					name = styledFont.MappingName;
				}
			}

			StreamResourceInfo resInfo = null;
            
			if ((resInfo = Utilities.FromNameInternal(finalName)) != null)
            {
                // Registering type id 1 ties the resource's serialized records to FontSilverlight
                // before Deserialize runs.
                CustomBinarySerializer serializer = new CustomBinarySerializer();
                serializer.Register(1, typeof(FontSilverlight));

                FontSilverlight retVal = (FontSilverlight)serializer.Deserialize(resInfo.Stream);
				retVal.NameFontFamily = name;
				return retVal;
            }
            else
            {
                // When no resource exists for the resolved name, the Lucida Sans resource is used,
                // still labelled with the requested family. If that is absent too, the caller gets
                // null.
                resInfo = Utilities.FromNameInternal("Lucida Sans");
                if (resInfo == null)
                    return null;

                CustomBinarySerializer serializer = new CustomBinarySerializer();
                serializer.Register(1, typeof(FontSilverlight));
                FontSilverlight retVal = (FontSilverlight)serializer.Deserialize(resInfo.Stream);
				retVal.NameFontFamily = name;
				return retVal;
            }
        }

        /// <summary>
        /// Writes fields in a fixed order that SetDataFrom reads back one for one. Adding, removing
        /// or reordering a field here must be mirrored there.
        /// </summary>
        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write((int)base._style);
            _Writer.Write((double)base.Ascent);
            _Writer.Write((double)base.Descent);
            _Writer.Write((double)base.Height);

            // Beside Descriptor it is necessary to copy all font names (style)
			_Writer.Write(_nameNormal ?? this.Descriptor.FontName);
			_Writer.Write(_nameBold ?? this.Descriptor.FontName);
			_Writer.Write(_nameItalic ?? this.Descriptor.FontName);
			_Writer.Write(_nameItalicBold ?? this.Descriptor.FontName);
			
			// Descriptor serialization
			_Writer.Write(this.Descriptor.FontAscent);
			_Writer.Write(this.Descriptor.FontDescent);
			_Writer.Write(this.Descriptor.FontCapHeight);
			_Writer.Write(this.Descriptor.FontName);
			_Writer.Write(this.Descriptor.FontStemVertical);
			_Writer.Write(this.Descriptor.FontFlags);
			_Writer.Write((double)this.Descriptor.FontBBox.Height);
			_Writer.Write((double)this.Descriptor.FontBBox.Width);
			_Writer.Write((double)this.Descriptor.FontBBox.X);
			_Writer.Write((double)this.Descriptor.FontBBox.Y);
			_Writer.Write(this.Symbolic);
			_Writer.Write((double)this.Descriptor.FontItalicAngle);
			
            // This copies first 32 bytes of font. The Image class checks these bytes for file type
            for (int i = 0; i < 32; ++i)
                _Writer.Write(this.Stream.ReadByte());
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            // The caches are recreated because the serialized stream carries no glyph data, and
            // GlyphWidth adds measured widths to _glyphWidths.
            this._glyphWidths = new System.Collections.Generic.Dictionary<char, int>(256);
            this._descriptor = new Infragistics.Documents.Reports.TTF.Descriptor();
            this._glyphIds = new System.Collections.Generic.Dictionary<char, ushort>(256);
            this._activeGlyphs = new Infragistics.Documents.Reports.Utils.HashSet<ushort>(256);
            this._directories = new Infragistics.Documents.Reports.TTF.DirectoryCollection();

            // deserialize font style (incl. descriptor)
            base._style = (FontStyle)_Reader.ReadInt32();
            base._ascent = (float)_Reader.ReadDouble();
            base._descent = (float)_Reader.ReadDouble();
            base._height = (float)_Reader.ReadDouble();
            // Clearing _name makes Name resolve through the style names read next.
            base._name = null;
			
			// deserialize all name styles
            this._nameNormal = _Reader.ReadString();
			this._nameBold = _Reader.ReadString();
			this._nameItalic = _Reader.ReadString();
			this._nameItalicBold = _Reader.ReadString();
			
			// deserialize descriptor
			if (this.Descriptor == null)
			{
				this._descriptor = new Descriptor();
			}

			this._descriptor.FontAscent = _Reader.ReadInt32();
			this._descriptor.FontDescent = _Reader.ReadInt32();
			this._descriptor.FontCapHeight = _Reader.ReadInt32();
			this._descriptor.FontName = _Reader.ReadString();
			this._descriptor.FontStemVertical = _Reader.ReadInt32();
			this._descriptor.FontFlags = _Reader.ReadUInt64();
			
			if (this._descriptor.FontBBox == null)
			{
				this._descriptor.FontBBox = new Rectangle();
			}
			this._descriptor.FontBBox.Height = (float)_Reader.ReadDouble();
			this._descriptor.FontBBox.Width = (float)_Reader.ReadDouble();
			this._descriptor.FontBBox.X = (float)_Reader.ReadDouble();
			this._descriptor.FontBBox.Y = (float)_Reader.ReadDouble();

			this.Symbolic = _Reader.ReadBoolean();
			this._descriptor.FontItalicAngle = (float)_Reader.ReadDouble();
        }

		/// <summary>
		/// Measures one character at 12 pixels in the weight and italic combination of the style's
		/// bold and italic bits. It then scales the width by a fixed factor and truncates toward
		/// zero: a 7.2-pixel width gives 7.2 × 83.21875833 ≈ 599.17, returned as 599.
		/// </summary>
		public int MeassureChar(char c)
		{
			double width;
			FontStyle filteredStyle = this._style & (FontStyle.Bold | FontStyle.Italic);
			if (filteredStyle == (FontStyle.Bold | FontStyle.Italic))
			{
				width = FontMeasure.SizeInPixels(c.ToString(), new FontFamily(this.NameFontFamily), 12, FontWeights.Bold, FontStyles.Italic);
			}
			else if (filteredStyle == FontStyle.Italic)
			{
				width = FontMeasure.SizeInPixels(c.ToString(), new FontFamily(this.NameFontFamily), 12, FontWeights.Normal, FontStyles.Italic);
			}
			else if (filteredStyle == FontStyle.Bold)
			{
				width = FontMeasure.SizeInPixels(c.ToString(), new FontFamily(this.NameFontFamily), 12, FontWeights.Bold, FontStyles.Normal);
			}
			else
			{
				width = FontMeasure.SizeInPixels(c.ToString(), new FontFamily(this.NameFontFamily), 12, FontWeights.Normal, FontStyles.Normal);
			}

			return (int)(width * 83.21875833);
		}

		/// <summary>
		/// Returns the cached width when one exists. Otherwise it measures once and stores the
		/// result, so repeated characters skip the UI measurement.
		/// </summary>
		public override int GlyphWidth(char ch)
		{
			if (this._glyphWidths.ContainsKey(ch))
			{
				return this._glyphWidths[ch];
			}
			else
			{
				int retVal = MeassureChar(ch);
				this._glyphWidths.Add(ch, retVal);
				return retVal;
			}
		}
	}
}
