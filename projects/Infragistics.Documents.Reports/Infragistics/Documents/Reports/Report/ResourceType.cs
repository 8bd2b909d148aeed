/*
 * Names the kinds of resource a report uses: font, image and metafile.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum ResourceType
	{
		Font,
		Image,
		Metafile,
	}
}
