/*
 * Walks the graph below a node depth-first along its non-secondary connectors, yielding each
 * connector and then its target before descending into that target.
 */
using System.Collections.Generic;
using QuikGraph;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public static class NodeExtensions
    {
        public static IEnumerable<IRenderedElement> GetChildren(this INode node)
        {
            return GetChildren(node, new HashSet<INode>());
        }

        private static IEnumerable<IRenderedElement> GetChildren(INode node, HashSet<INode> seen)
        {
            // The visited set is shared across the whole walk, so a target reached twice is still
            // yielded twice but its subtree is walked once, and cycles end.
            if (!seen.Add(node))
                yield break;

            foreach (var edge in node.Connectors)
            {
                if (edge.IsSecondary)
                    continue;
                
                yield return edge;
                yield return edge.Target;


                foreach (var child in GetChildren(edge.Target, seen))                    
                    yield return child;
            }
        }
    }
}
