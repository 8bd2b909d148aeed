/*
 * Holds the report viewer's fixed user-facing texts as constants: error messages, export
 * file-dialog filters and captions. Only the print-progress message is built at run time,
 * formatted with the current culture. Callers refer to these names rather than repeating the
 * literals.
 */
namespace Infragistics.Controls.Reports
{
    using System.Globalization;

    /// <summary>
    /// The texts of the report viewer: messages of its errors and captions of its toolbar and dialogs.
    /// </summary>
    internal static class SR
    {
        internal const string CannotCloseStreamErrorMsg = "The export stream could not be closed.";
        internal const string Excel = "Excel";
        /// <summary>
        /// Each filter is a description and a pattern joined by a bar, the form a file dialog
        /// Filter string takes. The two Excel workbook formats get separate filters.
        /// </summary>
        internal const string Excel2003FilesFilter = "Excel 97-2003 workbooks (*.xls)|*.xls";
        internal const string Excel2007FilesFilter = "Excel workbooks (*.xlsx)|*.xlsx";
        /// <summary>
        /// Messages starting with "The error template" name a part missing from the error template,
        /// while those starting with "The viewer template" name a part missing from the viewer's
        /// own template.
        /// </summary>
        internal const string MissingCloseButtonErrorMsg = "The error template has no close button.";
        internal const string MissingDetailsScrollViewerErrorMsg = "The error template has no details scroll viewer.";
        internal const string MissingErrorDetailHolderErrorMsg = "The error template has no error detail holder.";
        internal const string MissingErrorHolderErrorMsg = "The error template has no error holder.";
        internal const string MissingErrorsControlErrorMsg = "The viewer template has no errors control.";
        internal const string MissingMainPanelErrorMsg = "The viewer template has no main panel.";
        internal const string MissingPagePanelErrorMsg = "The viewer template has no page panel.";
        internal const string MissingPageScrollBarErrorMsg = "The viewer template has no page scroll bar.";
        internal const string MissingParametersPaneErrorMsg = "The viewer template has no parameters pane.";
        internal const string MissingShowDetailsErrorMsg = "The error template has no show details button.";
        internal const string PageSettingsTitle = "Page Settings";
        internal const string ParameterNameNotSetErrorMsg = "A report parameter has no name.";
        internal const string ParameterNamesMustBeUniqueErrorMsg = "The names of the report parameters must be unique.";
        internal const string ParameterValueNotSetErrorMsg = "A report parameter has no value.";
        internal const string ParametersErrorCaption = "Parameters";
        internal const string PdfFilesFilter = "PDF files (*.pdf)|*.pdf";
        internal const string ReportHasNotFinishedLoadingErrorMsg = "The report has not finished loading.";
        internal const string Zero = "0";

        /// <summary>
        /// The percent is inserted as given, with no rounding or range check. For example, 42.5
        /// under a culture that uses a dot for decimals gives "Preparing to print: 42.5%", while a
        /// comma culture gives "42,5%".
        /// </summary>
        internal static string PreparingToPrintMsg(object percent)
        {
            return string.Format(CultureInfo.CurrentCulture, "Preparing to print: {0}%", percent);
        }
    }
}
