using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Represents a mutable directed graph.
    /// </summary>
    /// <typeparam name="TVertex">The type of the vertices.</typeparam>
    /// <typeparam name="TEdge">The type of the edges.</typeparam>
    public class Graph<TVertex, TEdge> where TEdge : Edge<TVertex>
    {
        #region Private Members

        /// <summary>
        /// Keeps track of the outgoing edges for each vertex.
        /// </summary>
        private readonly Dictionary<TVertex, ICollection<TEdge>> _outVertex;

        /// <summary>
        /// Keeps track of the incoming edges for each vertex.
        /// </summary>
        private readonly Dictionary<TVertex, ICollection<TEdge>> _inVertex;

        #endregion // Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="Graph&lt;TVertex, TEdge&gt;"/>.
        /// </summary>
        public Graph()
        {
            _outVertex = new Dictionary<TVertex, ICollection<TEdge>>();
            _inVertex = new Dictionary<TVertex, ICollection<TEdge>>();
        }

        #endregion // Constructor

        #region Public Members

        /// <summary>
        /// Gets a value indicating whether this graph has any vertices.
        /// </summary>
        public bool IsEmpty
        {
            // True only when no edge has been added, since every edge registers a vertex in both
            // maps.
            get { return _outVertex.Count == 0 && _inVertex.Count == 0; }
        }

        /// <summary>
        /// Adds the specified edge to this graph.
        /// </summary>
        /// <param name="edge">The edge to add.</param>
        public void AddEdge(TEdge edge)
        {
            // Each edge is stored twice, under its source in the outgoing map and under its target
            // in the incoming map.
            AddEdge(edge.From, edge, _outVertex);
            AddEdge(edge.To, edge, _inVertex);
        }

        /// <summary>
        /// Gets the edges of the vertices that don't have edges entering them.
        /// </summary>
        /// <returns>The edges.</returns>
        public IEnumerable<TEdge> GetRootEdges()
        {
            // A vertex with outgoing edges but no incoming ones is a root; vertices that only
            // receive edges are never yielded here.
            foreach (KeyValuePair<TVertex, ICollection<TEdge>> pair in _outVertex)
            {
                if (!_inVertex.ContainsKey(pair.Key))
                {
                    foreach (TEdge edge in pair.Value)
                    {
                        yield return edge;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all the edges of this graph.
        /// </summary>
        /// <returns>The edges.</returns>
        public IEnumerable<TEdge> GetEdges()
        {
            foreach (ICollection<TEdge> edges in _outVertex.Values)
            {
                foreach (TEdge edge in edges)
                {
                    yield return edge;
                }
            }
        }

        /// <summary>
        /// Gets the edges originating from the specified vertex.
        /// </summary>
        /// <param name="vertex">The vertex.</param>
        /// <returns>The edges.</returns>
        public IEnumerable<TEdge> GetOutEdges(TVertex vertex)
        {
            return GetEdges(vertex, _outVertex);
        }

        private IEnumerable<TEdge> GetEdges(TVertex vertex, Dictionary<TVertex, ICollection<TEdge>> edgeMap)
        {
            ICollection<TEdge> edges;
            if (!edgeMap.TryGetValue(vertex, out edges))
            {
                // An unknown vertex yields an empty sequence rather than failing, so callers need
                // no membership check.
                return new TEdge[0];
            }
            // The live list is returned, so adding edges while enumerating it will fail.
            return edges;
        }

        private void AddEdge(TVertex vertex, TEdge edge, Dictionary<TVertex, ICollection<TEdge>> edgeMap)
        {
            ICollection<TEdge> edges;
            if (!edgeMap.TryGetValue(vertex, out edges))
            {
                edges = new List<TEdge>();
                edgeMap.Add(vertex, edges);
            }
            edges.Add(edge);
        }

        #endregion // Public Members
    }

    /// <summary>
    /// Contains extension methods relating to the <see cref="Graph&lt;TVertex, TEdge&gt;"/> type.
    /// </summary>
    public static partial class GraphExtensions
    {
        /// <summary>
        /// Gets the vertices reachable from the specified vertex.
        /// </summary>
        /// <typeparam name="TVertex">The type of vertex.</typeparam>
        /// <typeparam name="TEdge">The type of edge.</typeparam>
        /// <param name="graph">The graph.</param>
        /// <param name="vertex">The vertex.</param>
        /// <returns>The vertices.</returns>
        public static IEnumerable<TVertex> GetReachableFrom<TVertex, TEdge>(this Graph<TVertex, TEdge> graph, TVertex vertex) where TEdge : Edge<TVertex>
        {
            // Depth-first walk with no visited set: a vertex reached by two paths is yielded
            // twice, and a cycle makes the walk endless, so run it only on an acyclic graph.
            foreach (TEdge edge in graph.GetOutEdges(vertex))
            {
                yield return edge.To;
                foreach (TVertex next in GetReachableFrom(graph, edge.To))
                {
                    yield return next;
                }
            }
        }

        /// <summary>
        /// Checks whether the specified graph is acyclic.
        /// </summary>
        /// <typeparam name="TVertex">The type of vertex.</typeparam>
        /// <typeparam name="TEdge">The type of edge.</typeparam>
        /// <param name="graph">The graph.</param>
        /// <returns><c>true</c> if the graph is acyclic; <c>false</c> otherwise.</returns>
        public static bool IsAcyclic<TVertex, TEdge>(this Graph<TVertex, TEdge> graph) where TEdge : Edge<TVertex>
        {
            bool hasEdges = false;
            // The walk starts from every edge, so a cycle that no root leads into is walked too.
            foreach (TEdge edge in graph.GetEdges())
            {
                hasEdges = true;
                if (!IsAcyclic(graph, edge.From))
                {
                    return false;
                }
            }
            // A graph with no edges is empty, and so acyclic.
            return hasEdges || graph.IsEmpty;
        }

        public static bool IsAcyclic<TVertex, TEdge>(this Graph<TVertex, TEdge> graph, TVertex vertex) where TEdge : Edge<TVertex>
        {
            return IsAcyclic(graph, vertex, new Dictionary<TVertex, TVertex>());
        }

        /// <summary>
        /// Depth-first walk; path holds the vertices of the current branch, so meeting one again is a cycle.
        /// </summary>
        private static bool IsAcyclic<TVertex, TEdge>(Graph<TVertex, TEdge> graph, TVertex vertex, Dictionary<TVertex, TVertex> path) where TEdge : Edge<TVertex>
        {
            if (path.ContainsKey(vertex))
                return false;
            path.Add(vertex, vertex);
            foreach (TEdge edge in graph.GetOutEdges(vertex))
                if (!IsAcyclic(graph, edge.To, path))
                    return false;
            path.Remove(vertex);
            return true;
        }
    }
}
