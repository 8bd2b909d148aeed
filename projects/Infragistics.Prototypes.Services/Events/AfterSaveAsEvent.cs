/*
 * Composite event carrying a SaveResultEventArgs payload, exported to MEF under its own type.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(AfterSaveAsEvent))]
    public class AfterSaveAsEvent : CompositePresentationEvent<SaveResultEventArgs>
    {
    }
}
