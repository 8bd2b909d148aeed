namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Describes how an error was fixed.
    /// </summary>
    public class FixDescription
    {
        /// <summary>
        /// Immutable: kind and message are set once. The message is stored as given, without a null
        /// check.
        /// </summary>
        private readonly FixKind _fixKind;
        private readonly string _message;

        /// <summary>
        /// Initializes a new instance of the <see cref="FixDescription"/> class.
        /// </summary>
        /// <param name="fixKind">The kind of the fix.</param>
        /// <param name="message">The fix message.</param>
        public FixDescription(FixKind fixKind, string message)
        {
            _fixKind = fixKind;
            _message = message;
        }

        /// <summary>
        /// Gets the fix message.
        /// </summary>
        public string Message 
        { 
            get { return _message; } 
        }

        /// <summary>
        /// Gets the kind of the fix.
        /// </summary>
        public FixKind Kind 
        { 
            get { return _fixKind; } 
        }
    }
}
