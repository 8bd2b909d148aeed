/*
 * Composite event with no payload type and no MEF Export attribute.
 */
using System;
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Services.Events
{
    public class HelpWindowClosingEvent : CompositePresentationEvent
    {
    }
}
