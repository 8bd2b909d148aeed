/*
 * Composite event exported to MEF under its own type, with a plain EventArgs payload carrying no
 * data.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(BeforeSaveAsEvent))]
    public class BeforeSaveAsEvent : CompositePresentationEvent<EventArgs>
    {
    }
}
