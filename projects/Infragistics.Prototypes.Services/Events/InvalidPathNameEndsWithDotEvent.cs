/*
 * Composite event exported to MEF under its own type, carrying a plain EventArgs payload with no
 * data.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(InvalidPathNameEndsWithDotEvent))]
    public class InvalidPathNameEndsWithDotEvent : CompositePresentationEvent<EventArgs>
    {
    }
}
