namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// Where the viewer's report is processed.
    /// </summary>
    internal enum ReportProcessingMode
    {
        /// <summary>
        /// In this process, by the report engine.
        /// </summary>
        Local,
        /// <summary>
        /// On a report server.
        /// </summary>
        Remote,
    }
}
