namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
	using QuikGraph;

	/// <summary>
	/// A strongly-typed graph class that contains <see cref="PocVertex"/>'s and <see cref="PocEdge"/>'s.
	/// </summary>
	public class PocGraph : BidirectionalGraph<PocVertex, PocEdge>
	{
		#region Constructor

		/// <summary>
		/// Constructs a new <see cref="PocGraph"/> instance.
		/// </summary>
		public PocGraph()
		{
		}

		/// <summary>
		/// Constructs a new <see cref="PocGraph"/> instance.
		/// </summary>
		/// <param name="allowParallelEdges">
		/// If parallel edges are allowed on the graph, e.g. the graph may contain edges with same pairs of source
		/// - target vertices.
		/// </param>
		public PocGraph( bool allowParallelEdges )
			: base( allowParallelEdges )
		{
		}

		/// <summary>
		/// Constructs a new <see cref="PocGraph"/> instance.
		/// </summary>
		/// <param name="allowParallelEdges">
		/// If parallel edges are allowed in the graph, e.g. the graph may contain edges with same pairs of source
		/// - target vertices.
		/// </param>
		/// <param name="vertexCapacity">Initial graph vertex capacity.</param>
		public PocGraph( bool allowParallelEdges, int vertexCapacity )
			: base( allowParallelEdges, vertexCapacity )
		{
		}

		#endregion
	}
}
