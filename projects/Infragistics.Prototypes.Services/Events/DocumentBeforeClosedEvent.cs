/*
 * Composite event carrying DocumentActionEventArgs, exported to MEF under its own type for
 * importers.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(DocumentBeforeClosedEvent))]
    public class DocumentBeforeClosedEvent : CompositePresentationEvent<DocumentActionEventArgs>
    {
    }
}
