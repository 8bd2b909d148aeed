/*
 * Names the outcomes a measure pass can report: Ok, or one of three kinds of break.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum MeasureResult
	{
		Ok,
		BreakBefore,
		ContentBreak,
		PageBreak,
	}
}
