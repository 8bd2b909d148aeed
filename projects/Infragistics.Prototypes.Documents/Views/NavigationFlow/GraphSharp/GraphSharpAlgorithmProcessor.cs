/*
 * Lays out navigation-flow groups with GraphSharp. Each group holding more than one screen becomes
 * a graph of padded screen vertices and connector edges, is laid out with a tree or KK algorithm
 * chosen from its connection counts, and then goes through overlap removal. Compute resets the
 * shared pending list and result dictionary and starts one layout per pending group. Each layout's
 * Finished handler stores that group's positions, sets its connector arrow anchors and removes the
 * group from the pending list. When the list is empty, single-item groups get a (0,0) position and
 * the callback runs.
 */
using GraphSharp.Algorithms.Layout;
using GraphSharp.Algorithms.Layout.Simple.Hierarchical;
using GraphSharp.Algorithms.OverlapRemoval;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
    public class GraphSharpAlgorithmProcessor
	{
		/// <summary>
		/// Layout names handed to LayoutAlgorithmFactory. Compute only ever picks Tree or KK, while
		/// the Tree and both Sugiyama names also allow bottom arrow anchors in
		/// UpdateArrowPositions.
		/// </summary>
		public const string TreeAlgorithm = "Tree";
		public const string FRAlgorithm = "FR";
		public const string BoundedFRAlgorithm = "BoundedFR";
		public const string KKAlgorithm = "KK";
		public const string ISOMAlgorithm = "ISOM";
		public const string EfficientSugiyamaAlgorithm = "EfficientSugiyama";
		public const string SugiyamaAlgorithm = "Sugiyama";

        /// <summary>
        /// Every group passed in, including single-item ones, which FillOneItemGroups places
        /// without any layout run.
        /// </summary>
        private readonly List<List<INavigationFlowItem>> _groups;
        /// <summary>
        /// Groups whose layout has not finished yet; OnLayoutFinished removes each one, and an
        /// empty list triggers the callback.
        /// </summary>
        private List<List<INavigationFlowItem>> _groupsPending;
		/// <summary>
		/// Keyed by the group list reference, so lookups need the same list instances given to the
		/// constructor, even though CountFathersAvg reorders their contents in place.
		/// </summary>
		private Dictionary<List<INavigationFlowItem>,IDictionary<PocVertex, Point>> _finalPositions;

        public GraphSharpAlgorithmProcessor(List<List<INavigationFlowItem>> groups)
        {
            _groups = groups;
        }

		/// <summary>
		/// Null until Compute first runs, and filled group by group as layouts finish, so it is
		/// complete only when the callback fires.
		/// </summary>
		public Dictionary<List<INavigationFlowItem>, IDictionary<PocVertex, Point>> FinalPositions
		{
			get
			{
				return this._finalPositions;
			}
		}

		/// <summary>
		/// Automatic lets OverlapRemoval run only when the factory reports that the chosen layout
		/// needs it.
		/// </summary>
		protected AlgorithmConstraints OverlapRemovalConstraint
		{
			get
			{
				return AlgorithmConstraints.Automatic;
			}
		}

		/// <summary>
		/// Name passed to OverlapRemovalAlgorithmFactory; if the factory does not accept it,
		/// OverlapRemoval returns the positions unchanged.
		/// </summary>
		protected string OverlapRemovalAlgorithmType
		{
			get
			{
				return "FSA";
			}
		}

		public void Compute(Action callback)
		{
			// Only screens are counted, so a group with one screen plus its connectors is not laid
			// out here.
			this._groupsPending=new List<List<INavigationFlowItem>>(
                _groups.Where(g => g.OfType<ScreenViewModel>().Count() > 1)
				);
            
			this._finalPositions = new Dictionary<List<INavigationFlowItem>, IDictionary<PocVertex, Point>>();
			// With nothing to lay out, the callback runs at once and the loop below iterates an
			// empty list.
			if (!this._groupsPending.Any<List<INavigationFlowItem>>())
			{
				FillOneItemGroups();
				callback();
			}
            // Iterates a copy because OnLayoutFinished removes groups from _groupsPending, which
            // can happen inside this loop if a layout finishes synchronously.
            foreach (var group in _groupsPending.ToList())
            {
                int cantBigFathers, cantChildWFathers;
                double fatherAvg =this. CountFathersAvg(group, out cantBigFathers, out  cantChildWFathers);
                var layoutType = TreeAlgorithm;
                // Switches to KK when at least three screens have more than one incoming connector
                // or the mean incoming count exceeds 1.5. Example: A→B, A→C, B→C give in-degrees
                // 0, 1, 2, a mean of 1.0 and one multi-parent screen, so Tree stays.
                if (cantChildWFathers >= 3||fatherAvg>1.5)
                {
                    layoutType = KKAlgorithm;
                }
                this.ComputeInternal(layoutType, group, callback);
            }

			
		}

		/// <summary>
		/// ComputeInternal passes null positions, so the algorithm starts without initial
		/// coordinates.
		/// </summary>
		protected virtual ILayoutContext<PocVertex, PocEdge, PocGraph> CreateLayoutContext(PocGraph graph, IDictionary<PocVertex, Point> positions, IDictionary<PocVertex, Size> sizes)
		{
			return new LayoutContext<PocVertex, PocEdge, PocGraph>(graph, positions, sizes, LayoutMode.Automatic);
		}

		protected IDictionary<PocVertex, Point> OverlapRemoval(IDictionary<PocVertex, Point> positions, IDictionary<PocVertex, Size> sizes, string layoutAlgorithmType, PocGraph graph)
		{
			if (positions == null || sizes == null)
			{
				return positions;
			}
			bool flag = OverlapRemovalAlgorithmFactory<PocVertex>.IsValidAlgorithm(OverlapRemovalAlgorithmType);
			// Removal is skipped for Skip; for Automatic when the layout needs none or FSA is not
			// accepted; and for Must when FSA is not accepted. With the fixed Automatic value,
			// only the middle case can apply.
			if (OverlapRemovalConstraint == AlgorithmConstraints.Skip || (OverlapRemovalConstraint == AlgorithmConstraints.Automatic && (!LayoutAlgorithmFactory.NeedOverlapRemoval(layoutAlgorithmType) || !flag)) || (OverlapRemovalConstraint == AlgorithmConstraints.Must && !flag))
			{
				return positions;
			}
			IOverlapRemovalParameters parameters = OverlapRemovalAlgorithmFactory<PocVertex>.CreateParameters(OverlapRemovalAlgorithmType, null);
			IOverlapRemovalContext<PocVertex> context = this.CreateOverlapRemovalContext(positions, sizes, graph);
			IOverlapRemovalAlgorithm<PocVertex> overlapRemovalAlgorithm = OverlapRemovalAlgorithmFactory<PocVertex>.CreateAlgorithm(OverlapRemovalAlgorithmType, context, parameters);
			if (overlapRemovalAlgorithm != null)
			{
				overlapRemovalAlgorithm.Compute();
				Dictionary<PocVertex, Point> dictionary = new Dictionary<PocVertex, Point>();
				// The algorithm works on rectangles, so each one is turned back into its center
				// point to match the center-based positions it started from.
				foreach (KeyValuePair<PocVertex, Rect> current in overlapRemovalAlgorithm.Rectangles)
				{
					dictionary[current.Key] = new Point(current.Value.Left + current.Value.Width * 0.5, current.Value.Top + current.Value.Height * 0.5);
				}
				return dictionary;
			}
			return positions;
		}

		protected virtual IOverlapRemovalContext<PocVertex> CreateOverlapRemovalContext(IDictionary<PocVertex, Point> positions, IDictionary<PocVertex, Size> sizes, PocGraph graph)
		{
			Dictionary<PocVertex, Rect> rectangles = new Dictionary<PocVertex, Rect>();
			foreach (PocVertex current in graph.Vertices)
			{
				Point point;
				Size size;
				if (positions.TryGetValue(current, out point) && sizes.TryGetValue(current, out size))
				{
					// Converts a center to a top-left rectangle: center (100,80) with size
					// (150,110) gives Rect(25,25,150,110). Vertices lacking a position or a size
					// are left out.
					rectangles[current] = new Rect(point.X - size.Width * 0.5, point.Y - size.Height * 0.5, size.Width, size.Height);
				}
			}
			return new OverlapRemovalContext<PocVertex>(rectangles);
		}
       

		/// <summary>
		/// Counts outgoing connectors per screen in dictionaryFathers and incoming ones in
		/// dictionaryChildren, reports how many screens have more than one of each, sorts the group
		/// in place and returns the mean incoming count. Each connector's source and target must be
		/// screens of this group, or the indexers throw KeyNotFoundException.
		/// </summary>
		private double CountFathersAvg(List<INavigationFlowItem> navigationFlowItems, out int cantBigFathers, out int cantChildWFathers)
		{
		    var dictionaryFathers =
				navigationFlowItems.
				OfType<ScreenViewModel>().
				ToDictionary(s => s, s => 0);
			var dictionaryChildren =
				navigationFlowItems.
				OfType<ScreenViewModel>().
				ToDictionary(s => s, s => 0);
			navigationFlowItems.
				OfType<Connector>().
				ForEach(c =>
				{
					dictionaryChildren[c.TargetScreen] = dictionaryChildren[c.TargetScreen] + 1;
				});
			navigationFlowItems.
				OfType<Connector>().
				ForEach(c =>
				{
					dictionaryFathers[c.SourceScreen] = dictionaryFathers[c.SourceScreen] + 1;
				});
			cantBigFathers = dictionaryFathers.Count(f => f.Value > 1);
			cantChildWFathers = dictionaryChildren.Count(c => c.Value > 1);
			// Screens with more outgoing connectors come first, and connectors rank as 0. Ties are
			// ordered by full screen name, descending ordinal, with a connector using its source
			// screen's name.
			navigationFlowItems.Sort((n,v)=>
				{
					int father = n is ScreenViewModel ? dictionaryFathers[(ScreenViewModel)n] : 0;
					int father2 = v is ScreenViewModel ? dictionaryFathers[(ScreenViewModel)v] : 0;
					if (father2 != father)
					{
						return father2.CompareTo(father);
					}
					var screenViewModel = n as ScreenViewModel;
					if (screenViewModel == null)
					{
						screenViewModel = ((Connector)n).SourceScreen;
					}
					var screenViewModel2 = v as ScreenViewModel;
					if (screenViewModel2 == null)
					{
						screenViewModel2 = ((Connector)v).SourceScreen;
					}
					return string.Compare(screenViewModel2.Screen.FullName, screenViewModel.Screen.FullName, StringComparison.Ordinal);
				});

			// Called from Compute, the group always has at least two screens, so Average never
			// sees an empty sequence.
			return dictionaryChildren.Average(c => c.Value);
		}

		private void ComputeInternal(string layoutType, List<INavigationFlowItem> group, Action callback)
		{
			IDictionary<PocVertex, Size> oldSizes =this. GetVertexSizes(group);
			PocGraph graphSharpGraph =this.GetGraphSharpGraph(oldSizes.Keys.ToList<PocVertex>());
			ILayoutContext<PocVertex, PocEdge, PocGraph> context = this.CreateLayoutContext(graphSharpGraph, null, oldSizes);
			// The graph is built only from the vertices of GetVertexSizes, so edges can reference
			// nothing outside this group.
			ILayoutAlgorithm<PocVertex, PocEdge, PocGraph> layoutAlgorithm = LayoutAlgorithmFactory.CreateAlgorithm(layoutType, context);
			// Attached before Compute so it also fires if the algorithm finishes inside Compute.
			// It captures this call's group, graph and sizes.
			layoutAlgorithm.Finished += delegate(object s, EventArgs e)
			{
				this.OnLayoutFinished(group, callback, layoutType, layoutAlgorithm, graphSharpGraph, oldSizes);
			};
			layoutAlgorithm.Compute();
           
		}

    	private void OnLayoutFinished(List<INavigationFlowItem> group, Action callback, string algorithmType, ILayoutAlgorithm<PocVertex, PocEdge, PocGraph> layoutAlgorithm, PocGraph graph, IDictionary<PocVertex, Size> sizes)
		{
			// Overlap removal receives the padded sizes, so the extra 50 units act as a gap
			// between neighbouring screens.
			IDictionary<PocVertex, Point> vertexPositions = this.OverlapRemoval(layoutAlgorithm.VertexPositions, sizes, algorithmType, graph);
			UpdateArrowPositions(group, algorithmType);
			FinalPositions[group] = vertexPositions;
			this._groupsPending.Remove(group);
			// The callback waits for the last pending group, then single-item groups are filled in
			// first.
			if (!this._groupsPending.Any())
			{
				FillOneItemGroups();
				callback();
			}

		}

	    private void FillOneItemGroups()
	    {
	        // Only groups with exactly one item, counting connectors, are filled. Each screen in
	        // them maps to (0,0), and a lone connector yields an empty dictionary.
	        this._groups
                .Where(g=>g.Count==1)
                .ToList()
                .ForEach(gr => _finalPositions[gr]
                    = gr.OfType<ScreenViewModel>().Select(s => new PocVertex(s.Screen, s))
                        .ToDictionary(vertex => vertex, vertex => new Point(0, 0)));

	    }

		private void UpdateArrowPositions(IEnumerable<INavigationFlowItem> group, string algorithmType)
		{
			List<INavigationFlowItem> list = group.ToList<INavigationFlowItem>();
            // Bottom anchors are set only for layered layouts with no back links. KK, or any back
            // link, gives Center for every connector in the group.
            if ((algorithmType == TreeAlgorithm || algorithmType == SugiyamaAlgorithm ||
                 algorithmType == EfficientSugiyamaAlgorithm) && !this.ExistBacks(list, algorithmType))
            {
                list.OfType<Connector>().ToList<Connector>().ForEach(c => c.ArrowSource = ArrowSource.Bottom);
                
                
			}else
            {
                list.OfType<Connector>().ToList<Connector>().ForEach(c => c.ArrowSource = ArrowSource.Center);
                
			}
		}
        //Contempla el caso donde no hay botones back o el algoritmo no propaga bien los backs (como Sugiyama)
		private bool ExistBacks(IEnumerable<INavigationFlowItem> group, string algorithmType)
		{
		    var connectors =
				group.
				OfType<Connector>()
				.ToList();
		    // A back link is either a pair of connectors joining the same two screens in opposite
		    // directions or, for Tree only, a connector whose IsBackConnector returns true.
		    return connectors.Any(c => connectors.Any(c2 => c2.SourceScreen == c.TargetScreen && c2.TargetScreen == c.SourceScreen) || (algorithmType == TreeAlgorithm && c.IsBackConnector()));
		}


		/// <summary>
		/// Feeds every bend point of each routed Sugiyama edge, in route order, to AddSegmentPoint
		/// for that edge's connector.
		/// </summary>
		private void ProcessRoutes(SugiyamaLayoutAlgorithm<PocVertex, PocEdge, PocGraph> layoutAlgorithm)
		{
			foreach (KeyValuePair<PocEdge, Point[]> current in layoutAlgorithm.EdgeRoutes)
			{
				PocEdge key = current.Key;
				foreach (Point point in current.Value)
				{
					this.AddSegmentPoint(point, current.Key.Source, current.Key.Target, key.RealConnector);
				}
			}
		}

		/// <summary>
		/// rectDest is built from the source screen and rectSource from the target screen. The
		/// segment from the source center to the bend point is clipped by the source rectangle, and
		/// the segment from the stored point to the target center is clipped by the target
		/// rectangle.
		/// </summary>
		private void AddSegmentPoint(Point point, PocVertex source, PocVertex target, Connector connector)
		{
		    var rectDest = new Rect(source.Screen.X, source.Screen.Y, source.Screen.Width, source.Screen.Height);
		    Point centerPositionDest = rectDest.GetCenterPosition();
		    var rectSource = new Rect(target.Screen.X, target.Screen.Y, target.Screen.Width, target.Screen.Height);
		    Point centerPositionSource = rectSource.GetCenterPosition();
			
			NavigationFlowCenteredAlignedLayout.Segment segment = new NavigationFlowCenteredAlignedLayout.Segment(centerPositionDest.X, centerPositionDest.Y, point.X, point.Y);
			double xB1;
			double yB1;
			segment.IntersectRect(rectDest, out xB1, out yB1, true);
			// Only the first bend point of a connector sets its start X and Y.
			if (!connector.IntermediatePoints.Any<Point>())
			{
				connector.X = (int)xB1;
				connector.Y = (int)yB1;
			}
            // The bend point is stored as an offset from the crossing point found for this bend,
            // not as an absolute position.
            connector.IntermediatePoints.Add(new Point(point.X-xB1, point.Y-yB1));
			Point point2 = connector.IntermediatePoints.Last<Point>();
			// The end is recomputed on every bend, so the last bend processed decides EndX and
			// EndY.
			segment = new NavigationFlowCenteredAlignedLayout.Segment(point2.X, point2.Y, centerPositionSource.X, centerPositionSource.Y);
			double xB2;
			double yB2;
			segment.IntersectRect(rectSource, out xB2, out yB2, true);
            // The int casts truncate the fractional part of the crossing coordinates.
            connector.EndX = (int)xB2;
            connector.EndY = (int)yB2;
		}

	    /// <summary>
	    /// Every connector of every screen becomes a directed edge. Its endpoints must both be
	    /// vertices here, or First throws InvalidOperationException.
	    /// </summary>
	    private PocGraph GetGraphSharpGraph(List<PocVertex> vertexs)
		{
		    var graph = new PocGraph(true);
		    vertexs.ForEach(v => graph.AddVertex(v));
			int num = 0;
			foreach (PocVertex v in vertexs)
			{
				foreach (var connector in v.Screen.Connectors)
				{
					PocVertex source = vertexs.First((PocVertex x) => x.Screen == connector.SourceScreen);
					PocVertex target = vertexs.First((PocVertex x) => x.Screen == connector.TargetScreen);
					// Edge ids are sequential counter strings such as "0", "1", "2", formatted
					// with the invariant culture.
					graph.AddEdge(new PocEdge(num.ToString(CultureInfo.InvariantCulture), source, target, connector));
					num++;
				}
			}
			return graph;
		}

		private IDictionary<PocVertex, Size> GetVertexSizes(IEnumerable<INavigationFlowItem> group)
		{
			// Each vertex size is the screen size plus 50 in width and height, giving layout and
			// overlap removal a margin around every screen.
			return group.OfType<ScreenViewModel>().
						Select(s => new PocVertex(s.Screen, s)).
						ToDictionary(vertex => vertex, vertex => new Size(vertex.Screen.Width + 50, vertex.Screen.Height + 50));
		}
	}
}
