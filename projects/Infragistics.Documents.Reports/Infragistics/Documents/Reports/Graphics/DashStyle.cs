/*
 * Line dash patterns: solid, dash, dot and their combinations.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum DashStyle
	{
		Solid,
		Dash,
		DashDot,
		DashDotDot,
		Dot,
	}
}
