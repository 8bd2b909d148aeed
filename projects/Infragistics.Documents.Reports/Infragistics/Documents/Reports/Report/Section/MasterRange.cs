/*
 * Three range choices; All comes first, so it is the zero default.
 */
namespace Infragistics.Documents.Reports.Report.Section
{
	public enum MasterRange
	{
		All,
		Even,
		Odd,
	}
}
