namespace Infragistics.Reports
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the data contract of an error that the report engine logs or sends back to the viewer.
    /// </summary>
    [DataContract]
    public abstract class EngineError
    {
        /// <summary>
        /// Constructor for <see cref="EngineError"/>.
        /// </summary>
        /// <param name="errorSeverity">The severity for this error.</param>
        protected EngineError(ErrorSeverity errorSeverity)
        {
            this.ErrorSeverity = errorSeverity;
        }

        /// <summary>
        /// Constructor for <see cref="EngineError"/>; only the exception's text is kept (as <see cref="Detail"/>), so the error stays serializable.
        /// </summary>
        protected EngineError(Exception exception, ErrorSeverity errorSeverity)
            : this(errorSeverity)
        {
            DataContract.NotNull(exception, "exception");
            this.Detail = exception.ToString();
        }

        /// <summary>
        /// Sets nothing: the severity stays Warning until set.
        /// </summary>
        protected EngineError()
        {
        }

        /// <summary>
        /// Gets or sets the severity of the error.
        /// </summary>
        [DataMember(Name = "ErrorSeverity")]
        public ErrorSeverity ErrorSeverity { get; set; }

        /// <summary>
        /// Gets or sets the message describing the error.
        /// </summary>
        [DataMember(Name = "Message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the text of the exception that caused the error, if any.
        /// </summary>
        [DataMember(Name = "Detail")]
        public string Detail { get; set; }

        /// <summary>
        /// Returns the message.
        /// </summary>
        public override string ToString()
        {
            return this.Message;
        }
    }
}
