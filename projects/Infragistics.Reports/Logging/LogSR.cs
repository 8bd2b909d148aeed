/*
 * Gathers the log message texts as constants, each named after the component and step that logs
 * it.
 */
namespace Infragistics.Reports.Logging
{
    /// <summary>
    /// The texts of the log events of the engine and the viewer.
    /// </summary>
    internal static class LogSR
    {
        internal const string ReportInstanceModelBuilder_BuildReportStart = "Building the report instance started.";
        internal const string ReportInstanceModelBuilder_BuildReportEnd = "Building the report instance ended.";
        internal const string ReportInstanceModelBuilder_Exception = "Building the report instance failed.";
        internal const string ReportInstanceModelBuilder_InternalEngineException = "Building the report instance failed in the engine.";
        internal const string ReportProcessor_ValidateReport = "Validating the report definition.";
        /// <summary>
        /// The {0} is filled in through a formatted call such as InfoFormatted, while the other
        /// texts are logged as they are.
        /// </summary>
        internal const string ReportVisitorBase_ExportingPage = "Exporting page {0}.";
        internal const string ReportViewerToolbar_UnableToDeleteFile = "Unable to delete the file.";
        internal const string ReportViewerToolbar_UnableToCloseStream = "Unable to close the stream.";
    }
}
