/*
 * Event data that pairs a Group with a Bounds value named VisualBounds; both properties are
 * settable, so whoever raises the event fills them in.
 */
using System;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class GroupBoundsChangedEventArgs : EventArgs
    {
        public Group Group { get; set; }
        public Bounds VisualBounds { get; set; }
    }
}
