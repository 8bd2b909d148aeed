/*
 * Holds one DataEvent together with one handler object as an immutable value. Empty has both set
 * to null, and ToString joins the two with ": ".
 */
using System.Windows;

namespace Infragistics.Models.Data
{
    internal struct DataEventHandler
    {
        public static readonly DataEventHandler Empty = new DataEventHandler(null, null);
        private readonly DataEvent _event;
        private readonly object _handler;

        public DataEventHandler(DataEvent evnt, object handler)
        {
            _event = evnt;
            _handler = handler;
        }

        public bool IsEmpty
        {
            // Only the handler is checked, so an instance with an event but a null handler still
            // counts as empty.
            get { return _handler == null; }
        }

        public DataEvent Event
        {
            get { return _event; }
        }

        public object Handler
        {
            get { return _handler; }
        }

        public override string ToString()
        {
            return _event + ": " + _handler;
        }
    }
}
