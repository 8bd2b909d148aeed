using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Êëàññ, èñïîëüçóåìûé â êà÷åñòâå êëþ÷à â õýø-òàáëèöå ñîçäàííûõ øðèôòîâ
/// </summary>
internal class FontHashKey {

	#region Ïîëÿ äàííûõ
	private string _name;
	private FontStyle _style;

	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû

	/// <summary> Original Documentation </summary>
	public FontHashKey(string name, FontStyle style) {
		// A null name would make GetHashCode throw, so it is rejected here.
		if (name == null)
			throw new ArgumentNullException("name");
		_name = name;
		_style = style;
	}

	#endregion // Êîíñòðóêòîðû

	#region Ñâîéñòâà

	/// <summary>
	/// Èìÿ øðèôòà
	/// </summary>
	public string Name {
		get { return _name; }
	}


	/// <summary>
	/// Ñòèëü øðèôòà
	/// </summary>
	public FontStyle Style {
		get { return _style; }
	}

	#endregion // Ñâîéñòâà

	#region Ìåòîäû
	
	/// <summary>
	/// Contract
	/// </summary>
	/// <param name="key"></param>
	/// <returns></returns>
	public override bool Equals(object key) {
		if (key == null) return false;
		if (key == this) return true;

		if (key is FontHashKey) {
			FontHashKey fhk = (FontHashKey)key;
			// Names are compared with ordinal string equality, so the match is case-sensitive.
			// "Arial" and "arial" give two separate keys.
			if (_name == fhk.Name && _style == fhk.Style)
				return true;
		}

		return false;
	}


	/// <summary>
	/// Contract
	/// </summary>
	/// <returns></returns>
	public override int GetHashCode() {
		// Equal keys always have equal names and styles, so they also hash equally, which the
		// hash-table contract requires.
		return _name.GetHashCode() ^ _style.GetHashCode();
	}

    #endregion // Ìåòîäû 
}
}
