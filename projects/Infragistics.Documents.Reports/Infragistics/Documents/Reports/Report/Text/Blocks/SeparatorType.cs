/*
 * Three separator kinds, Space, Tab and EOL; Space is the zero default.
 */
namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	public enum SeparatorType
	{
		Space,
		Tab,
		EOL,
	}
}
