/*
 * Names the modes a measure pass can run in: Normal, Flush and MasterFlush.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum MeasureMode
	{
		Normal,
		Flush,
		MasterFlush,
	}
}
