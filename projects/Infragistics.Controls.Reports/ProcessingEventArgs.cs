namespace Infragistics.Controls.Reports
{
    using System;

    /// <summary>
    /// Provides data for the ProcessingStarted event: whether the report is being repaginated rather than processed.
    /// </summary>
    public class ProcessingStartedEventArgs : EventArgs
    {
        public ProcessingStartedEventArgs(bool isRepaginating)
        {
            this.IsRepaginating = isRepaginating;
        }

        public bool IsRepaginating { get; private set; }
    }

    /// <summary>
    /// Provides data for the ProcessingProgress event: the pages processed so far.
    /// </summary>
    public class ProcessingProgressEventArgs : ProcessingStartedEventArgs
    {
        public ProcessingProgressEventArgs(bool isRepaginating, int pagesProcessed)
            : base(isRepaginating)
        {
            this.PagesProcessed = pagesProcessed;
        }

        public int PagesProcessed { get; private set; }
    }

    /// <summary>
    /// Provides data for the ProcessingCanceled event: the error that stopped the processing, if any.
    /// </summary>
    public class ProcessingCanceledEventArgs : ProcessingStartedEventArgs
    {
        public ProcessingCanceledEventArgs(bool isRepaginating, Exception error)
            : base(isRepaginating)
        {
            this.Error = error;
        }

        public Exception Error { get; private set; }
    }

    /// <summary>
    /// Provides data for the ProcessingCompleted event: the number of pages of the processed report.
    /// </summary>
    public class ProcessingCompletedEventArgs : ProcessingStartedEventArgs
    {
        public ProcessingCompletedEventArgs(bool isRepaginating, int totalPages)
            : base(isRepaginating)
        {
            this.TotalPages = totalPages;
        }

        public int TotalPages { get; private set; }
    }
}
