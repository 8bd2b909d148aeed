
/*
 * Declares one contents level's leader format, indents and text style.
 */
namespace Infragistics.Documents.Reports.Report.TOC
{
	public interface ILevel
	{
		LeaderFormat Leader { get; set; }
		Indents Indents { get; set; }
		Infragistics.Documents.Reports.Report.Text.Style Style { get; set; }
	}
}
