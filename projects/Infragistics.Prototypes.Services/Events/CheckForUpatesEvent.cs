/*
 * Composite event with no payload type, exported to MEF under its own type.
 */
using System;
using System.ComponentModel.Composition;
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(CheckForUpatesEvent))]
    public class CheckForUpatesEvent : CompositePresentationEvent
    {
    }
}
