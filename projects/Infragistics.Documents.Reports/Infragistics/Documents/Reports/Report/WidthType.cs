/*
 * Width modes Auto, Fixed, Max and Relative; Auto is the zero default.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum WidthType
	{
		Auto,
		Fixed,
		Max,
		Relative,
	}
}
