/*
 * Names the paper sizes for printing; Default is the only value.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.Printing
{
	public enum PaperSize
	{
		Default,
	}
}
