namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Êëàññ, îïèñûâàþùèé òàáëèöû øèðèíû ãëèôîâ â øðèôòå (hmtx)
/// </summary>
internal class HMtx {

	#region Ïîëÿ äàííûõ
	private HHea _hHea;
	private MaxP _maxP;
	private MetricCollection _metrics;
	private short[] _lsbs;

	#endregion // Ïîëÿ äàííûõ
	
	#region Ñâîéñòâà
	/// <summary>
	/// Horizontal header table
	/// </summary>
	public HHea HHea {
		get { return _hHea; }
		set { _hHea = value; }
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	public MaxP MaxP {
		get { return _maxP; }
		set { _maxP = value; }
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	public MetricCollection Metrics {
		get { return _metrics; }
	}

	#endregion // Ñâîéñòâà
    
    #region Ìåòîäû 

	/// <summary>
	/// Original Documentation
	/// </summary>
	/// <param name="reader"></param>
	public void Load(Reader reader) {
		// Both header tables must be loaded first, because the counts come from them. Without them
		// nothing is read.
		if (_hHea == null || _maxP == null)
			return;

		int numberOfHMetrics = _hHea.NumberOfHMetrics;
		int numGlyphs = _maxP.NumGlyphs;
		// Glyphs past numberOfHMetrics repeat the last advance width and store only a left side
		// bearing. For example, 100 glyphs with 90 metrics leave 10 bearing-only entries.
		int numLSBs = numGlyphs - numberOfHMetrics;
		// With zero metrics, Metrics stays null, so callers must check it before use.
		if (numberOfHMetrics == 0)
			return;

		_metrics = new MetricCollection();
		for (int i = 0; i < numberOfHMetrics; i++) {
			Metric metric = new Metric();
			metric.AdvanceWidth = reader.ReadUShort();
			metric.Lsb = reader.ReadShort();
			_metrics.Add(metric);
		}

		if (numLSBs > 0) {
			_lsbs = new short[numLSBs];
			for (int i = 0; i < numLSBs; i++) {
				_lsbs[i] = reader.ReadShort();
			}
		}
	}

	#endregion // Ìåòîäû 
}
}
