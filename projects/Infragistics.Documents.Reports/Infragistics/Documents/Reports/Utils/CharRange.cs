using System;

namespace Infragistics.Documents.Reports.Utils {
/// <summary>
/// Range of characters.
/// </summary>
public class CharRange {

	#region Ïîëÿ äàííûõ
    /// <summary>
    /// No ordering is enforced. If Start is greater than End, Contains returns false for every
    /// character.
    /// </summary>
    private char _start;
    private char _end;

	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû
	
	/// <summary> Original Documentation </summary>
	public CharRange()
		: this('\0', '\0') {}


	/// <summary> Original Documentation </summary>
	public CharRange(char start, char end) {
		_start = start;
        _end = end;
	}

	#endregion // Êîíñòðóêòîðû 

	#region Ñâîéñòâà
	/// <summary>
	/// Original Documentation
	/// </summary>
	public char End {
        get { return _end; }
		set { _end = value; }
	}

	
	/// <summary>
	/// Original Documentation
	/// </summary>
	public char Start	{
        get { return _start; }
		set { _start = value; }
	}

	#endregion // Ñâîéñòâà

    #region Ìåòîäû 

    /// <summary>
	/// Original Documentation
	/// </summary>
	/// <param name="ch"></param>
	/// <returns></returns>
	public bool Contains(char ch) {
		return Contains(ch, true);
	}

	#endregion // Ìåòîäû 
    
    #region Âíóòðåííèå ìåòîäû
    
    /// <summary>
	/// Original Documentation
	/// </summary>
	/// <param name="ch"></param>
	/// <param name="strong"></param>
	/// <returns></returns>
	public bool Contains(char ch, bool strong) {
		// With strong set, both ends are included. Otherwise both ends are excluded. For the range
		// a-c, 'a' matches only when strong is true.
		if (strong) {
			if (ch >= _start && ch <= _end)
				return true;
			else
				return false;
		} else {
			if (ch > _start && ch < _end)
				return true;
			else
				return false;
		}
	}

	#endregion // Âíóòðåííèå ìåòîäû
}
}
