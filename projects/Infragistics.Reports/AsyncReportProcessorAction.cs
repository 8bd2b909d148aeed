namespace Infragistics.Reports
{
    using System;

    /// <summary>
    /// A callback of an asynchronous report processor call: what to do with the result, and with an error.
    /// </summary>
    public class AsyncReportProcessorAction<T> : IAsyncReportProcessorAction<T>
    {
        public Action<T> Result { get; set; }

        public Action<Exception> AsyncError { get; set; }
    }
}
