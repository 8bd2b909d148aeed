/*
 * Composite event carrying ProjectActionEventArgs, exported to MEF under its own type for
 * importers.
 */
using System.ComponentModel.Composition;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(RunPrototypeEvent))]
    public class RunPrototypeEvent : CompositePresentationEvent<ProjectActionEventArgs>
    {
    }
}
