
/*
 * Declares a page range with settable start and end values and a Contains test for a number.
 */
namespace Infragistics.Documents.Reports.Report.Section
{
	public interface IRange
	{
		int End { get; set; }
		int Start { get; set; }
		bool Contains(int number);
	}
}
