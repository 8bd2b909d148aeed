/*
 * Event payload carrying one data-object tree node, set by whoever raises the event.
 */
using System;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class NodeEventArgs : System.EventArgs
    {
        public DataObjectTreeNode Node { get; set; }
    }
}
