// Stands in for GraphSharp's GraphSharp.Algorithms.Layout (contexts, algorithms, factory), handing the work to GraphShape.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuikGraph;
using GS = GraphShape.Algorithms.Layout;

namespace GraphSharp.Algorithms.Layout
{
    /// <summary>
    /// Adapts GraphShape layout algorithms to GraphSharp-style types. CreateAlgorithm chooses
    /// compound or simple mode, copies the WPF positions and sizes into GraphShape's point and size
    /// types, and creates the algorithm through GraphShape's standard factory with null parameters.
    /// It then wraps the result: Sugiyama and simple tree algorithms get their own wrapper classes.
    /// The wrapper forwards Compute and Finished, and converts the vertex positions back to WPF
    /// points on each read.
    /// </summary>
    public enum LayoutMode { Automatic, Simple, Compound }

    public interface ILayoutContext<TVertex, TEdge, TGraph> where TEdge : IEdge<TVertex> where TGraph : IVertexAndEdgeListGraph<TVertex, TEdge>
    {
        TGraph Graph { get; }
        IDictionary<TVertex, Point> Positions { get; }
        IDictionary<TVertex, Size> Sizes { get; }
        LayoutMode Mode { get; }
    }

    public class LayoutContext<TVertex, TEdge, TGraph> : ILayoutContext<TVertex, TEdge, TGraph> where TEdge : IEdge<TVertex> where TGraph : IVertexAndEdgeListGraph<TVertex, TEdge>
    {
        public LayoutContext(TGraph graph, IDictionary<TVertex, Point> positions, IDictionary<TVertex, Size> sizes, LayoutMode mode)
        {
            Graph = graph;
            Positions = positions;
            Sizes = sizes;
            Mode = mode;
        }

        public TGraph Graph { get; private set; }
        public IDictionary<TVertex, Point> Positions { get; private set; }
        public IDictionary<TVertex, Size> Sizes { get; private set; }
        public LayoutMode Mode { get; private set; }
    }

    public interface ILayoutAlgorithm<TVertex, TEdge, TGraph> where TEdge : IEdge<TVertex> where TGraph : IVertexAndEdgeListGraph<TVertex, TEdge>
    {
        event EventHandler Finished;
        void Compute();
        IDictionary<TVertex, Point> VertexPositions { get; }
    }

    /// <summary>A GraphShape layout algorithm seen through GraphSharp's interface (WPF points).</summary>
    public class LayoutAlgorithmBase<TVertex, TEdge, TGraph> : ILayoutAlgorithm<TVertex, TEdge, TGraph>
        where TVertex : class where TEdge : IEdge<TVertex> where TGraph : class, IBidirectionalGraph<TVertex, TEdge>
    {
        internal readonly GS.ILayoutAlgorithm<TVertex, TEdge, TGraph> Inner;

        internal LayoutAlgorithmBase(GS.ILayoutAlgorithm<TVertex, TEdge, TGraph> inner)
        {
            Inner = inner;
            inner.Finished += (s, e) => Finished?.Invoke(this, e);
        }

        public event EventHandler Finished;

        public void Compute()
        {
            Inner.Compute();
        }

        public IDictionary<TVertex, Point> VertexPositions
        {
            get { return Inner.VerticesPositions.ToDictionary(p => p.Key, p => new Point(p.Value.X, p.Value.Y)); }
        }
    }

    /// <summary>GraphSharp's names over GraphShape's StandardLayoutAlgorithmFactory.</summary>
    public static class LayoutAlgorithmFactory
    {
        // GraphShape's "Sugiyama" is the efficient Sugiyama layout that GraphSharp named "EfficientSugiyama".
        internal static string Map(string algorithmType)
        {
            return algorithmType == "EfficientSugiyama" ? "Sugiyama" : algorithmType;
        }

        public static bool NeedOverlapRemoval(string algorithmType)
        {
            return new GS.StandardLayoutAlgorithmFactory<object, IEdge<object>, IBidirectionalGraph<object, IEdge<object>>>().NeedOverlapRemoval(Map(algorithmType));
        }

        public static ILayoutAlgorithm<TVertex, TEdge, TGraph> CreateAlgorithm<TVertex, TEdge, TGraph>(string algorithmType, ILayoutContext<TVertex, TEdge, TGraph> context)
            where TVertex : class where TEdge : IEdge<TVertex> where TGraph : class, IBidirectionalGraph<TVertex, TEdge>
        {
            var mode = context.Mode == LayoutMode.Compound || (context.Mode == LayoutMode.Automatic && context.Graph is GraphShape.ICompoundGraph<TVertex, TEdge>)
                ? GS.LayoutMode.Compound : GS.LayoutMode.Simple;
            var shapeContext = new GS.LayoutContext<TVertex, TEdge, TGraph>(
                context.Graph,
                context.Positions?.ToDictionary(p => p.Key, p => new GraphShape.Point(p.Value.X, p.Value.Y)),
                context.Sizes?.ToDictionary(s => s.Key, s => new GraphShape.Size(s.Value.Width, s.Value.Height)),
                mode);
            var inner = new GS.StandardLayoutAlgorithmFactory<TVertex, TEdge, TGraph>().CreateAlgorithm(Map(algorithmType), shapeContext, null);
            if (inner is GS.SugiyamaLayoutAlgorithm<TVertex, TEdge, TGraph> sugiyama)
            {
                return new Simple.Hierarchical.SugiyamaLayoutAlgorithm<TVertex, TEdge, TGraph>(sugiyama);
            }
            if (inner is GS.SimpleTreeLayoutAlgorithm<TVertex, TEdge, TGraph>)
            {
                return new Simple.Tree.SimpleTreeLayoutAlgorithm<TVertex, TEdge, TGraph>(inner);
            }
            return inner == null ? null : new LayoutAlgorithmBase<TVertex, TEdge, TGraph>(inner);
        }
    }
}
