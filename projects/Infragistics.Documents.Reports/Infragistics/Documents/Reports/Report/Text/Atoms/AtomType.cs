/*
 * Kinds of text atom, from Char to Target; Char is the zero default.
 */
namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
	public enum AtomType
	{
		Char,
		DateTime,
		Image,
		Leader,
		MergeCode,
		PageNumber,
		Target,
	}
}
