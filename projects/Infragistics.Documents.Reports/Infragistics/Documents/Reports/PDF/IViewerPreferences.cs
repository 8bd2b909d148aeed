
/*
 * Viewer window options as boolean switches, plus the document, Id and AddNotify members document
 * objects share.
 */
namespace Infragistics.Documents.Reports.PDF
{
	public interface IViewerPreferences
	{
		bool CenterWindow { get; set; }
		bool FitWindow { get; set; }
		bool HideMenubar { get; set; }
		bool HideToolbar { get; set; }
		bool HideWindowUI { get; set; }
		PdfDocument Document { get; set; }
		int Id { get; set; }
		void AddNotify();
	}
}
