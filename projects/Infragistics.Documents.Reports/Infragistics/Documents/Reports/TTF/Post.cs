namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Êëàññ, îïèñûâàþùèé òàáëèöó ìåòðèê ñòèëåé øðèôòà (post)
/// </summary>
internal class Post {

	#region Ïîëÿ äàííûõ
	int _italicAngle;
	uint _isFixedPitch;

	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû

	#endregion // Êîíñòðóêòîðû	

	#region Ñâîéñòâà
	/// <summary>
	/// If this field is zero, then the font is proportionally spaced. 
	/// Non-zero font is not proportionally spaced (i.e. monospaced). 
	/// </summary>
	public uint IsFixedPitch {
		get { return _isFixedPitch; }
	}


	/// <summary>
	/// Italic angle in counter-clockwise degrees from the vertical. 
	/// Zero for upright text, negative for text that leans to the right (forward).
	/// </summary>
    public int ItalicAngle {
		get { return _italicAngle; }
	}

	#endregion // Ñâîéñòâà
    
    #region Ìåòîäû 
	/// <summary>
	/// Original Documentation
	/// </summary>
	/// <param name="reader"></param>
	public void Load(Reader reader) {
		// Skips the format field. italicAngle is a 16.16 fixed-point value, so -12.5 degrees is
		// stored as -819200, and callers must divide by 65536.
		reader.ReadInt();
		_italicAngle = reader.ReadInt();
		// Skips underlinePosition and underlineThickness.
		reader.ReadInt();
		_isFixedPitch = reader.ReadUInt();
	}

	#endregion // Ìåòîäû 
}
}
