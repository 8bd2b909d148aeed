/*
 * Line join values: Bevel is 0 and so is the default, Miter 1, Round 2.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum LineJoin
	{
		Bevel,
		Miter,
		Round,
	}
}
