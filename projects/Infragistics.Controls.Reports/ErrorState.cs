/*
 * Wraps a report error as a message, a fatal flag and optional exception data, built from a plain
 * message, any exception, or a BaseException that also brings an error list and extra detail. The
 * Detail text is built on first read and cached, joining the exception text, each error's detail
 * and the exception detail with line breaks. HasDetail reads Detail and so triggers that build.
 */
namespace Infragistics.Controls.Reports
{
    using System.Linq;
    using Infragistics.Reports;
    using Infragistics.Reports.Engine;
    using System.Collections.Generic;

    public sealed class ErrorState
    {
        /// <summary>
        /// Set once Detail has been built, so later reads return the cached _detail without
        /// rebuilding.
        /// </summary>
        bool _detailInitialized;
        string _detail;

        internal ErrorState(string message, bool isFatal)
        {
            this.Message = message;
            this.IsFatal = isFatal;
            // Empty rather than null, so BuildDetail returns before appending a trailing detail
            // block.
            this.ExceptionDetail = string.Empty;
        }

        internal ErrorState(System.Exception exception)
        {
            this.Message = exception.Message;
            this.IsFatal = true;
            this.Exception = exception;
            this.ExceptionDetail = string.Empty;
        }

        internal ErrorState(BaseException exception)
        {
            this.Message = exception.Message;
            this.IsFatal = true;
            this.Errors = exception.Errors;
            this.Exception = exception;
            this.ExceptionDetail = exception.Detail;
        }

        public bool IsFatal { get; private set; }

        public string Message { get; private set; }

        public string Detail
        {
            get
            {
                if (!this._detailInitialized)
                {
                    this._detail = this.BuildDetail();
                    this._detailInitialized = true;
                }
                return this._detail;
            }
        }

        public bool HasDetail
        {
            get { return !string.IsNullOrEmpty(this.Detail); }
        }

        public IEnumerable<EngineError> Errors { get; private set; }

        public System.Exception Exception { get; private set; }

        public string ExceptionDetail { get; private set; }

        private string BuildDetail()
        {
            var d = string.Empty;

            if (this.Exception != null)
            {
                d = this.Exception.ToString();
            }

            if (this.Errors != null)
            {
                // Each error adds a line break and then its detail, so with no exception and
                // details "a" and "b" the result is a line break, "a", a line break, "b".
                d = this.Errors.Aggregate(d, (current, e) => current + System.Environment.NewLine + e.Detail);
            }
            if (string.IsNullOrEmpty(this.ExceptionDetail))
            {
                return d;
            }
            // A non-empty exception detail follows after one blank line.
            return d + System.Environment.NewLine + System.Environment.NewLine + this.ExceptionDetail;
        }
    }
}
