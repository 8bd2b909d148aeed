/*
 * Names the two page orientations, landscape and portrait.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum PageOrientation
	{
		Landscape,
		Portrait,
	}
}
