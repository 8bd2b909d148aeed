namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Çàïèñü êàòàëîãà òàáëèöû øðèôòà (TT)
/// </summary>
internal class Directory {

	#region Ïîëÿ äàííûõ
	private uint _tag;
	private uint _checksum;
	private uint _offset;
	private uint _length;

	#endregion // Ïîëÿ äàííûõ

	#region Ñâîéñòâà
	/// <summary>
	/// Ñóììà äëÿ êîíòðîëÿ
	/// </summary>
    public uint Checksum 
	{
		get { return _checksum; }
	}


	/// <summary>
	/// Ðàçìåð òàáëèöû
	/// </summary>
    public uint Length
	{
		get { return _length; }
	}


	/// <summary>
	/// Ñìåùåíèå òàáëèöû â áàéòàõ îò íà÷àëà øðèôòà TT
	/// </summary>
    public uint Offset
	{
		get { return _offset; }
	}

	
	/// <summary>
	/// Èäåíòèôèêàòîð îïèñûâàåìîé òàáëèöû
	/// </summary>
	public uint Tag
	{
		get { return _tag; }
	}

	#endregion // Ñâîéñòâà

    /// <summary>
    /// Data Loader Operation
    /// </summary>
    /// <param name="reader"></param>
    public void Load(Reader reader) {
        // A table directory record is four big-endian 32-bit values in this fixed order: tag,
        // checksum, offset, length.
        _tag = reader.ReadUInt();
        _checksum = reader.ReadUInt();
        _offset = reader.ReadUInt();
        _length = reader.ReadUInt();
    }
}
}
