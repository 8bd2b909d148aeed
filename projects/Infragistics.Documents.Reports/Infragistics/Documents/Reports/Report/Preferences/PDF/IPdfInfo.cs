
/*
 * Declares PDF info settings: which author kind to record, and whether to show the creator.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
	public interface IPdfInfo
	{
		AuthorType AuthorType { get; set; }
		bool ShowCreator { get; set; }
	}
}
