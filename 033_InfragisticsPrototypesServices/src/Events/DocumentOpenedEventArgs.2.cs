/*
 * Event data for an opened document: passes the OpenItem to the base class and carries an untyped
 * argument unchanged.
 */
namespace Infragistics.Prototypes.Services.Events
{
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Ide;


    public class DocumentOpenedEventArgs : DocumentActionEventArgs
    {

        private readonly object     _argument;


        public DocumentOpenedEventArgs(OpenItem document, object argument) : base(document)
        {
            _argument = argument;
        }

        public object               Argument                            { get{ return _argument; } }

    }
}
