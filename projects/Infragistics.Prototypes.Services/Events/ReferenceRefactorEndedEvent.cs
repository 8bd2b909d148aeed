/*
 * Composite event type whose payload carries the rename result of a reference refactor.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
namespace Infragistics.Prototypes.Services.Events
{
    public class ReferenceRefactorEndedEvent : CompositePresentationEvent<ReferenceRefactorEndedEventArgs> { }
}
