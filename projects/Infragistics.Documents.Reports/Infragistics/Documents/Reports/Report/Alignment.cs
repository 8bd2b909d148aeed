namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Seven alignments covering horizontal, vertical and justified placement.
	/// </summary>
	public enum Alignment
	{
		Left,
		Bottom,
		Center,
		Justify,
		Middle,
		Right,
		Top,
	}
}
