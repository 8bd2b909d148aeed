/*
 * Names the numbering formats a page number can be shown in.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum PageNumberFormat
	{
		Decimal,
		BigLetters,
		BigRoman,
		SmallLetters,
		SmallRoman,
	}
}
