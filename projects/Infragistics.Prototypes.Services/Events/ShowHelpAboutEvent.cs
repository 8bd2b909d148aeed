/*
 * Composite event with no payload type, exported to MEF under its own type for importers.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(ShowHelpAboutEvent))]
    public class ShowHelpAboutEvent : CompositePresentationEvent
    {
    }
}
