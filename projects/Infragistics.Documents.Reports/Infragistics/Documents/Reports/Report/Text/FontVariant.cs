/*
 * Font variants; Style.GetFont shrinks the font to two thirds for SmallCaps, Subscript and
 * Superscript.
 */
namespace Infragistics.Documents.Reports.Report.Text
{
	public enum FontVariant
	{
		Normal,
		AllCaps,
		SmallCaps,
		Subscript,
		Superscript,
	}
}
