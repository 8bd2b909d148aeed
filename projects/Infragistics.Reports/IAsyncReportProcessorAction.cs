namespace Infragistics.Reports
{
    using System;

    /// <summary>
    /// The callbacks of an asynchronous call to a report processor: the result, or the error that stopped it.
    /// </summary>
    public interface IAsyncReportProcessorAction<T>
    {
        Action<T> Result { get; }

        Action<Exception> AsyncError { get; }
    }
}
