namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Êëàññ, îïèñûâàþùèé òàáëèöó ãîðèçîíòàëüíîãî çàãîëîâêà øðèôòà (HHead)
/// </summary>
internal class HHea {

	#region Ïîëÿ äàííûõ

	ushort _numberOfHMetrics;

	#endregion // Ïîëÿ äàííûõ
	
	#region Ñâîéñòâà
	/// <summary>
	/// Number of LongHorMetrics
	/// </summary>
	public ushort NumberOfHMetrics {
		get { return _numberOfHMetrics; }
	}

	#endregion // Ñâîéñòâà
    
    #region Ìåòîäû 
	/// <summary>
	/// Loads the table
	/// </summary>
	/// <param name="reader"></param>
	public void Load(Reader reader) {
		reader.ReadInt();
		reader.ReadShort();
		reader.ReadShort();
		reader.ReadShort();
		reader.ReadUShort();
		// The 11 shorts skipped here (through metricDataFormat) place the stream at
		// numberOfHMetrics, the last field of the table.
		for (int i = 0; i < 11; i++)
			reader.ReadShort();
		_numberOfHMetrics = reader.ReadUShort();
	}

	#endregion // Ìåòîäû 
}
}
