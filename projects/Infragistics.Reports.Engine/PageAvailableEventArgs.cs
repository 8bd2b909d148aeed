namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Tells that a page of the report is ready: the number of pages so far, and the error when building failed.
    /// </summary>
    public class PageAvailableEventArgs : EventArgs
    {
        public PageAvailableEventArgs(int pageCount, Exception error)
        {
            this.PageCount = pageCount;
            this.Error = error;
        }

        public int PageCount { get; private set; }

        public Exception Error { get; private set; }
    }
}
