/*
 * Heading levels H1 to H9 after Normal, which is the zero default.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum TextHeading
	{
		Normal,
		H1,
		H2,
		H3,
		H4,
		H5,
		H6,
		H7,
		H8,
		H9,
	}
}
