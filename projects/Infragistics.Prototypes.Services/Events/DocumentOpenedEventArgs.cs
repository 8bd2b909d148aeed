/*
 * Holds the data for a document-opened event: the open item and an untyped argument that is passed
 * through unchanged, and may be null.
 */
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services.Events
{
    public class DocumentOpenedEventArgs : DocumentActionEventArgs
    {
        private readonly object _argument;

        public DocumentOpenedEventArgs(OpenItem document, object argument)
            : base(document)
        {
            _argument = argument;
        }

        public object Argument
        {
            get { return _argument; }
        }
    }
}
