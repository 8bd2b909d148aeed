/*
 * Three alignment choices; Left is listed first, so it is the zero default.
 */
namespace Infragistics.Documents.Reports.Report.Text
{
	public enum AlphabetAlignment
	{
		Left,
		Center,
		Right,
	}
}
