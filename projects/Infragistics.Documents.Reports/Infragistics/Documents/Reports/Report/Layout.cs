/*
 * Horizontal or vertical layout direction.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum Layout
	{
		Horizontal,
		Vertical,
	}
}
