/*
 * Two frame alignments, Left and Right; Left is the zero default.
 */
namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	public enum FrameAlignment
	{
		Left,
		Right,
	}
}
