namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Êëàññ, îïèñûâàþùèé òàáëèöó ìàêñèìàëüíûõ ïðîôèëåé (maxp)
/// </summary>
internal class MaxP {
 
	#region Ïîëÿ äàííûõ
	private ushort _numGlyphs;

	#endregion // Ïîëÿ äàííûõ
	
	#region Ñâîéñòâà
	/// <summary>
	/// The number of glyphs in the font
	/// </summary>
	public ushort NumGlyphs {
		get { return _numGlyphs; }
	}

	#endregion // Ñâîéñòâà

    #region Ìåòîäû 
	/// <summary>
	/// Loads the table
	/// </summary>
	/// <param name="reader"></param>
	public void Load(Reader reader) {
		// Skips the 32-bit version field. numGlyphs comes right after it in every version of the
		// maxp table.
		reader.ReadInt();
		_numGlyphs = reader.ReadUShort();
	}

	#endregion // Ìåòîäû 
}
}
