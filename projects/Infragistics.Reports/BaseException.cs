namespace Infragistics.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The base of the reports' exceptions: carries the engine errors that explain it and, from a server, its detail.
    /// </summary>
    public abstract class BaseException : Exception
    {
        protected BaseException()
        {
        }

        protected BaseException(string message)
            : base(message)
        {
        }

        protected BaseException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Gets or sets the engine errors that go with the exception; null when there are none.
        /// </summary>
        public IEnumerable<EngineError> Errors { get; set; }

        /// <summary>
        /// Gets or sets the detail text (a remote exception's text); empty when there is none.
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// Adds an engine error to the ones that explain the exception.
        /// </summary>
        public void AddError(EngineError error)
        {
            this.Errors = (this.Errors ?? new EngineError[0]).Concat(new[] { error }).ToArray();
        }
    }
}
