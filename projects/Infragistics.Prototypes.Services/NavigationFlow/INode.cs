/*
 * Defines a minimal directed graph: each node exposes its outgoing edges, and each edge points to
 * a target node.
 */
namespace Infragistics.Prototypes.Services.NavigationFlow
{
    using System.Collections.Generic;

    internal interface INode
    {
        IEnumerable<IEdge> Connectors { get; }
    }

    internal interface IEdge
    {
        INode Target { get; }
    }
}
