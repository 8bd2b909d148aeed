/*
 * Enumerates the height kinds Auto, Fixed, Max and Relative.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum HeightType
	{
		Auto,
		Fixed,
		Max,
		Relative,
	}
}
