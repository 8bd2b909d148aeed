using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
	public class ItemInsert : SnapProviderBase
	{
		/// <summary>
		/// TryInitialize needs every one of these flags in the updated parts, so a pure resize that
		/// leaves out LocationX gets no insertion snap.
		/// </summary>
		private const BoundParts Acceptance = BoundParts.LocationX | BoundParts.LocationY | BoundParts.ConstrainedSize;

		public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
		{
			if ((Acceptance & boundsPartsBeingUpdated) != Acceptance)
				return null;

			return new Snap(elementBeingUpdated, unconstrainedBounds, mousePosition);
		}

		private class Snap : SnapBase
		{
			/// <summary>
			/// The mouse Y must lie strictly within 3 of the edge: with the edge at 100, Y = 97.5
			/// passes and Y = 97 fails.
			/// </summary>
			private const int MouseInsertToleranceBand = 3;
			private readonly Point _mousePosition;
			private readonly Rect _unconstrainedAbsoluteBounds;
			private readonly SnapContainerGeometryHelper _container;
			/// <summary>
			/// Holds at most one candidate. Each matching visit replaces the earlier one, so the
			/// last matching sibling wins.
			/// </summary>
			private Operation _operation;

			public Snap(DataObjectTreeNode targetNode, Bounds unconstrainedBounds, Point mousePosition)
				: base(targetNode, unconstrainedBounds)
			{
				_mousePosition = mousePosition;
				// The parent's bounds turn the element's unconstrained bounds into absolute
				// bounds, which the overlap tests compare against each visited node's Bounds.
				_container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
				var unconstrainedAbsoluteBounds = _container.MakeAbsolute(unconstrainedBounds);
				_unconstrainedAbsoluteBounds = new Rect(unconstrainedAbsoluteBounds.Left, unconstrainedAbsoluteBounds.Top,
										unconstrainedAbsoluteBounds.Width, unconstrainedAbsoluteBounds.Height);
			}

			public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
			{
				var item = siblingOrAncestor.Model as IItem;
				if (item == null) return;

				var parentContainer = item.Control.ParentContainer;

				if (parentContainer == null) return;

				// The container's type metadata decides ordering. Without metadata, or with
				// Direction None, the container does not order items and no insertion line is
				// offered.
				ItemsControlDesignMetadata metadata = parentContainer.Control.GetDataType().GetMetadata<ItemsControlDesignMetadata>();

				if (metadata == null || metadata.Direction == ItemDirection.None) return;

				var siblingBounds = siblingOrAncestor.Bounds;

				// The top edge is tested first, so when both edges qualify the top wins.
				if (metadata.Direction.HasFlag(ItemDirection.Vertical))
				{
					if (OverlapsTop(siblingBounds, _unconstrainedAbsoluteBounds) && MouseInHorizontalBand(siblingBounds, siblingBounds.Top))
					{
						// Direction encodes the edge: Vertical means the sibling's top and
						// Horizontal means its bottom, and Plot reads it back that way.
						_operation = new Operation(siblingBounds, ItemDirection.Vertical);
						return;
					}
					else if (OverlapsBottom(siblingBounds, _unconstrainedAbsoluteBounds) && MouseInHorizontalBand(siblingBounds, siblingBounds.Bottom))
						_operation = new Operation(siblingBounds, ItemDirection.Horizontal);
				}
			}

			public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
			{
				foreach (Operation operation in operations)
				{
					var operationBounds = operation.Bounds;
					// Offsets are relative to the dragged element's unconstrained absolute origin.
					// A sibling at (120,200) with the element at (100,150) gives (20,50).
					var relativeBounds = new Rect(operationBounds.Left - _unconstrainedAbsoluteBounds.Left, operation.Bounds.Top - _unconstrainedAbsoluteBounds.Top, operation.Bounds.Width, operation.Bounds.Height);

					// Either case draws a horizontal segment across the sibling's full width, at
					// its top or at its bottom.
					if (operation.Direction.HasFlag(ItemDirection.Vertical))
						canvas.HorizontalSegment(relativeBounds.Left, relativeBounds.Right, relativeBounds.Top, false);
					else if (operation.Direction.HasFlag(ItemDirection.Horizontal))
						canvas.HorizontalSegment(relativeBounds.Left, relativeBounds.Right, relativeBounds.Bottom, false);
				}
			}

			protected override void CollectOperations()
			{
				if (_operation != null)
					StoreOperation(_operation);
			}

			/// <summary>
			/// The mouse must be strictly between the rectangle's left and right sides.
			/// </summary>
			private bool MouseInHorizontalBand(Rect rect, double yBand)
			{
				return _mousePosition.X > rect.Left
						&& _mousePosition.X < rect.Right
						&& Math.Abs(_mousePosition.Y - yBand) < MouseInsertToleranceBand;
			}

			private static bool OverlapsBottom(Rect rect, Rect bounds)
			{
				// True when bounds straddle rect's bottom edge. With rect spanning Y 0 to 100,
				// bounds spanning 90 to 130 match.
				return rect.OverlapsWith(bounds) && bounds.Bottom > rect.Bottom && bounds.Top < rect.Bottom;
			}

			private static bool OverlapsTop(Rect rect, Rect bounds)
			{
				// True when bounds straddle rect's top edge, starting above it and ending below
				// it.
				return rect.OverlapsWith(bounds) && bounds.Bottom > rect.Top && bounds.Top < rect.Top;
			}
		}

		private class Operation : SnapOperation
		{
			private readonly Rect _bounds;
			private readonly ItemDirection _direction;

			public Operation(Rect bounds, ItemDirection direction) : base(Target.Y, 0, 0.0, 10)
			{
				_bounds = bounds;
				_direction = direction;
			}

			public Rect Bounds
			{
				get
				{
					return _bounds;
				}
			}

			public ItemDirection Direction
			{
				get
				{
					return _direction;
				}
			}
		}
	}
}

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	public class LayoutGridAlignment : SidesAlignment
	{
		/// <summary>
		/// The tolerance is handed to the Snap base for every snap this provider creates.
		/// </summary>
		private const int Tolerance = 4;
		private ViewDesignerServices _services;

		public LayoutGridAlignment(ViewDesignerServices services)
		{
			_services = services;
		}

		public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, System.Windows.Point mousePosition)
		{
			// The single-element path reuses the multiple-element path with no models and no node
			// lookup.
			return TryInitializeForMultiple(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, mousePosition, null, null);
		}

		public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Model.Primitives.Bounds unconstrainedBounds, System.Windows.Point mousePosition, HashSet<Models.Data.DataObject> models, Func<Models.Data.DataObject, DataObjectTreeNode> toNode)
		{
			// The models, toNode and mousePosition arguments are ignored, and each call builds a
			// new snap.
			return new LayoutGridAlignmentSnap(_services, elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, Tolerance);
		}

		private class LayoutGridAlignmentSnap : Snap
		{
			private DataObjectTreeNode _targetNode;
			private ViewDesignerServices _services;

			public LayoutGridAlignmentSnap(ViewDesignerServices services, DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds, int tolerance) :
				base(targetNode, targetUpdatedBoundParts, unconstrainedBounds, tolerance)
			{
				_services = services;
				_targetNode = targetNode;
			}

			public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
			{
				// Siblings and ancestors are ignored; the layout grid lines are visited in CollectOperations.
			}

			protected override void CollectOperations()
			{
				var content = _services.SceneEditorServices.CurrentView.Content;
				var layoutGrid = content.LayoutGrid;
				// When the grid is hidden, the method returns before base.CollectOperations, so no
				// operations are stored.
				if (!layoutGrid.ShowGrid)
					return;

				// Grid lines are read from the visual built for the content. If that visual has no
				// LayoutGrid, nothing is stored.
				var containerControlGrid = _services.ToVisual(content) as ViewContent;
				if (containerControlGrid.LayoutGrid == null)
					return;

				foreach (var layoutLine in containerControlGrid.LayoutGrid.Children)
				{
					var lineControl = layoutLine as FrameworkElement;
					// Each line's rendered size becomes the candidate's size.
					var bounds = new Rect();
					bounds.Width = lineControl.ActualWidth;
					bounds.Height = lineControl.ActualHeight;

					// We snap around the x value only
					bounds.X = Canvas.GetLeft(lineControl);
					// We don't snap on Y in the layout grid
					bounds.Y = 0;

					// Each line is wrapped in a tree node whose resolver returns this rectangle,
					// so the base Snap treats it as an ordinary sibling.
					var dto = new DataObjectTreeNode(null, null, new BoundsCalculation(bounds));

					base.SiblingOrAncestorVisited(dto);
				}

				// Runs only after every grid line has been visited, so the base can choose among
				// all of them.
				base.CollectOperations();
			}

			private class BoundsCalculation : Documents.Services.IDataObjectBoundsResolver
			{
				private Rect _bounds;

				public BoundsCalculation(Rect bounds)
				{
					_bounds = bounds;
				}

				/// <summary>
				/// The element argument is ignored, and the fixed rectangle is returned for any
				/// input.
				/// </summary>
				public Rect GetBounds(Models.Data.DataObject element)
				{
					return _bounds;
				}
			}
		}
	}
}
