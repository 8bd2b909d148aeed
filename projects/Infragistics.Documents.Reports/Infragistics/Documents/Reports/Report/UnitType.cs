/*
 * Kinds of unit from EOL to Word; EOL is listed first and so is the zero default.
 */
namespace Infragistics.Documents.Reports.Report
{
	public enum UnitType
	{
		EOL,
		Frame,
		Image,
		Leader,
		MixedWord,
		Separator,
		Space,
		Target,
		Word,
	}
}
