/*
 * Composite event type whose payload is ProjectActionEventArgs.
 */
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Services.Events
{
    public class DeletedScreenpartsNoticeDismissedEvent : CompositePresentationEvent<ProjectActionEventArgs> { }
}
