/*
 * Image alignment values, numbered from zero in the order listed, so Left (0) is the default.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum ImageAlignment
	{
		Left,
		Bottom,
		Middle,
		Right,
		Top,
	}
}
