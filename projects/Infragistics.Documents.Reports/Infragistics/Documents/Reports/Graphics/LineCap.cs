/*
 * Line cap values: Flat is 0 and so is the default, Round 1, Square 2.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum LineCap
	{
		Flat,
		Round,
		Square,
	}
}
