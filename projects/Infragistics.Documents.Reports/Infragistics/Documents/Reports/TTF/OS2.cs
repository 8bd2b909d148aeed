using System;

namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Êëàññ, îïèñûâàþùèé òàáëèöó ñâåäåíèé îá ðàçìåùåíèè è ðàçìåðàõ øðèôòà (OS2)
/// </summary>
internal class OS2 {

	#region Ïîëÿ äàííûõ
	
    private ushort _version;
    private ushort _uSWeightClass;
    private ushort _fSSelection;
    private short _sTypeAscender;
    private short _sTypeDescender;
    private ushort _uSWinAscent;
    private ushort _uSWinDescent;
    private uint[] _uLCodePageRange;
    private short _sCapHeight;
	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû

	/// <summary>
	/// Ctor
	/// </summary>
	public OS2() {
		_uLCodePageRange = new uint[2];
	}

	#endregion // Êîíñòðóêòîðû 

	#region Ñâîéñòâà
	/// <summary>
	/// Specifies character attributes of the font.
	/// </summary>
	public ushort FSSelection {
		get { return _fSSelection; }
	}


	/// <summary>
	/// The distance in character coordinates from the baseline to the top of 
	/// the typographic capital letter of the English alphabet. 
	/// This field is useful for type generic tasks that require alignment on this imaginary baseline. 
	/// This is the equivalent of CapHeight in the Printer Font Metric (PFM) table. 
	/// The table version must be 2 or greater. 
	/// </summary>
    public short SCapHeight 
	{
		get { return _sCapHeight; }
	}


	/// <summary>
	/// Ascender for the font, to be used for applications that require a minimum line spacing. 
	/// This is the equivalent of Ascender in the PFM table. 
	/// </summary>
    public short STypeAscender 
	{
		get { return _sTypeAscender; }
	}


	/// <summary>
	/// descender for the font, to be usedfor applications that require a minimum 
	/// line spacing. This is the equivalent of Descender in the PFM table. 
	/// </summary>
    public short STypeDescender 
	{
		get { return _sTypeDescender; }
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	public uint[] ULCodePageRange {
		get { return _uLCodePageRange; }
	}


	/// <summary>
	/// Specifies the visual weight (degree of blackness or thickness of stroke) of the characters.
	/// </summary>
    public ushort USWeightClass 
	{
		get { return _uSWeightClass; }
	}


	/// <summary>
	/// Unicode ascender height of the font.
	/// </summary>
    public ushort USWinAscent {
		get { return _uSWinAscent; }
	}


	/// <summary>
	/// Unicode descender height of the font.
	/// </summary>
    public ushort USWinDescent {
		get { return _uSWinDescent; }
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	public ushort Version {
		get { return _version; }
	}

	#endregion // Ñâîéñòâà
    
    #region Ìåòîäû 
	/// <summary>
	/// Loads the table
	/// </summary>
	/// <param name="reader"></param>
	public void Load(Reader reader) {
		// The version controls which optional fields follow. Fields from later versions are read
		// only when the version allows them.
		_version = reader.ReadUShort();
		reader.ReadShort();
		_uSWeightClass = reader.ReadUShort();
		reader.ReadUShort();
		reader.ReadUShort();
		// The ten shorts cover xAvgCharWidth is already read. These are the subscript, superscript
		// and strikeout values, then sFamilyClass is read separately on the next line.
		for (int i = 0; i < 10; i++)
			reader.ReadShort();
		reader.ReadUShort();
		reader.ReadBlock(10);	// PANOS
		// Skips the four 32-bit Unicode range words.
		for (int i = 0; i < 4; i++)
			reader.ReadUInt();
		reader.ReadBlock(4);	// ACHVEND
		_fSSelection = reader.ReadUShort();
		// Skips usFirstCharIndex and usLastCharIndex.
		reader.ReadUShort();
		reader.ReadUShort();
		_sTypeAscender = reader.ReadShort();
		_sTypeDescender = reader.ReadShort();
		// Skips sTypoLineGap, which sits between the descender and the Win ascent.
		reader.ReadShort();
		_uSWinAscent = reader.ReadUShort();
		_uSWinDescent = reader.ReadUShort();

		// Code page ranges exist only from version 1 on. Version 0 tables report both words as
		// zero.
		if (_version > 0) {
			_uLCodePageRange[0] = reader.ReadUInt();
			_uLCodePageRange[1] = reader.ReadUInt();
		} else {
            _uLCodePageRange[0] = 0;
            _uLCodePageRange[1] = 0;
		}
            
		// Version 2 and later add sxHeight, which is skipped, and then sCapHeight. For older
		// tables SCapHeight stays 0.
		if (_version > 1) {
			reader.ReadUShort();
			_sCapHeight = reader.ReadShort();
		}
	}

	#endregion // Ìåòîäû 
}
}
