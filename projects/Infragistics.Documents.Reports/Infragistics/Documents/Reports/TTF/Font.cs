/*
 * Reads a TrueType font from a stream and turns it into metrics, a Descriptor and per-character
 * width and glyph-id maps; it can also write a smaller font that keeps only the glyphs that were
 * used. The constructor walks the table directory and seeks to each table before loading it,
 * because every Load reads from the shared stream position. It then derives values only if all
 * required tables were found. Callers add glyph ids to ActiveGlyphs before calling Subset, which
 * adds compound-glyph components, rebuilds glyf and loca, and replaces _stream with a new font
 * stream. GetData gets raw font bytes from GDI and cuts a single face out of a collection, or
 * falls back to an embedded resource.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Drawing;
using System.Security;
using System.Security.Permissions;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.TTF
{
    #region Font class
    /// <summary>
    /// Represents TTF font.
    /// </summary>
    internal class Font
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the Font class.
        /// </summary>
        protected Font()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Font class.
        /// </summary>
        /// <param name="stream"></param>
        public Font(Stream stream)
        {
            // The maps and the descriptor are created before the null check, so a null stream
            // still gives an object whose lookups return their defaults.
            _stream = stream;
            _style = Graphics.FontStyle.Regular;
            _glyphWidths = new Dictionary<char, int>(256);
            _glyphIds = new Dictionary<char, ushort>(256);
            _activeGlyphs = new Utils.HashSet<ushort>(256);
            _descriptor = new Descriptor();

            Reader reader = new Reader(_stream);
            if (_stream == null)
                return;

            // Offset 4 skips the 4-byte sfnt version to reach the table count; the 6 bytes skipped
            // next are searchRange, entrySelector and rangeShift, which leaves the stream at the
            // first 16-byte table record.
            _stream.Position = 4;
            _directories = new DirectoryCollection();
            int numTables = reader.ReadUShort();
            _stream.Position += 6;
            for (int tableIndex = 0; tableIndex < numTables; tableIndex++)
            {
                Directory directory = new Directory();
                directory.Load(reader);
                // If a tag appears twice, the first record is kept.
                if (false == _directories.ContainsKey(directory.Tag))
                    _directories.Add(directory.Tag, directory);
            }

            // character mapping
            if (_directories.ContainsKey(Defs.TagCMap))
            {
                // A missing table does not throw; it only sets _corrupted, and loading goes on
                // with the remaining tables.
                _stream.Position = _directories[Defs.TagCMap].Offset;
                _tableCMap = new CMap();
                _tableCMap.Load(reader);
            }
            else
                _corrupted = true;

            // header
            if (_directories.ContainsKey(Defs.TagHead))
            {
                _stream.Position = _directories[Defs.TagHead].Offset;
                _tableHead = new Head();
                _tableHead.Load(reader);
            }
            else
                _corrupted = true;

            // locations
            if (_directories.ContainsKey(Defs.TagLoca))
            {
                Directory locaDirectory = _directories[Defs.TagLoca];
                _stream.Position = locaDirectory.Offset;
                _tableLoca = new Loca();

                // Uses the head table read just before. Format 0 means 2-byte entries, otherwise
                // 4-byte, so a 1000-byte loca gives 500 or 250 entries.
                if (_tableHead.IndexToLocFormat == 0)
                {
                    _tableLoca.Short = true;
                    _tableLoca.Length = (ushort)(locaDirectory.Length / 2);
                }
                else
                {
                    _tableLoca.Short = false;
                    _tableLoca.Length = (ushort)(locaDirectory.Length / 4);
                }

                _tableLoca.Load(reader);
            }
            else
                _corrupted = true;

            // horizontal header
            if (_directories.ContainsKey(Defs.TagHHea))
            {
                _stream.Position = _directories[Defs.TagHHea].Offset;
                _tableHHea = new HHea();
                _tableHHea.Load(reader);
            }
            else
                _corrupted = true;

            // maximum profile
            if (_directories.ContainsKey(Defs.TagMaxP))
            {
                _stream.Position = _directories[Defs.TagMaxP].Offset;
                _tableMaxP = new MaxP();
                _tableMaxP.Load(reader);
            }
            else
                _corrupted = true;

            // horizontal metrics
            if (_directories.ContainsKey(Defs.TagHMtx))
            {
                _stream.Position = _directories[Defs.TagHMtx].Offset;
                _tableHMtx = new HMtx();
                // The already loaded hhea and maxp tables are handed to HMtx before Load, which is
                // why those two are read first.
                _tableHMtx.HHea = _tableHHea;
                _tableHMtx.MaxP = _tableMaxP;
                _tableHMtx.Load(reader);
            }
            else
                _corrupted = true;

            // name
            if (_directories.ContainsKey(Defs.TagName))
            {
                _stream.Position = _directories[Defs.TagName].Offset;
                _tableName = new Name();
                _tableName.Load(reader);
            }
            else
                _corrupted = true;

            // OS/2
            if (_directories.ContainsKey(Defs.TagOS2))
            {
                _stream.Position = _directories[Defs.TagOS2].Offset;
                _tableOS2 = new OS2();
                _tableOS2.Load(reader);
            }
            else
                _corrupted = true;

            // postscript
            if (_directories.ContainsKey(Defs.TagPost))
            {
                _stream.Position = _directories[Defs.TagPost].Offset;
                _tablePost = new Post();
                _tablePost.Load(reader);
            }
            else
                _corrupted = true;

            // glyphs offsets
            if (false == _directories.ContainsKey(Defs.TagGlyf))
                _corrupted = true;

            // Name, metrics, flags and glyph maps are filled only when every required table
            // exists; otherwise they keep their defaults and Subset does nothing.
            if (false == _corrupted)
            {
                // Name record 6 is the PostScript name; if it is empty, _name stays null.
                if (_tableName.Names[6].Length > 0)
                {
                    _name = _tableName.Names[6];
                    _descriptor.FontName = _name;
                }

                // These are fractions of the em, not 1000-unit values: usWinAscent 1800 with 2048
                // units per em gives about 0.879.
                if (_tableHead.UnitsPerEm != 0)
                {
                    _ascent = (float)_tableOS2.USWinAscent / (float)_tableHead.UnitsPerEm;
                    _descent = (float)_tableOS2.USWinDescent / (float)_tableHead.UnitsPerEm;
                    _height = (float)(_tableOS2.USWinAscent + _tableOS2.USWinDescent) / (float)_tableHead.UnitsPerEm;
                }

                _descriptor.FontAscent = EmToMP(_tableOS2.STypeAscender, true);
                _descriptor.FontDescent = EmToMP(_tableOS2.STypeDescender, true);
                // The cap height is copied in raw font units, without EmToMP scaling.
                if (_tableOS2.SCapHeight > 0)
                    _descriptor.FontCapHeight = (int)_tableOS2.SCapHeight;
                // Estimates a vertical stem width from the weight class and rounds by adding 0.5
                // before truncating: weight 650 gives 650/65 = 10, so 50 + 100 = 150.
                float nVStem = _tableOS2.USWeightClass / 65;
                _descriptor.FontStemVertical = (int)(50 + (nVStem * nVStem) + (float)0.5);
                int xMin = EmToMP(_tableHead.XMin, true);
                int yMin = EmToMP(_tableHead.YMin, true);
                // The bounding box is scaled to 1000 units per em and stored as an origin plus
                // width and height: xMin -100 and xMax 900 give x -100 and width 1000.
                int width = EmToMP(_tableHead.XMax, true) - xMin;
                int height = EmToMP(_tableHead.YMax, true) - yMin;
                _descriptor.FontBBox = new Graphics.Rectangle(xMin, yMin, width, height);
                // The post italic angle is 16.16 fixed point, so -786432 becomes -12 degrees.
                _descriptor.FontItalicAngle = (float)_tablePost.ItalicAngle / 65536.0f;
                bool fixedPitch = (_tablePost.IsFixedPitch == 0) ? false : true;

                // Flags start as 32 (bit 5). A Windows cmap with encoding id 0 swaps that bit for
                // bit 2 and marks the font symbolic. Fixed pitch adds bit 0, fsSelection bit 0
                // adds bit 6, and fsSelection bit 5 adds bit 18.
                uint flags = 32;
                if (_tableCMap.Win != null)
                {
                    if (_tableCMap.Win.EncodingId == 0)
                    {
                        flags |= (1 << 2);
                        flags &= ~(uint)(1 << 5);
                        _symbolic = true;
                    }
                }
                if (fixedPitch)
                    flags |= 1;
                if ((_tableOS2.FSSelection & 1) == 1)
                    flags |= (1 << 6);
                if ((_tableOS2.FSSelection & (1 << 5)) == (1 << 5))
                    flags |= (1 << 18);
                _descriptor.FontFlags = flags;


                // extract widths and ids
                ushort numberOfHMetrics = _tableHHea.NumberOfHMetrics;

                // windows
                if (_tableCMap.Win != null)
                {
                    int index = 0;
                    // The format 4 header with its pad takes 16 bytes, and the four segment arrays
                    // take 8 bytes per segment; the rest of the table is glyphIdArray. For
                    // example, length 100 with 5 segments leaves (100 - 56) / 2 = 22 entries.
                    int count = _tableCMap.Win.SegCountX2 / 2;
                    int maxIdRangeOffset = (_tableCMap.Win.Length - (16 + 8 * count)) / 2;
                    bool unicode = false;

                    // When this flag is set, codes F000 to F0FF are folded down to 00 to FF below.
                    // It is set for OS/2 version 0, or when bit 31 of the first code-page range
                    // word is set.
                    if (_tableOS2.Version == 0)
                        unicode = true;
                    if (_tableOS2.Version > 0)
                    {
                        if ((_tableOS2.ULCodePageRange[0] & (1 << 31)) == (1 << 31))
                            unicode = true;
                    }

                    while (index < count)
                    {
                        int start = _tableCMap.Win.StartCount[index];
                        int end = _tableCMap.Win.EndCount[index];

                        for (int code = start; code <= end; code++)
                        {
                            ushort gliphID = 0;
                            // With a zero range offset the glyph is the code plus idDelta, wrapped
                            // to 16 bits by the cast: code 0x41 with delta -29 gives glyph 36.
                            if (_tableCMap.Win.IdRangeOffs[index] == 0)
                                gliphID = (ushort)(code + _tableCMap.Win.IdDelta[index]);
                            else
                            {
                                // The range offset is measured in bytes from the segment's own
                                // idRangeOffset entry. Halving it and subtracting the entries left
                                // in that array (count - index) turns it into an index into
                                // GlyphIdArray. For example, count 4, index 1, offset 8 and code -
                                // start 2 give 4 + 2 - 3 = 3. An index out of range or a zero
                                // entry leaves glyph 0.
                                int offset = _tableCMap.Win.IdRangeOffs[index] / 2 + (code - start) - (count - index);
                                if (offset >= 0 && offset < maxIdRangeOffset)
                                    if (_tableCMap.Win.GlyphIdArray[offset] != 0)
                                        gliphID = (ushort)(_tableCMap.Win.GlyphIdArray[offset] + _tableCMap.Win.IdDelta[index]);
                            }

                            // A code of 0xF041 in a font flagged above becomes character 0x41.
                            char ch = (char)code;
                            if (unicode)
                                if (code >= 0xF000)
                                    if (code <= 0xF0FF)
                                        ch = (char)(code - 0xF000);

                            // The first mapping found for a character wins, so later segments and
                            // the Mac table never overwrite it. A glyph id at or past
                            // numberOfHMetrics takes the last advance width, as hmtx stores it;
                            // with no metrics at all the width is 1000.
                            if (!_glyphWidths.ContainsKey(ch))
                            {
                                if (gliphID < numberOfHMetrics)
                                {
                                    _glyphWidths.Add(ch,
                                        EmToMP(_tableHMtx.Metrics[gliphID].AdvanceWidth, false));
                                }
                                else
                                {
                                    if (numberOfHMetrics > 0)
                                        _glyphWidths.Add(ch,
                                            EmToMP(_tableHMtx.Metrics[numberOfHMetrics - 1].AdvanceWidth, false));
                                    else
                                        _glyphWidths.Add(ch, 1000);
                                }
                            }
                            // The glyph id is stored separately from the width, so glyph 0
                            // mappings are kept too.
                            if (!_glyphIds.ContainsKey(ch))
                                _glyphIds.Add(ch, gliphID);
                        }

                        index++;
                    }
                }

                // macintosh
                if (_tableCMap.Mac != null)
                {
                    // The Mac subtable is read as a 256-entry array indexed by character code, and
                    // it only fills characters that the Windows subtable left unmapped.
                    for (int index = 0; index < 0x100; index++)
                    {
                        char ch = (char)index;
                        ushort gliphID = _tableCMap.Mac.GlyphIdArray[index];

                        if (!_glyphWidths.ContainsKey(ch))
                        {
                            if (gliphID < numberOfHMetrics)
                            {
                                _glyphWidths.Add(ch,
                                    EmToMP(_tableHMtx.Metrics[gliphID].AdvanceWidth, false));
                            }
                            else
                            {
                                if (numberOfHMetrics > 0)
                                    _glyphWidths.Add(ch,
                                        EmToMP(_tableHMtx.Metrics[numberOfHMetrics - 1].AdvanceWidth, false));
                                else
                                    _glyphWidths.Add(ch, 1000);
                            }
                        }
                        if (!_glyphIds.ContainsKey(ch))
                            _glyphIds.Add(ch, gliphID);
                    }
                }

                // Style comes from the flags built above, so it follows the OS/2 fsSelection bits
                // (bit 5 gives Bold, bit 0 gives Italic).
                if ((flags & (1 << 18)) == (1 << 18))
                    _style |= Graphics.FontStyle.Bold;
                if ((flags & (1 << 6)) == (1 << 6))
                    _style |= Graphics.FontStyle.Italic;
            }
        }
        #endregion // Constructor

        #region Members

        /// <summary>
        /// This is the source font at first; after Subset it is the generated subset font, and
        /// Stream returns that instead.
        /// </summary>
        protected Stream            _stream;
        /// <summary>
        /// Table records keyed by tag; their offsets and lengths refer to _stream as it was during
        /// construction.
        /// </summary>
        protected DirectoryCollection    _directories;

        private CMap                _tableCMap;
        private Head                _tableHead;
        private Loca                _tableLoca;
        private HHea                _tableHHea;
        private MaxP                _tableMaxP;
        private HMtx                _tableHMtx;
        private Name                _tableName;
        private OS2                 _tableOS2;
        private Post                _tablePost;

        protected string            _name;
        protected float             _ascent;
        protected float             _descent;
        protected float             _height;
        protected Graphics.FontStyle       _style;
        /// <summary>
        /// Advance widths in 1000-units-per-em space, keyed by character.
        /// </summary>
        protected Dictionary<char, int>    _glyphWidths;
        protected Dictionary<char, ushort> _glyphIds;

        // data used in subsetting
        protected Utils.HashSet<ushort>   _activeGlyphs;
        /// <summary>
        /// Filled by the constructor only when the font is not corrupted.
        /// </summary>
        protected Descriptor        _descriptor;

        private bool                _symbolic;
        /// <summary>
        /// Set when any of cmap, head, loca, hhea, maxp, hmtx, name, OS/2, post or glyf is missing;
        /// Subset returns at once when it is set.
        /// </summary>
        private bool                _corrupted;
        #endregion // Members

        #region Properties
        /// <summary>
        /// Callers add the glyph ids they use; Subset also adds glyph 0 and compound components to
        /// this same set.
        /// </summary>
        public Utils.HashSet<ushort> ActiveGlyphs
        {
            get
            {
                return _activeGlyphs;
            }
        }

        /// <summary>
        /// A fraction of the em, unlike the descriptor values, which use 1000 units per em.
        /// </summary>
        public float Ascent
        {
            get
            {
                return _ascent;
            }
        }

        public bool Corrupted
        {
            get
            {
                return _corrupted;
            }
        }

        public float Descent
        {
            get
            {
                return _descent;
            }
        }

        public Descriptor Descriptor
        {
            get
            {
                return this._descriptor;
            }
        }

        public float Height
        {
            get
            {
                return _height;
            }
        }

        public virtual string Name
        {
            get
            {
                return _name;
            }
        }

        public Graphics.FontStyle Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// Returns the subset stream once Subset has run.
        /// </summary>
        public virtual Stream Stream
        {
            get
            {
                return _stream;
            }
        }

        public bool Symbolic
        {
            get
            {
                return _symbolic;
            }
            // The setter is protected so that derived classes can mark a font symbolic.
            protected set
            {
                _symbolic = value;
            }
        }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Looks names up in this order: the Defs.AGLNames table; then, for characters above 255
        /// that have a glyph, "g" plus the decimal glyph id (for example "g512"); otherwise "u"
        /// plus the unpadded uppercase hex code (0x1F gives "u1F").
        /// </summary>
        public string AGLName(char ch)
        {
            if (Defs.AGLNames.ContainsKey(ch))
                return Defs.AGLNames[ch];
            if (ch > 255)
            {
                if (_glyphIds.ContainsKey(ch))
                {
                    int gid = _glyphIds[ch];
                    return "g" + gid.ToString();
                }
            }
            return "u" + ((int)ch).ToString("X");
        }

        /// <summary>
        /// Scales font units to 1000 per em. With 2048 units, 1000 gives 488.28, which becomes 488.
        /// Because the cast truncates toward zero, rounding adds or subtracts 0.5 by sign, so -300
        /// gives -146.48, then -146.98, then -146. A zero unitsPerEm gives 0.
        /// </summary>
        public int EmToMP(int value, bool round)
        {
            int result = 0;

            if (_tableHead.UnitsPerEm != 0)
            {
                float res = value * 1000 / (float)_tableHead.UnitsPerEm;
                if (round)
                {
                    if (res < 0)
                        res -= 0.5f;
                    else
                        res += 0.5f;
                }
                result = (int)res;
            }
            return result;
        }

        /// <summary>
        /// Characters with no cmap mapping get 1000, one full em.
        /// </summary>
        public virtual int GlyphWidth(char ch)
        {
            if (_glyphWidths.ContainsKey(ch))
                return _glyphWidths[ch];
            return 1000;
        }

        /// <summary>
        /// Unmapped characters get glyph 0.
        /// </summary>
        public ushort GlyphId(char ch)
        {
            if (_glyphIds.ContainsKey(ch))
                return _glyphIds[ch];
            return 0;
        }

        /// <summary>
        /// Passing true for regular also copies the name table into the subset.
        /// </summary>
        public virtual void Subset(bool regular)
        {
            if (_corrupted)
                return;

            // locate the glyph data
            uint offset = _directories[Defs.TagGlyf].Offset;

            // add glyphs necessary for compound glyphs
            List<ushort> glyphIndexes = _activeGlyphs.Items;
            // Glyph 0 is always kept, so unmapped characters still have a glyph to draw.
            ushort index = 0;

            if (!_activeGlyphs.Contains(index))
            {
                _activeGlyphs.Add(index);
                glyphIndexes.Add(index);
            }

            Reader reader = new Reader(_stream);
            _stream.Position = offset;

            // The count is read on every pass, so component ids appended during the loop are
            // themselves scanned and nested compound glyphs are followed to any depth.
            for (int i = 0; i < glyphIndexes.Count; i++)
            {
                index = glyphIndexes[i];
                uint glyphOffset = _tableLoca.Offsets[index];
                // Equal consecutive loca offsets mean the glyph has no outline data. Loca holds
                // one more entry than there are glyphs, so index + 1 is its end.
                if (glyphOffset == _tableLoca.Offsets[index + 1]) continue;
                _stream.Position = offset + glyphOffset;
                // A negative contour count marks a compound glyph; the 8 bytes skipped are its
                // four bounding-box shorts.
                int numberOfContours = reader.ReadShort();
                if (numberOfContours < 0)
                {
                    _stream.Position += 8;

                    bool moreComponents = true;
                    while (moreComponents)
                    {
                        // Each component record starts with flags and a component glyph index. The
                        // component is queued once, the first time it is seen.
                        uint flags = reader.ReadUShort();
                        ushort nextIndex = reader.ReadUShort();

                        if (!_activeGlyphs.Contains(nextIndex))
                        {
                            _activeGlyphs.Add(nextIndex);
                            glyphIndexes.Add(nextIndex);
                        }

                        // Flag bit 0 means both arguments are 16-bit (4 bytes); otherwise they are
                        // bytes (2 bytes).
                        if ((flags & (1 << 0)) != 0)
                            _stream.Position += 4;
                        else
                            _stream.Position += 2;

                        // The transform size depends on the flags: bit 3 is one scale (2 bytes),
                        // bit 6 is x and y scales (4 bytes), and bit 7 is a 2x2 matrix (8 bytes).
                        if ((flags & (1 << 3)) != 0)
                            _stream.Position += 2;
                        else
                            if ((flags & (1 << 6)) != 0)
                                _stream.Position += 4;
                            else
                                if ((flags & (1 << 7)) != 0)
                                    _stream.Position += 8;

                        // Bit 5 says another component record follows.
                        if ((flags & (1 << 5)) == 0)
                            moreComponents = false;
                    }
                }
            }

            // ensure ascending order
            glyphIndexes.Sort();

            // compute length
            uint length = 0;
            // The indexes were sorted just before, so the copy loop below can match them against
            // the glyph ids with a single cursor j.
            for (int i = 0; i < glyphIndexes.Count; i++)
            {
                index = glyphIndexes[i];
                length += _tableLoca.Offsets[index + 1] - _tableLoca.Offsets[index];
            }
            uint origLength = length;
            // The length is padded to a multiple of 4 to match table alignment, so 1025 becomes
            // 1028. The unpadded value is kept for the directory entry.
            length = (length + 3) & ~(uint)(3);

            // allocate new glyph data
            byte[] buffer = new byte[length];
            // There is one offset per original loca entry. Dropped glyphs get the same offset as
            // the next glyph, which makes them zero-length, so glyph ids do not change in the
            // subset.
            uint[] newOffsets = new uint[_tableLoca.Length];
            uint currOffset = 0;

            int j = 0;
            for (int i = 0; i < newOffsets.Length; i++)
            {
                newOffsets[i] = currOffset;

                if (j < glyphIndexes.Count && glyphIndexes[j] == i)
                {
                    j++;

                    uint beg = _tableLoca.Offsets[i],
                         end = _tableLoca.Offsets[i + 1];
                    if (end > beg)
                    {
                        uint len = end - beg;
                        _stream.Position = offset + beg;
                        // Kept glyphs are packed back to back in ascending glyph order.
                        reader.ReadBlock(buffer, (int)currOffset, (int)len);
                        currOffset += len;
                    }
                }
            }

            // update offsets
            length = 0;
            // Short loca stores offsets divided by 2, which is why the write below halves each
            // value.
            if (_tableLoca.Short)
                length = (uint)(newOffsets.Length * 2);
            else
                length = (uint)(newOffsets.Length * 4);

            uint origLocaLength = length;
            length = (length + 3) & ~(uint)(3);
            byte[] locaBuffer = new byte[length];

            MemoryStream ms = new MemoryStream(locaBuffer);
            Writer writer = new Writer(ms);

            for (int i = 0; i < newOffsets.Length; i++)
            {
                if (_tableLoca.Short)
                    writer.WriteUShort((ushort)(newOffsets[i] / 2));
                else
                    writer.WriteUInt(newOffsets[i]);
            }

            // Only these tables are written, and only if the source font has them; OS/2 and post
            // are not in the list.
            List<uint> tags = new List<uint>(25);

            if (regular)
                tags.Add(Defs.TagName);

            tags.Add(Defs.TagCMap);
            tags.Add(Defs.TagCVT);
            tags.Add(Defs.TagFPGM);
            tags.Add(Defs.TagGlyf);
            tags.Add(Defs.TagHead);
            tags.Add(Defs.TagHHea);
            tags.Add(Defs.TagHMtx);
            tags.Add(Defs.TagLoca);
            tags.Add(Defs.TagMaxP);
            tags.Add(Defs.TagPrep);

            ushort ntables = 0;
            for (int i = 0; i < tags.Count; i++)
                if (_directories.ContainsKey(tags[i]))
                    ntables++;

            ms = new MemoryStream();
            writer = new Writer(ms);
            // Writes the sfnt header: version 1.0, the table count, searchRange = 16 <<
            // entrySelector, entrySelector, and rangeShift = 16 * (count - 2^entrySelector). For
            // example, 10 tables with entrySelector 3 give 128 and 32.
            writer.WriteUInt(0x10000);
            writer.WriteUShort(ntables);
            int entrySelector = Defs.EntrySelector[ntables];
            writer.WriteUShort((ushort)((1 << entrySelector) * 16));
            writer.WriteUShort((ushort)entrySelector);
            writer.WriteUShort((ushort)((ntables - (1 << entrySelector)) * 16));
            // Table data starts after the 12-byte header and 16 bytes per directory record; 10
            // tables give 172.
            currOffset = 0x10 * (uint)ntables + 12;

            for (int i = 0; i < tags.Count; i++)
            {
                uint tag = tags[i];
                if (!_directories.ContainsKey(tag))
                    continue;

                Directory dir = _directories[tag];
                if (dir == null)
                    continue;

                writer.WriteUInt(tag);
                // Glyf and loca get new checksums and their unpadded new lengths; other tables
                // keep their original checksum and length. Offsets advance by the padded length,
                // so this loop and the data loop must skip the same tags in the same order.
                if (tag == Defs.TagGlyf)
                {
                    writer.WriteUInt(Checksum(buffer));
                    length = origLength;
                }
                else
                    if (tag == Defs.TagLoca)
                    {
                        writer.WriteUInt(Checksum(locaBuffer));
                        length = origLocaLength;
                    }
                    else
                    {
                        writer.WriteUInt(dir.Checksum);
                        length = dir.Length;
                    }
                writer.WriteUInt(currOffset);
                writer.WriteUInt(length);
                length = (length + 3) & ~(uint)(3);
                currOffset += length;
            }


            // Writes the table data in the same order as the directory, so each block lands at the
            // offset recorded for it.
            for (int i = 0; i < tags.Count; i++)
            {
                uint tag = tags[i];
                if (!_directories.ContainsKey(tag))
                    continue;

                Directory dir = _directories[tag];
                if (dir == null)
                    continue;

                if (tag == Defs.TagGlyf)
                {
                    writer.WriteBlock(buffer);
                    buffer = null;
                }
                else
                    if (tag == Defs.TagLoca)
                    {
                        writer.WriteBlock(locaBuffer);
                        locaBuffer = null;
                    }
                    else
                    {
                        // Only dir.Length bytes are read, and the zero tail of the array supplies
                        // the 4-byte padding.
                        length = dir.Length;
                        length = (length + 3) & ~(uint)(3);
                        byte[] data = new byte[length];
                        _stream.Position = dir.Offset;
                        reader.ReadBlock(data, (int)dir.Length);
                        writer.WriteBlock(data);
                    }
            }

            // From here on the object refers to the subset font, not the source stream.
            _stream = ms;
        }

        /// <summary>
        /// Adds the bytes at each position within a 4-byte group into separate sums and then shifts
        /// them into place. Modulo 2^32 this equals the sum of the big-endian 32-bit words: 00 01
        /// 00 02 gives 0x00010002. Trailing bytes beyond a multiple of 4 are ignored, so callers
        /// pass padded buffers.
        /// </summary>
        public static uint Checksum(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            uint b0 = 0;
            uint b1 = 0;
            uint b2 = 0;
            uint b3 = 0;

            uint pos = 0;
            int count = buffer.Length / 4;
            for (int i = 0; i < count; i++)
            {
                b3 += (uint)buffer[pos++] & 0xFF;
                b2 += (uint)buffer[pos++] & 0xFF;
                b1 += (uint)buffer[pos++] & 0xFF;
                b0 += (uint)buffer[pos++] & 0xFF;
            }

            return b0 + (b1 << 8) + (b2 << 16) + (b3 << 24);
        }

        /// <summary>
        /// Tries to read the installed font through GDI under an asserted unmanaged-code
        /// permission; if that raises SecurityException, it uses the embedded fallback instead. The
        /// result can be null.
        /// </summary>
        [SecuritySafeCritical]
        public static MemoryStream GetData(System.Drawing.Font font)
        {
            try
            {
                SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                sp.Assert();
                return GetDataUnsafe(font);
            }
            catch (System.Security.SecurityException)
            {
                return GetDataSafe(font);
            }
        }

        /// <summary>
        /// Only the Bold property picks the resource, and any other style gets the regular file.
        /// The resource name is resolved relative to the namespace of the Font type.
        /// </summary>
        private static MemoryStream GetDataSafe(System.Drawing.Font font)
        {
            string fileName;
            if (font.Bold)
                fileName = "Verdana_Bold.bin";
            else
                fileName = "Verdana.bin";

            System.Type type = typeof(Font);
            Stream fontStream = type.Module.Assembly.GetManifestResourceStream(type, fileName);
            if (fontStream != null)
            {
                MemoryStream ms = new MemoryStream();
                int cur;
                // The copy goes one byte at a time and leaves the returned stream positioned at
                // its end; the Font constructor sets the position itself.
                while ((cur = fontStream.ReadByte()) >= 0)
                {
                    ms.WriteByte((byte)cur);
                }

                return ms;
            }
            else
            {
                // A missing resource is reported through DebugProxy and null is returned.
                DebugProxy.Fail("Could not retrieve safe font fallback");
            }

            return null;
        }

        [SecurityCritical]
        private static MemoryStream GetDataUnsafe(System.Drawing.Font font)
        {
            MemoryStream stream = null;
            
            IntPtr hWnd = IntPtr.Zero;
            // A zero window handle gives the screen device context, which the font is selected
            // into so that GetFontData can read its tables.
            IntPtr dc = NativeWindowMethods.GetDCApi(hWnd);
            IntPtr hFont = font.ToHfont();
            IntPtr oldFont = NativeWindowMethods.SelectObjectApi(dc, hFont);

            // A call with a null buffer returns the size. Asking for the collection tag succeeds
            // only when the font comes from a collection file, and then returns the whole
            // collection.
            int size = (int)NativeWindowMethods.GetFontDataApi(dc, (uint)Defs.TagTTC, 0, null, 0);
            if (size > 0)
            {
                byte[] rawTTC = new byte[size];
                NativeWindowMethods.GetFontDataApi(dc, (uint)Defs.TagTTC, 0, rawTTC, (uint)size);
                Reader reader = new Reader(new MemoryStream(rawTTC));
                // The collection header has a 4-byte tag and a 4-byte version; the font count
                // follows, and then one offset per font.
                reader.Stream.Position = 8;
                uint count = reader.ReadUInt();
                for (int index = 0; index < count; index++)
                {
                    uint offset = reader.ReadUInt();
                    // The read position inside the offset list is saved so that the next offset
                    // can be read after this face's directory has been parsed.
                    long position = reader.Stream.Position;
                    reader.Stream.Position = offset;
                    reader.Stream.Position += 4;
                    ushort tablesCount = reader.ReadUShort();
                    DirectoryCollection directories = new DirectoryCollection();
                    reader.Stream.Position += 6;
                    for (int tableIndex = 0; tableIndex < tablesCount; tableIndex++)
                    {
                        Directory directory = new Directory();
                        directory.Load(reader);
                        if (directories.ContainsKey(directory.Tag) == false)
                            directories.Add(directory.Tag, directory);
                    }

                    if (directories.ContainsKey(Defs.TagName))
                    {
                        reader.Stream.Position = directories[Defs.TagName].Offset;
                        Name name = new Name();
                        name.Load(reader);
                        // A face matches when its name record 6 is not empty and equals the
                        // System.Drawing font name.
                        bool match = (name.Names[6].Length > 0) ? name.Names[6] == font.Name : false;
                        if (match)
                        {
                            stream = new MemoryStream();
                            Writer writer = new Writer(stream);
                            // Builds a standalone font from the matched face. The header is
                            // written as in Subset, and the directory and table data follow the
                            // dictionary's value order, with each table padded to 4 bytes.
                            writer.WriteUInt(0x10000);
                            writer.WriteUShort(tablesCount);
                            int entrySelector = Defs.EntrySelector[(int)tablesCount];
                            writer.WriteUShort((ushort)((1 << entrySelector) * 16));
                            writer.WriteUShort((ushort)entrySelector);
                            writer.WriteUShort((ushort)((tablesCount - (1 << entrySelector)) * 16));
                            uint currOffset = 0x10 * (uint)tablesCount + 12;

                            Dictionary<uint, Directory>.ValueCollection keys = directories.Values;
                            foreach (Directory table in keys)
                            {
                                Directory directory = table;
                                writer.WriteUInt(directory.Tag);
                                writer.WriteUInt(directory.Checksum);
                                uint tableLength = directory.Length;
                                writer.WriteUInt(currOffset);
                                writer.WriteUInt(tableLength);
                                tableLength = (tableLength + 3) & ~(uint)(3);
                                currOffset += tableLength;
                            }
                            foreach (Directory table in keys)
                            {
                                Directory directory = table;
                                uint tableLength = directory.Length;
                                tableLength = (tableLength + 3) & ~(uint)(3);
                                byte[] data = new byte[tableLength];
                                reader.Stream.Position = directory.Offset;
                                reader.ReadBlock(data, (int)directory.Length);
                                writer.WriteBlock(data);
                            }

                            // Stops at the first matching face.
                            break;
                        }
                    }
                    reader.Stream.Position = position;
                }
            }
            else
            {
                // Table tag 0 asks GDI for the whole font file when the font is not in a
                // collection.
                size = (int)NativeWindowMethods.GetFontDataApi(dc, 0, 0, null, 0);
                if (size > 0)
                {
                    byte[] rawTTC = new byte[size];
                    NativeWindowMethods.GetFontDataApi(dc, 0, 0, rawTTC, (uint)size);
                    stream = new MemoryStream(rawTTC);
                }
            }
            // Restores the previous font, then frees the HFONT and releases the screen device
            // context, whichever branch ran.
            NativeWindowMethods.SelectObjectApi(dc, oldFont);
            NativeWindowMethods.DeleteObjectApi(hFont);
            NativeWindowMethods.ReleaseDCApi(hWnd, dc);

            // The result is null when no data was returned or no face in the collection matched.
            return stream;
        }

        #endregion // Methods
    }
    #endregion // Font class
}
