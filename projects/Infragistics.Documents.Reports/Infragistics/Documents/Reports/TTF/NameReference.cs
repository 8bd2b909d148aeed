namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Ññûëêà íà ýëåìåíò òàáëèöû èìåí
/// </summary>
internal class NameReference {

	#region Ïîëÿ äàííûõ
	/// <summary>
	/// 1 for Macintosh or 3 for Windows. This value decides how the stored bytes are decoded.
	/// </summary>
	private ushort _platform;
	private ushort _length;
	private ushort _offset;

	#endregion // Ïîëÿ äàííûõ

	#region Ñâîéñòâà
	/// <summary>
	/// Äëèíà ñòðîêè îïèñàíèÿ â áàéòàõ
	/// </summary>
	public ushort Length {
		// Zero means no string was chosen for this name ID.
		get { return _length; }
		set { _length = value; }
	}

	
	/// <summary>
	/// Ñìåùåíèå äî ñòðîêè îïèñàíèÿ
	/// </summary>
	public ushort Offset {
		// Measured from the start of the string storage area, not from the start of the table.
		get { return _offset; }
		set { _offset = value; }
	}


	/// <summary>
	/// Èäåíòèôèêàòîð ïëàòôîðìû
	/// </summary>
	public ushort Platform {
		get { return _platform; }
		set { _platform = value; }
	}

	#endregion // Ñâîéñòâà
}
}
