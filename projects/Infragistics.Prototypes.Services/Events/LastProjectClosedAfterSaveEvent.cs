/*
 * Composite event carrying ProjectActionEventArgs, exported to MEF under its own type so importers
 * can obtain it.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(LastProjectClosedAfterSaveEvent))]
    public class LastProjectClosedAfterSaveEvent : CompositePresentationEvent<ProjectActionEventArgs>
    {
    }
}
