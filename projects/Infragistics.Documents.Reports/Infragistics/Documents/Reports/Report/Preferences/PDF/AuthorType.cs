/*
 * Names the kinds of author a PDF can record: author, company or manager.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
	public enum AuthorType
	{
		Author,
		Company,
		Manager,
	}
}
