namespace Infragistics.Controls.Reports
{
    using System;

    /// <summary>
    /// An error of the report viewer itself: a template part missing, a parameter set wrongly, a request made too early.
    /// </summary>
    public class ReportViewerException : Exception
    {
        public ReportViewerException(string message)
            : base(message)
        {
        }

        public ReportViewerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
