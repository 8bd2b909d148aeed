/*
 * Event data that pairs the open item that became active with an untyped parameter; both are fixed
 * in the constructor and exposed read-only.
 */
using System;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services.Events
{
    public class ActiveDocumentChangedEventArgs : EventArgs
    {
        private readonly OpenItem _openItem;
        private readonly Object _parameter;

        public ActiveDocumentChangedEventArgs(OpenItem openItem, Object parameter)
        {
            _openItem = openItem;
            _parameter = parameter;
        }

        public OpenItem OpenItem
        {
            get { return _openItem; }
        }

        /// <summary>
        /// Returned exactly as passed in, null included; nothing here checks or interprets it.
        /// </summary>
        public Object Parameter
        {
            get { return _parameter; }
        }
    }
}
