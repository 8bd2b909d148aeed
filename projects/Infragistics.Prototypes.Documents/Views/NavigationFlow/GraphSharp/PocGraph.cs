/*
 * Bidirectional QuikGraph graph typed to PocVertex and PocEdge; each constructor passes its
 * settings straight to the base.
 */
using QuikGraph;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
    public class PocGraph : BidirectionalGraph<PocVertex, PocEdge>
    {
        public PocGraph()
        {
        }

        public PocGraph(bool allowParallelEdges) : base(allowParallelEdges)
        {
        }

        public PocGraph(bool allowParallelEdges, int vertexCapacity) : base(allowParallelEdges, vertexCapacity)
        {
        }
    }
}
