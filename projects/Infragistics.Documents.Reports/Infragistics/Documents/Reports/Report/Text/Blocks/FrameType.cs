/*
 * Two frame kinds, Char and Image; Char is the zero default.
 */
namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	public enum FrameType
	{
		Char,
		Image,
	}
}
