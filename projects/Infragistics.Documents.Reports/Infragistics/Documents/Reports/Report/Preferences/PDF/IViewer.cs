
/*
 * Declares boolean PDF viewer options that control the window's centring and fit, and whether the
 * menubar, toolbar and window UI are hidden.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
	public interface IViewer
	{
		bool CenterWindow { get; set; }
		bool FitWindow { get; set; }
		bool HideMenubar { get; set; }
		bool HideToolbar { get; set; }
		bool HideWindowUI { get; set; }
	}
}
