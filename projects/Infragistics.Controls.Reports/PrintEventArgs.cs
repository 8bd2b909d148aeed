namespace Infragistics.Controls.Reports
{
    using System;

    /// <summary>
    /// Provides data for the PrintPreparingFinished event: whether the pages were prepared or the preparing was canceled.
    /// </summary>
    public class PrintPreparingFinishedEventArgs : EventArgs
    {
        public PrintPreparingFinishedEventArgs(bool canceled, Exception error)
        {
            this.Canceled = canceled;
            this.Error = error;
        }

        public bool Canceled { get; private set; }

        public Exception Error { get; private set; }
    }

    /// <summary>
    /// Provides data for the PrintFinished event.
    /// </summary>
    public class PrintFinishedEventArgs : PrintPreparingFinishedEventArgs
    {
        public PrintFinishedEventArgs(bool canceled, Exception error)
            : base(canceled, error)
        {
        }
    }
}
