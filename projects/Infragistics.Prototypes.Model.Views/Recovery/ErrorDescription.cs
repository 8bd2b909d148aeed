namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Describes document errors.
    /// </summary>
    public class ErrorDescription
    {
        /// <summary>
        /// Immutable: kind and message are set once. DuplicateIdFixer builds these with
        /// ErrorKind.DuplicateElementId and a message naming the id.
        /// </summary>
        private readonly ErrorKind _errorKind;
        private readonly string _message;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorDescription"/> class.
        /// </summary>
        /// <param name="errorKind">The kind of the error.</param>
        /// <param name="message">The error message.</param>
        public ErrorDescription(ErrorKind errorKind, string message)
        {
            _errorKind = errorKind;
            _message = message;
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string Message 
        {
            get { return _message; } 
        }

        /// <summary>
        /// Gets the kind of the error.
        /// </summary>
        public ErrorKind Kind 
        { 
            get { return _errorKind; } 
        }
    }
}
