/*
 * Groups the output preferences into three read-only branches, one each for PDF, printing and XPS,
 * each with its own settings interface.
 */
using Infragistics.Documents.Reports.Report.Preferences.PDF;
using Infragistics.Documents.Reports.Report.Preferences.Printing;
using Infragistics.Documents.Reports.Report.Preferences.XPS;

namespace Infragistics.Documents.Reports.Report.Preferences
{
	public interface IPreferences
	{
		IPdfPreferences PDF { get; }
		IPrintPreferences Printing { get; }
		IXpsPreferences XPS { get; }
	}
}
