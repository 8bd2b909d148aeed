/*
 * Declares events with no payload for the end of refresh progress and for sharing the current
 * design or project as a screenpart, plus a repository refresh event carrying a RefreshResult.
 */
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Services.Events
{
    public class RefreshProgressEndedEvent : CompositePresentationEvent { }
    public class RefreshRepositoryEndedEvent : CompositePresentationEvent<RefreshResult> { }

    public class ShareCurrentDesignAsScreenpartEvent : CompositePresentationEvent { }
    public class ShareCurrentProjectAsScreenpartEvent : CompositePresentationEvent { }
}
