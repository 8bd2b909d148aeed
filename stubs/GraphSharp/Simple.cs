// Stands in for GraphSharp's layered (Sugiyama) and tree layouts and its edge routing interface, on GraphShape's.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuikGraph;
using GS = GraphShape.Algorithms.Layout;

namespace GraphSharp.Algorithms.EdgeRouting
{
    public interface IEdgeRoutingAlgorithm<TVertex, TEdge, TGraph> where TEdge : IEdge<TVertex> where TGraph : IVertexAndEdgeListGraph<TVertex, TEdge>
    {
        IDictionary<TEdge, Point[]> EdgeRoutes { get; }
    }
}

namespace GraphSharp.Algorithms.Layout.Simple.Hierarchical
{
    public class SugiyamaLayoutAlgorithm<TVertex, TEdge, TGraph> : LayoutAlgorithmBase<TVertex, TEdge, TGraph>, EdgeRouting.IEdgeRoutingAlgorithm<TVertex, TEdge, TGraph>
        where TVertex : class where TEdge : IEdge<TVertex> where TGraph : class, IBidirectionalGraph<TVertex, TEdge>
    {
        internal SugiyamaLayoutAlgorithm(GS.SugiyamaLayoutAlgorithm<TVertex, TEdge, TGraph> inner) : base(inner)
        {
        }

        public IDictionary<TEdge, Point[]> EdgeRoutes
        {
            get
            {
                // Each read builds a fresh copy of GraphShape's routes, so changes made through it
                // are not kept, while GraphSharp returns the algorithm's own dictionary.
                return ((GS.SugiyamaLayoutAlgorithm<TVertex, TEdge, TGraph>)Inner).EdgeRoutes
                    .ToDictionary(r => r.Key, r => r.Value.Select(p => new Point(p.X, p.Y)).ToArray());
            }
        }
    }
}

namespace GraphSharp.Algorithms.Layout.Simple.Tree
{
    public class SimpleTreeLayoutAlgorithm<TVertex, TEdge, TGraph> : LayoutAlgorithmBase<TVertex, TEdge, TGraph>
        where TVertex : class where TEdge : IEdge<TVertex> where TGraph : class, IBidirectionalGraph<TVertex, TEdge>
    {
        internal SimpleTreeLayoutAlgorithm(GS.ILayoutAlgorithm<TVertex, TEdge, TGraph> inner) : base(inner)
        {
        }
    }
}
