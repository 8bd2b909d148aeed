/*
 * Names the leader formats: dashes, dots, lines or spaces.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum LeaderFormat
	{
		Dashes,
		Dots,
		Lines,
		Spaces,
	}
}
