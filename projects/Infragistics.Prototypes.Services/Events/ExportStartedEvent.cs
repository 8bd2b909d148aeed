/*
 * Composite event carrying ExportStartedEventArgs, exported to MEF under its own type.
 */
using Infragistics.Prototypes.Extensions.Events;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(ExportStartedEvent))]
    public class ExportStartedEvent : CompositePresentationEvent<ExportStartedEventArgs>
    {
    }
}
