namespace Infragistics.Reports
{
    using System;

    /// <summary>
    /// Tells that a report definition was loaded (or why it could not be).
    /// </summary>
    public class ReportDownloadCompletedEventArgs : EventArgs
    {
        public ReportDownloadCompletedEventArgs(Report report, Exception error)
        {
            this.Report = report;
            this.Error = error;
        }

        public Report Report { get; private set; }

        public Exception Error { get; private set; }
    }
}
