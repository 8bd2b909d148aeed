namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// The cmap table: the Windows (platform 3, format 4) and Mac (platform 1, format 0) subtables that
/// map character codes to glyph ids. The reader must stand at the start of the table.
/// </summary>
internal class CMap {

	/// <summary>A format 4 subtable: segments of codes with a delta or an offset into the glyph ids.</summary>
	internal class Format4 {
		public ushort EncodingId;
		public int Length;
		public int SegCountX2;
		public ushort[] EndCount;
		public ushort[] StartCount;
		public short[] IdDelta;
		public ushort[] IdRangeOffs;
		public ushort[] GlyphIdArray;
	}

	/// <summary>A format 0 subtable: one glyph id for each of the 256 byte codes.</summary>
	internal class Format0 {
		public ushort[] GlyphIdArray;
	}

	Format4 _win;
	Format0 _mac;

	public Format4 Win {
		get { return _win; }
	}

	public Format0 Mac {
		get { return _mac; }
	}

	public void Load(Reader reader) {
		long start = reader.Stream.Position;
		reader.ReadUShort();
		int count = reader.ReadUShort();
		ushort[] platforms = new ushort[count], encodings = new ushort[count];
		uint[] offsets = new uint[count];
		for (int i = 0; i < count; i++) {
			platforms[i] = reader.ReadUShort();
			encodings[i] = reader.ReadUShort();
			offsets[i] = reader.ReadUInt();
		}
		for (int i = 0; i < count; i++) {
			reader.Stream.Position = start + offsets[i];
			ushort format = reader.ReadUShort();
			if (platforms[i] == 3 && format == 4 && _win == null && (encodings[i] == 0 || encodings[i] == 1))
				_win = LoadFormat4(reader, encodings[i]);
			else if (platforms[i] == 1 && encodings[i] == 0 && format == 0 && _mac == null) {
				reader.ReadUShort();
				reader.ReadUShort();
				_mac = new Format0();
				_mac.GlyphIdArray = new ushort[256];
				for (int k = 0; k < 256; k++)
					_mac.GlyphIdArray[k] = (ushort)System.Math.Max(0, reader.Stream.ReadByte());
			}
		}
	}

	static Format4 LoadFormat4(Reader reader, ushort encodingId) {
		Format4 table = new Format4();
		table.EncodingId = encodingId;
		table.Length = reader.ReadUShort();
		reader.ReadUShort();
		table.SegCountX2 = reader.ReadUShort();
		int count = table.SegCountX2 / 2;
		reader.ReadUShort();
		reader.ReadUShort();
		reader.ReadUShort();
		table.EndCount = ReadArray(reader, count);
		reader.ReadUShort();
		table.StartCount = ReadArray(reader, count);
		table.IdDelta = new short[count];
		for (int k = 0; k < count; k++)
			table.IdDelta[k] = reader.ReadShort();
		table.IdRangeOffs = ReadArray(reader, count);
		int glyphs = (table.Length - (16 + 8 * count)) / 2;
		table.GlyphIdArray = ReadArray(reader, glyphs > 0 ? glyphs : 0);
		return table;
	}

	static ushort[] ReadArray(Reader reader, int count) {
		ushort[] values = new ushort[count];
		for (int k = 0; k < count; k++)
			values[k] = reader.ReadUShort();
		return values;
	}
}
}
