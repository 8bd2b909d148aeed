/*
 * Composite event exported to MEF under its own type, carrying a plain EventArgs with no data.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(InvalidImageEvent))]
    public class InvalidImageEvent : CompositePresentationEvent<EventArgs>
    {
    }
}
