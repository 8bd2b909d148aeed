/*
 * Composite event with a string payload and no MEF Export attribute.
 */
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    public class TakeSnapshotEvent : CompositePresentationEvent<string>
    {
    }
}
