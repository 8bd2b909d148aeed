/*
 * Event data pairing the newly active open item with an untyped parameter; both are stored as
 * passed, with no null check, and never change afterwards.
 */
using System;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services.Events
{
    public class ActiveDocumentChangedEventArgs : EventArgs
    {
        readonly OpenItem _openItem;
        readonly object _parameter;

        public ActiveDocumentChangedEventArgs(OpenItem openItem, object parameter)
        {
            _openItem = openItem;
            _parameter = parameter;
        }

        public OpenItem OpenItem { get { return _openItem; } }
        public object Parameter { get { return _parameter; } }
    }
}
