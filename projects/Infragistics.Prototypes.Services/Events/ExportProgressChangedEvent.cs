/*
 * Composite event carrying ExportProgressEventArgs, exported to MEF under its own type for
 * importers.
 */
using Infragistics.Prototypes.Extensions.Events;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(ExportProgressChangedEvent))]
    public class ExportProgressChangedEvent : CompositePresentationEvent<ExportProgressEventArgs>
    {
    }
}
