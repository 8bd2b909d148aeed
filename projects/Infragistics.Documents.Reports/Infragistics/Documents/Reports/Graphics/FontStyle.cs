/*
 * Defines font styles as bit flags, so a style can combine several members with bitwise OR.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	[System.Flags]
	public enum FontStyle
	{
		/// <summary>
		/// Zero sets no bits, so Regular means no other style applies.
		/// </summary>
		Regular = 0,
		Bold = 1,
		DoubleStrikeout = 2,
		DoubleUnderline = 4,
		Italic = 8,
		Strikeout = 16,
		Underline = 32,
	}
}
