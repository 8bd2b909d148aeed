/*
 * Names the states a measure pass moves through, from Start to End.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum MeasureState
	{
		CheckOffset,
		Create,
		End,
		Flush,
		FreshBreak,
		Layout,
		Start,
	}
}
