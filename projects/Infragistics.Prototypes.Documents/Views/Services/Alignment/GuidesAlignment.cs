/*
 * Uses the visible design guides of the current view as snapping targets for the element being
 * updated. Both TryInitialize overloads return a GuidesAlignmentSnap with a tolerance of 4 and
 * ignore the mouse position and the multi-selection arguments. Its CollectOperations turns each
 * shown guide into a one-unit-thick node whose bounds come from BoundsCalculation. It passes those
 * nodes to the inherited sibling handling and then runs the inherited collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;using Infragistics.Prototypes;


using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
	public class GuidesAlignment : SidesAlignment
	{
		private const int Tolerance = 4;
		private ViewDesignerServices _services;

		public GuidesAlignment(ViewDesignerServices services)
		{
			_services = services;
		}

		public override ISnap TryInitialize(Documents.Services.DataObjectTreeNode elementBeingUpdated, Documents.Services.BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
		{
			return TryInitializeForMultiple(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, mousePosition, null, null);
		}

		public override ISnap TryInitializeForMultiple(Documents.Services.DataObjectTreeNode elementBeingUpdated,
			Documents.Services.BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition,
			HashSet<DataObject> models, Func<DataObject, Documents.Services.DataObjectTreeNode> toNode)
		{
			return new GuidesAlignmentSnap(_services, elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, Tolerance);
		}

		private class GuidesAlignmentSnap : Snap
		{
			private readonly DataObjectTreeNode _targetNode;
			private readonly ViewDesignerServices _services;

			public GuidesAlignmentSnap(ViewDesignerServices services, DataObjectTreeNode targetNode, Documents.Services.BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds, int tolerance)
				: base(targetNode, targetUpdatedBoundParts, unconstrainedBounds, tolerance)
			{
				_services = services;
				_targetNode = targetNode;
			}

			/// <summary>
			/// Left empty, so sibling and ancestor nodes offered through this override add nothing.
			/// Only the guide nodes passed to the base method below are used.
			/// </summary>
			public override void SiblingOrAncestorVisited(Documents.Services.DataObjectTreeNode siblingOrAncestor)
			{
			}

			private class BoundsCalculation : IDataObjectBoundsResolver
			{
				private readonly Rect _bounds;

				public BoundsCalculation(Rect bounds)
				{
					this._bounds = bounds;
				}


				/// <summary>
				/// Returns the same fixed rectangle for any element, which gives a guide node
				/// bounds without a model.
				/// </summary>
				public System.Windows.Rect GetBounds(DataObject element)
				{
					return _bounds;
				}
			}

			protected override void CollectOperations()
			{

				// No operations are produced while guides are hidden in the view, or when the
				// element being updated is itself a Guide.
				bool guidesVisible = Design.GetShowGuides(_services.View);
				if (!guidesVisible)
					return;

				if (base.TargetNode.Model is Model.Views.Guide)
					return;


				var content = _services.SceneEditorServices.CurrentView.Content;
				Dimensions contentSize = content.VisualCanvasSize;

				// horz guide
				foreach (Model.Views.Guide guide in content.GuidesInfo.Guides.Where(guide => guide.Show && guide.Orientation == Model.Views.Controls.Orientation.Vertical))
				{
					// A guide whose Orientation is Vertical becomes a strip one unit high across
					// the whole canvas width at Y = Position. The next loop turns Horizontal ones
					// into a one-unit-wide, full-height strip at X = Position.
					Rect bounds = new Rect();
					bounds.Width = contentSize.Width;
					bounds.Height = 1;
					bounds.X = 0;
					bounds.Y = guide.Position;
					var guideNode = new DataObjectTreeNode(null, null, new BoundsCalculation(bounds), null);
					base.SiblingOrAncestorVisited(guideNode);
				}
				// vert guide
				foreach (Model.Views.Guide guide in content.GuidesInfo.Guides.Where(guide => guide.Show && guide.Orientation == Model.Views.Controls.Orientation.Horizontal))
				{
					Rect bounds = new Rect();
					bounds.Width = 1;
					bounds.Height = contentSize.Height;
					bounds.X = guide.Position;
					bounds.Y = 0;
					var guideNode = new DataObjectTreeNode(null, null, new BoundsCalculation(bounds), null);
					base.SiblingOrAncestorVisited(guideNode);
				}

				// This runs last, after every guide node has been handed to the base.
				base.CollectOperations();
			}
		}
	}
}
