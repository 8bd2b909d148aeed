using System.Collections.Generic;

namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Original Documentation
/// </summary>
internal class MetricCollection : List<Metric> {

	#region Êîíñòðóêòîðû
	/// <summary>
	/// Original Documentation
	/// </summary>
	public MetricCollection()
		:base() {}

	#endregion // Êîíñòðóêòîðû
}
}
