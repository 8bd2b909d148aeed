namespace Infragistics.Prototypes.Documents.Views.Adorners.RulersAndGuides.Snaps {
	using DataObject = Infragistics.Models.Data.DataObject;
	using System.Collections.Generic;
	using System.Windows;
	using Infragistics.Prototypes.Documents.Services;
	using Infragistics.Prototypes.Documents.Services.Alignment;
	using Infragistics.Prototypes.Model.Primitives;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes;
	using Infragistics.Prototypes.Documents.Adorners;
	using System;
	using System.Linq;

	/// <summary>
	/// Represents an alignment class that snaps guides to the marks of the horizontal and 
	/// vertical rulers of the prototype's designer surface.
	/// </summary>
	public class GuidesToRulerAlignment : SidesAlignment {
		/// <summary>
		/// The margin around a guide that we snap to.
		/// </summary>
		private const int Tolerance = 2;
		private ViewDesignerServices _services;
		private RulersAndGuidesAdorner _adorner;
		/// <summary>
		/// These map each ruler mark position to a 1×1 node. Nodes are kept across updates, so only
		/// new positions get new nodes.
		/// </summary>
		private Dictionary<double, DataObjectTreeNode> _rulerVerticalMarks;
		private Dictionary<double, DataObjectTreeNode> _rulerHorizontalMarks;

		/// <summary>
		/// Initializes a new instance of the <see cref="Infragistics.Prototypes.Documents.Views.Adorners.RulersAndGuides.Snaps.GuidesToRulerAlignment"/> class.
		/// </summary>
		/// <param name="services">
		/// An instance of <see cref="Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices"/> class.
		/// </param>
		public GuidesToRulerAlignment(ViewDesignerServices services) {
			_services = services;

			// The handlers are attached before InitSnap. If no adorner exists yet, AdornerAdded
			// hooks the rulers once one appears.
			this.RulersAdornerProvider.AdornerAdded += AdornerAdded;
			this.RulersAdornerProvider.AdornerRemoved += AdornerRemoved;

			InitSnap();
		}

		private RulersAdornerProvider RulersAdornerProvider {
			// The provider is resolved from the container on first use and cached after that.
			get { return _provider ?? (_provider = _services.ContainerServices.GetExportedValue<RulersAdornerProvider>()); }
		}

		private RulersAdornerProvider _provider;

		private RulersAndGuidesAdorner RulersAdorner {
			get {
				// A null result is retried on the next read. Once an adorner is found, it is
				// cached and the provider is not consulted again.
				if (_adorner == null) {
					_adorner = this.RulersAdornerProvider.ActiveAdorners.FirstIfSingle() as RulersAndGuidesAdorner;
				}
				return _adorner;
			}
		}

		/// <summary>
		/// Based on the state of this alignment instance and the arguments given, determines whether it applies, and returns an <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnap"/> object that defines alignment operations which can then be plotted and executed.
		/// </summary>
		/// <param name="elementBeingUpdated">
		/// The tree node in the parent framework that holds the element and its bounds which are changing, and which will therefore be the <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnapOperation.Target"/> of all the <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnapOperation"/> snap operations provided by the <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnap"/>.
		/// </param>
		/// <param name="boundsPartsBeingUpdated">
		/// A mask of <see cref="Infragistics.Prototypes.Documents.Services.BoundParts"/> values representing the portions of the <paramref name="elementBeingUpdated"/> bounds which are except to change.
		/// </param>
		/// <param name="unconstrainedBounds">
		/// The <see cref="Infragistics.Prototypes.Model.Primitives.Bounds"/> of the <paramref name="elementBeingUpdated"/> in the parent container, in its current state before applying any detected alignment operations.
		/// </param>
		/// <param name="mousePosition">
		/// The current position of the mouse onthe major design view surface associated with the container, in absolute coordinates.
		/// </param>
		/// <returns>
		/// An <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnap"/> object defining alignment operations corresponding to this alignment instance (which may only define change operations or may just be <c>null</c>).
		/// </returns>
		public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition) {
			return this.TryInitializeForMultiple(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, mousePosition, null, null);
		}

		/// <summary>
		/// Based on the state of this alignment instance and the arguments given, determines whether it applies, and returns an <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnap"/> object that defines alignment operations which can then be plotted and executed.
		/// This method will execute when multiples are being updated and their edited bounds are being bound as grouped.
		/// </summary>
		/// <param name="elementBeingUpdated">
		/// The tree node in the parent framework that holds the element and its bounds which are changing, and which will therefore be the <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnapOperation.Target"/> of all the <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnapOperation"/> snap operations provided by the <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnap"/>.
		/// </param>
		/// <param name="boundsPartsBeingUpdated">
		/// A mask of <see cref="Infragistics.Prototypes.Documents.Services.BoundParts"/> values representing the portions of the <paramref name="elementBeingUpdated"/> bounds which are except to change.
		/// </param>
		/// <param name="unconstrainedBounds">
		/// The <see cref="Infragistics.Prototypes.Model.Primitives.Bounds"/> of the <paramref name="elementBeingUpdated"/> in the parent container, in its current state before applying any detected alignment operations.
		/// </param>
		/// <param name="mousePosition">
		/// The current position of the mouse onthe major design view surface associated with the container, in absolute coordinates.
		/// </param>
		/// <param name="models">
		/// The elements in the group who will be aligned.
		/// </param>
		/// <param name="toNode">
		/// The method that creates a <see cref="Infragistics.Prototypes.Documents.Services.DataObjectTreeNode"/> from a <see cref="Infragistics.Models.Data.DataObject"/>    instance.
		/// </param>
		/// <returns>
		/// An <see cref="Infragistics.Prototypes.Documents.Services.Alignment.ISnap"/> object defining alignment operations corresponding to this alignment instance (which may only define change operations or may just be <c>null</c>).
		/// </returns>
		public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode) {
			// Only guides snap to ruler marks. Any other element gets no snap from this alignment.
			Guide guide = elementBeingUpdated.Model as Guide;
			if (guide == null) {
				return null;
			}

			// The mark nodes are built lazily on the first guide drag. After that they are
			// refreshed through MarksChanged.
			if (_rulerVerticalMarks == null || _rulerHorizontalMarks == null) {
				UpdateRulerMarks();
			}

			// A horizontal guide is matched against the horizontal ruler's marks, and any other
			// orientation against the vertical ruler's. Tolerance 2 lets a side snap to a mark
			// within 2 units.
			return new GuidesToRulerAlignmentSnap(this._services, elementBeingUpdated,
				boundsPartsBeingUpdated, unconstrainedBounds,
				GuidesToRulerAlignment.Tolerance,
				guide.Orientation == Infragistics.Prototypes.Model.Views.Controls.Orientation.Horizontal ?
				_rulerHorizontalMarks.Values : _rulerVerticalMarks.Values);
		}

		/// <summary>
		/// Both rulers are re-read even when only one of them raised the event.
		/// </summary>
		private void RulerMarksChanged(object sender, System.EventArgs e) {
			UpdateRulerMarks();
		}

		private void InitSnap() {
			if (RulersAdorner != null) {
				RulersAdorner.VerticalRuler.MarksChanged += RulerMarksChanged;
				RulersAdorner.HorizontalRuler.MarksChanged += RulerMarksChanged;
			}
		}

		private void AdornerRemoved(object sender, AdornerProviderEventArgs e) {
			var adorner = e.Adorner as RulersAndGuidesAdorner;
			// Detaches from the removed adorner's rulers so they stop driving mark updates.
			adorner.VerticalRuler.MarksChanged -= RulerMarksChanged;
			adorner.HorizontalRuler.MarksChanged -= RulerMarksChanged;
			if (_adorner == adorner) {
				_adorner = null;
			}
		}

		private void AdornerAdded(object sender, AdornerProviderEventArgs e) {
			InitSnap();
		}

		private void UpdateRulerMarks() {
			// The two dictionaries are always created together, so a null in either one means
			// neither is built.
			if (_rulerHorizontalMarks == null || _rulerVerticalMarks == null) {
				this._rulerHorizontalMarks = new Dictionary<double, DataObjectTreeNode>();
				this._rulerVerticalMarks = new Dictionary<double, DataObjectTreeNode>();
			}

			// This requires RulersAdorner to be non-null, and it throws otherwise.
			var verticalNewMarks = RulersAdorner.VerticalRuler.GetMarks();
			var horizontalNewMarks = RulersAdorner.HorizontalRuler.GetMarks();

			// The add pass creates nodes only for positions not already present, so existing nodes
			// are reused.
			foreach (var newMark in verticalNewMarks) {
				var markValue = (double)newMark;
				if (!_rulerVerticalMarks.ContainsKey(markValue)) {
					// A vertical ruler mark becomes a 1×1 rect at X = 0, Y = mark. For example,
					// mark 50 gives (0, 50, 1, 1).
					var markRect = new Rect();
					markRect.Width = 1;
					markRect.Height = 1;
					markRect.X = 0;
					markRect.Y = markValue;
					// The node has no model. Its bounds come only from the fixed-rect resolver.
					var mark = new DataObjectTreeNode(null, null, new BoundsCalculation(markRect), null);
					_rulerVerticalMarks.Add(markValue, mark);
				}
			}

			foreach (var newMark in horizontalNewMarks) {
				var markValue = (double)newMark;
				if (!_rulerHorizontalMarks.ContainsKey(markValue)) {
					var markRect = new Rect();
					markRect.Width = 1;
					markRect.Height = 1;
					// A horizontal ruler mark becomes a 1×1 rect at X = mark, Y = 0. For example,
					// mark 50 gives (50, 0, 1, 1).
					markRect.X = markValue;
					markRect.Y = 0;
					var mark = new DataObjectTreeNode(null, null, new BoundsCalculation(markRect), null);
					_rulerHorizontalMarks.Add(markValue, mark);
				}
			}


			// The keys are copied with ToList because removing from the dictionary while
			// enumerating its Keys throws.
			foreach (var mark in _rulerVerticalMarks.Keys.ToList()) {
				var markValue = (double)mark;
				// The removal pass drops positions the ruler no longer reports.
				if (!verticalNewMarks.Contains(markValue)) {
					_rulerVerticalMarks.Remove(markValue);
				}
			}

			foreach (var mark in _rulerHorizontalMarks.Keys.ToList()) {
				var markValue = (double)mark;
				if (!horizontalNewMarks.Contains(markValue)) {
					_rulerHorizontalMarks.Remove(markValue);
				}
			}
		}

		/// <summary>
		/// Represents the snap used by top level alignment class specializations which deals with <see cref="Infragistics.Prototypes.Model.Views.Guide"/> coupling.
		/// </summary>
		private class GuidesToRulerAlignmentSnap : Snap {
			readonly DataObjectTreeNode _targetNode;
			private readonly ViewDesignerServices _services;
			/// <summary>
			/// These are the mark nodes this snap aligns against, not real siblings of the guide.
			/// </summary>
			readonly IEnumerable<DataObjectTreeNode> _siblingOrAncestors;
			/// <summary>
			/// Initializes a new instance of the <see cref="Infragistics.Prototypes.Documents.Services.Alignment.SidesAlignment.Snap"/> class associated with a specific <see cref="Infragistics.Prototypes.Documents.Services.Alignment.SidesAlignment"/> instance, specifying the <see cref="Infragistics.Prototypes.Documents.Services.DataObjectTreeNode"/> acting as the target of all alignment operations, the <see cref="Infragistics.Prototypes.Documents.Services.BoundParts"/> representing the bounds components being changed, and the current <see cref="Infragistics.Prototypes.Model.Primitives.Bounds"/> of the target node in the parent container model, prior to doing any alignments.
			/// </summary>
			public GuidesToRulerAlignmentSnap(ViewDesignerServices services, DataObjectTreeNode targetNode,
						BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds, int tolerance,
						IEnumerable<DataObjectTreeNode> siblingsOrAncestors)
				: base(targetNode, targetUpdatedBoundParts, unconstrainedBounds, tolerance) {
				this._services = services;
				_targetNode = targetNode;

				_siblingOrAncestors = siblingsOrAncestors;
			}

			/// <summary>
			/// Called when tracking sibling or ancestor nodes of the target node for tracking by the alignment.
			/// </summary>
			/// <param name="siblingOrAncestor">The sibling or ancestor to track.</param>
			public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor) {
			}

			/// <summary>
			/// Called when plotting operations for the engine to include onto the design surface canvas.
			/// </summary>
			/// <param name="operations">The operations to plot.</param>
			/// <param name="computedNewBounds">The new bounds as calculated by the snap.</param>
			/// <param name="helper">The helper to use for plotting elements.</param>
			public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper) {
			}

			/// <summary>
			/// Called when the snap needs to do its work on the nodes to track.
			/// </summary>
			protected override void CollectOperations() {
				// If the target is not a guide, no operations are collected.
				Guide guide = base.TargetNode.Model as Guide;
				if (guide == null) {
					return;
				}
				// Every mark node is fed to the base as if it were a sibling, so the base side
				// matching sees the marks. This must happen before base.CollectOperations. The
				// override above is empty, so nodes visited by the engine itself are ignored.
				foreach (var siblingOrAncestor in _siblingOrAncestors) {
					base.SiblingOrAncestorVisited(siblingOrAncestor);
				}

				base.CollectOperations();
			}
		}

		/// <summary>
		/// This resolver returns one fixed rectangle for any element. It gives the model-less mark
		/// nodes their bounds.
		/// </summary>
		private class BoundsCalculation : IDataObjectBoundsResolver {
			private readonly Rect _bounds;

			public BoundsCalculation(Rect bounds) {
				this._bounds = bounds;
			}
			#region IDataObjectBoundsResolver Members

			/// <summary>
			/// The element argument is ignored, and the same rect is always returned.
			/// </summary>
			public Rect GetBounds(DataObject element) {
				return _bounds;
			}

			#endregion
		}
	}
}
