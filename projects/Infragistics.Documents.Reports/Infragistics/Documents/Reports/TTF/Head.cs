namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Êëàññ, îïèñûâàþùèé òàáëèöó çàãîëîâêà øðèôòà (head)
/// </summary>
internal class Head {
 
	#region Ïîëÿ äàííûõ
	private ushort _unitsPerEm;
	private uint [] _created;
	private uint [] _modified;
	private short _xMin;
	private short _yMin;
	private short _xMax;
	private short _yMax;
	private short _indexToLocFormat;

	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû
	
	/// <summary> Original Documentation </summary>
    public Head() {
		_created = new uint[2];
		_modified = new uint[2];
	}

	#endregion // Êîíñòðóêòîðû

	#region Ñâîéñòâà
	/// <summary>
	/// Specifies the format of the offsets in the loca table (0 for short, 1 for long). 
	/// </summary>
    public short IndexToLocFormat 
	{
		get { return _indexToLocFormat; }
	}


	/// <summary>
	/// Specifies the number of units per em, which is the size of the font 
	/// em square in font design units.
	/// </summary>
    public ushort UnitsPerEm {
		get { return _unitsPerEm; }
	}


	/// <summary>
	/// Specifies the maximum x dimension of all of the characters in the font. 
	/// </summary>
    public short XMax 
	{
		get { return _xMax; }
	}


	/// <summary>
	/// Specifies the minimum x dimension of all of the characters in the font. 
	/// </summary>
    public short XMin 
	{
		get { return _xMin; }
	}


	/// <summary>
	/// Specifies the maximum y dimension of all of the characters in the font. 
	/// </summary>
    public short YMax 
	{
		get { return _yMax; }
	}


	/// <summary>
	/// Specifies the minimum y dimension of all of the characters in the font. 
	/// </summary>
    public short YMin 
	{
		get { return _yMin; }
	}

	#endregion // Ñâîéñòâà
    
    #region Ìåòîäû 

    /// <summary>
    /// Data Load operator
    /// </summary>
    /// <param name="reader"></param>
    public void Load(Reader reader) {
        // Fields not kept are still read so that the stream stays aligned with the fixed field
        // layout of the head table.
        reader.ReadInt();
        reader.ReadInt();
        reader.ReadUInt();
        reader.ReadUInt();
        reader.ReadUShort();
        // All glyph coordinates are in these units. Values are usually 1000 or 2048.
        _unitsPerEm = reader.ReadUShort();
        // Each timestamp is 64 bits read high word first and stored as [1]=high, [0]=low.
        _created[1] = reader.ReadUInt();
        _created[0] = reader.ReadUInt();
        _modified[1] = reader.ReadUInt();
        _modified[0] = reader.ReadUInt();
        _xMin = reader.ReadShort();
        _yMin = reader.ReadShort();
        _xMax = reader.ReadShort();
        _yMax = reader.ReadShort();
        reader.ReadUShort();
        reader.ReadUShort();
        reader.ReadShort();
        // 0 means 16-bit loca offsets stored halved, and 1 means 32-bit offsets. Loca.Short must
        // be set to match this value before the loca table is loaded.
        _indexToLocFormat = reader.ReadShort();
        reader.ReadShort();
    }

    #endregion // Ìåòîäû 
}
}
