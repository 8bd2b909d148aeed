/*
 * Reads a font name table into seven strings indexed by name ID. Load scans every record header
 * and keeps the first usable record for each ID. A record is usable if it is platform 3 with
 * language 1033, or any platform 1 record. Load then seeks to each kept string, reads it, and
 * converts it through CharBuffer. Any ID with no kept record gets an empty string.
 */
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.TTF {
internal class Name {

	#region Ïîëÿ äàííûõ
	private ushort _numNameRecords;
	private ushort _offsetStrings;
	private string[] _names;
	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû

	/// <summary> Original Documentation </summary>
    public Name() {
		_names = new string[7];
	}

	#endregion // Êîíñòðóêòîðû

	#region Ñâîéñòâà

	/// <summary>
	/// Original Documentation
	/// </summary>
	public string[] Names {
		get { return _names; }
	}


	#endregion // Ñâîéñòâà

    #region Ìåòîäû 
	/// <summary>
	/// Loads the table
	/// </summary>
	/// <param name="reader"></param>
	public void Load(Reader reader) {
		// Table start; each string's position is this value plus _offsetStrings plus the record's
		// offset.
		long position = reader.Stream.Position;

		NameReference[] refs = new NameReference[7];
		for (int i = 0; i < 7; i++) {
			refs[i] = new NameReference();
		}

		reader.ReadUShort();
		_numNameRecords = reader.ReadUShort();
		_offsetStrings = reader.ReadUShort();
		for (int i = 0; i < _numNameRecords; i++) {
			ushort platformID = reader.ReadUShort();
			reader.ReadUShort();
			ushort langID = reader.ReadUShort();
			ushort nameID = reader.ReadUShort();
			ushort length = reader.ReadUShort();
			ushort offset = reader.ReadUShort();
			// A Length of 0 marks an unfilled slot, so the first matching record wins and later
			// duplicates are ignored. IDs 7 and above are skipped.
			if (nameID < 7 && refs[nameID].Length == 0) {
				switch (platformID) {
					case 3:
						if (langID == 1033) {
							refs[nameID].Platform = platformID;
							refs[nameID].Length = length;
							refs[nameID].Offset = offset;
						}
						break;
					case 1:
						refs[nameID].Platform = platformID;
						refs[nameID].Length = length;
						refs[nameID].Offset = offset;
						break;
				}
			}
		}

		long start = position + _offsetStrings;
		for (int i = 0; i < 7; i++) {
			if (refs[i].Length <= 0) {
				_names[i] = "";
				continue;
			}
			reader.Stream.Position = start + refs[i].Offset;
			byte[] buffer = reader.ReadBlock(refs[i].Length);
			// Platform 3 strings use two bytes per character. Keeping every odd byte keeps the low
			// byte of each big-endian pair, so bytes 00 41 become 41.
			if (refs[i].Platform == 3) {
				int count = refs[i].Length / 2;
				byte[] b = new byte[count];
				for (int k = 0; k < count; k++) {
					b[k] = buffer[2 * k + 1];
				}
				buffer = b;
			}
			CharBuffer cb = new CharBuffer(buffer);
			_names[i] = cb.ToString();
		}
	}

	#endregion // Ìåòîäû 
}
}
