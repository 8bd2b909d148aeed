/*
 * Stores glyph offsets from a font table. Before calling Load, the caller must set Length and
 * Short, because Load reads exactly Length entries in that format. If Length is 0, Offsets stays
 * null.
 */
namespace Infragistics.Documents.Reports.TTF {
internal class Loca {

	#region Ïîëÿ äàííûõ
	bool _short;
	ushort _length;
	uint [] _offsets;

	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû

	#endregion // Êîíñòðóêòîðû

	#region Ñâîéñòâà
	
	/// <summary>
	/// Count
	/// </summary>
    public ushort Length {
		get { return _length; }
		set { _length = value; }
	}


	/// <summary>
	/// Offsets
	/// </summary>
    public uint[] Offsets {
		get { return _offsets; }
	}


	/// <summary>
	/// Short offsets format
	/// </summary>
    public bool Short {
		get { return _short; }
		set { _short = value; }
	}

	#endregion // Ñâîéñòâà

    #region Ìåòîäû 
	/// <summary>
	/// Loads the table
	/// </summary>
	public void Load(Reader reader) {
		if (_length > 0)
		  _offsets = new uint[_length];
		if (_short) {
			for (int i = 0; i < _length; i++) {
				// A short entry stores half the byte offset, so it is doubled: a stored 0x0010
				// becomes offset 32.
				_offsets[i] = reader.ReadUShort() * 2u;
			}
		} else {
			for (int i = 0; i < _length; i++) {
				_offsets[i] = reader.ReadUInt();
			}
		}
	}

	#endregion // Ìåòîäû 
}
}
