/*
 * Composite event type with no payload, for the start of a reference refactor.
 */
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Services.Events
{
    public class ReferenceRefactorStartedEvent : CompositePresentationEvent { }
}
