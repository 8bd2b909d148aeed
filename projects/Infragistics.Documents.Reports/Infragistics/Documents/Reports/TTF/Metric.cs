namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Ìåòðèêà äëÿ îäíîãî ñèìâîëà
/// </summary>
internal class Metric {

	#region Ïîëÿ äàííûõ
	private ushort _advanceWidth;
	private short _lsb;

	#endregion // Ïîëÿ äàííûõ

	#region Ñâîéñòâà
	/// <summary>
	/// Øèðèíà ñèìâîëà â òàáëèöå ìåòðèê hmtx
	/// </summary>
	public ushort AdvanceWidth {
		// Width in font units (see Head.UnitsPerEm) by which the pen moves after the glyph.
		get { return _advanceWidth; }
		set { _advanceWidth = value; }
	}


	/// <summary>
	/// Ñìåùåíèå ñèìâîëà â òàáëèöå ìåòðèê hmtx
	/// </summary>
    public short Lsb {
		// Left side bearing in font units. It can be negative.
		get { return _lsb; }
		set { _lsb = value; }
	}

	#endregion // Ñâîéñòâà
}
}
