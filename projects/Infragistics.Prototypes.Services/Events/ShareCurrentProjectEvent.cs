/*
 * Composite event with no payload type and no MEF Export attribute.
 */
using Infragistics.Prototypes.Extensions.Events;
using System;

namespace Infragistics.Prototypes.Services.Events
{
    public class ShareCurrentProjectEvent : CompositePresentationEvent
    {
    }
}
