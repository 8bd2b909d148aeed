using System;
using System.ComponentModel;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Contains the event arguments from the <see cref="DiscoverCompleted"/> or <see cref="ExecuteCompleted"/> events.
    /// </summary>
    public class RequestCompletedEventArgs<T> : AsyncCompletedEventArgs where T:IXmlaMethodResult
    {
        /// <summary>
        /// Only read through Result, which first checks for an error or cancellation.
        /// </summary>
        private T _result;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestCompletedEventArgs<T>"/> class.
        /// </summary>
        /// <param name="result">The result of the asynchronous method call.</param>
        /// <param name="exception">The exception object from the asynchronous method call.</param>
        /// <param name="cancelled">Indicates if the asynchronous method call was cancelled.</param>
        /// <param name="userState">The optional user-supplied data of the asynchronous method.</param>
        public RequestCompletedEventArgs(T result, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this._result = result;
        }

        /// <summary>
        /// Gets the raw XML result of the asynchronous request.
        /// </summary>
        public T Result
        {
            get
            {
                // Throws the stored exception, or InvalidOperationException when the call was
                // cancelled, so a failed call never returns a partial result.
                this.RaiseExceptionIfNecessary();
                return this._result;
            }
        }
    }
}
