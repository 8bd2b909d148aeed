using Infragistics.Prototypes.Extensions.Events;
using System;

namespace Infragistics.Prototypes.Services.Events
{
    /// <summary>
    /// Composite event type for sign-out, carrying a plain EventArgs payload.
    /// </summary>
    public class UserSignedOutEvent : CompositePresentationEvent<EventArgs> { }
}
