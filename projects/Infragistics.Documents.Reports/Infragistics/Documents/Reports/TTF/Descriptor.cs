using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Òåêñòîâîå îïèñàíèå øðèôòà
/// </summary>
internal class Descriptor {

    #region Ïîëÿ äàííûõ
    
    private string 				_fontName;					// Èìÿ øðèôòà
	private int 				_fontAscent;				// Âûñîòà âåðõíåé âûíîñíîé ÷àñòè
	private int 				_fontDescent;				// Âûñîòà íèæíåé âûíîñíîé ÷àñòè
	private int 				_fontCapHeight;				// Âûñîòà çàãëàâíûõ áóêâ
	private ulong 				_fontFlags;					// Ïðèçíàêè øðèôòà
	private Rectangle 			_fontBBox;					// Îïèñûâàþùèé ïðÿìîóãîëüíèê øðèôòà
	private float 				_fontItalicAngle;			// Óãîë íàêëîíà ñèìâîëîâ
	private int 				_fontStemVertical;			// Òîëùèíà ñòâîëà äëÿ âåðòèêàëüíûõ ñèìâîëîâ
	private int 				_fontStemHorizontal;		// Òîëùèíà ñòâîëà äëÿ ãîðèçîíòàëüíûõ ñèìâîëîâ

	#endregion // Ïîëÿ äàííûõ

	#region Ñâîéñòâà
	
	/// <summary>
	/// Âûñîòà âåðõíåé âûíîñíîé ÷àñòè
	/// </summary>
    public int FontAscent {
		get { return _fontAscent; }
		set { _fontAscent = value; }
	}


	/// <summary>
	/// Îïèñûâàþùèé ïðÿìîóãîëüíèê øðèôòà
	/// </summary>
    public Rectangle FontBBox {
		get { return _fontBBox; }
		set { _fontBBox = value; }
	}


	/// <summary>
	/// Âûñîòà çàãëàâíûõ áóêâ
	/// </summary>
    public int FontCapHeight {
		get { return _fontCapHeight; }
		set { _fontCapHeight = value; }
	}


	/// <summary>
	/// Âûñîòà íèæíåé âûíîñíîé ÷àñòè
	/// </summary>
    public int FontDescent {
		get { return _fontDescent; }
		set { _fontDescent = value; }
	}


	/// <summary>
	/// Ïðèçíàêè øðèôòà
	/// </summary>
    public ulong FontFlags {
		get { return _fontFlags; }
		set { _fontFlags = value; }
	}


	/// <summary>
	/// Óãîë íàêëîíà ñèìâîëîâ
	/// </summary>
    public float FontItalicAngle {
		get { return _fontItalicAngle; }
		set { _fontItalicAngle = value; }
	}


	/// <summary>
	/// Èìÿ øðèôòà
	/// </summary>
    public string FontName 
	{
		get { return _fontName; }
		set { _fontName = value; }
	}


	/// <summary>
	/// Òîëùèíà ñòâîëà äëÿ ãîðèçîíòàëüíûõ ñèìâîëîâ
	/// </summary>
    public int FontStemHorizontal {
		get { return _fontStemHorizontal; }
		set { _fontStemHorizontal = value; }
	}


	/// <summary>
	/// Òîëùèíà ñòâîëà äëÿ âåðòèêàëüíûõ ñèìâîëîâ
	/// </summary>
    public int FontStemVertical {
		get { return _fontStemVertical; }
		set { _fontStemVertical = value; }
	}

	#endregion // Ñâîéñòâà
    
    #region Êîíñòðóêòîðû
	
	/// <summary> Original Documentation </summary>
    public Descriptor() {
		// Defaults describe a generic font in a 1000-unit em, with ascent 800 above and descent
		// 200 below the baseline, until real metrics are assigned.
		_fontAscent = 800;
		_fontDescent = -200;
		_fontCapHeight = 700;
		// 40 is bits 3 and 5 (8 + 32) of the flag word. Other flag bits must be OR-ed in, not used
		// to replace this value.
		_fontFlags = 40ul;
		// The box reaches past the em on every side (x from -50 to 1050), so glyphs that overhang
		// slightly still fit inside it.
		_fontBBox = new Rectangle(-50, -200, 1050, 1200);
	}

	#endregion // Êîíñòðóêòîðû 

}
}
