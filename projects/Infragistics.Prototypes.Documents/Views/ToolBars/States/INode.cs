/*
 * Describes a rendered node that exposes the edges connected to it.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public interface INode : IRenderedElement
    {
        IEnumerable<IEdge> Connectors { get; }
    }
}
