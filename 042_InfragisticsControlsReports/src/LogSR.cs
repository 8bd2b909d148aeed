namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// The texts that the report viewer writes to the log.
    /// </summary>
    internal static class LogSR
    {
        internal const string ReportViewerToolbar_UnableToCloseStream = "The toolbar could not close the stream of the export.";
        internal const string ReportViewerToolbar_UnableToDeleteFile = "The toolbar could not delete the file of the canceled export.";
    }
}
