/*
 * Marks the start and end of a reference refactor. The start event carries plain EventArgs. The
 * end event's arguments carry the RenameResult, which is settable after construction.
 */
using System;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    public class ReferenceRefactorEndedEventArgs : EventArgs
    {
        public RenameResult RenameResult { get; set; }

    }

    public class ReferenceRefactorEndedEvent : CompositePresentationEvent<ReferenceRefactorEndedEventArgs>
    {
    }

    public class ReferenceRefactorStartedEvent : CompositePresentationEvent<EventArgs>
    {
    }
}
