/*
 * Offers a snap when an edge being moved or resized comes within 2 units of the same edge of a
 * sibling or ancestor. The providers create a Snap only when some side is being updated. Snap
 * converts the unconstrained bounds to absolute coordinates once, then compares each visited
 * node's matching edges and keeps the nearest nodes per side in SnapData. CollectOperations turns
 * each kept node into an Operation, converting the sibling's edge back to parent-relative
 * coordinates. Plot lets every Operation add its segment to a SidesAlignmentVisual and then draws
 * all segments in one call.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	/// <summary>
	/// Recognizes the possibility for match between some sides in the document.
	/// </summary>
	public class SidesAlignment : SnapProviderBase
	{
		/// <summary>
		/// Largest edge distance that still counts as alignment; a distance equal to 2 is accepted.
		/// </summary>
		private const int Tolerance = 2;
		private const BoundParts Acceptance = BoundParts.Left | BoundParts.Top | BoundParts.Right | BoundParts.Bottom;

		/// <summary>
		/// Attempts to create snap for the specified element being updated.
		/// </summary>
		/// <param name="elementBeingUpdated">The element being updated.</param>
		/// <param name="boundsPartsBeingUpdated">The bounds parts being updated.</param>
		/// <param name="unconstrainedBounds">The un-constrained bounds.</param>
		/// <param name="mousePosition">The mouse position that triggered the snap.</param>
		/// <returns></returns>
		public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
		{
			return this.TryInitializeForMultiple(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, mousePosition, null, null);
		}

		/// <summary>
		/// Tries the initialize for multiple.
		/// </summary>
		/// <param name="elementBeingUpdated">The element being updated.</param>
		/// <param name="boundsPartsBeingUpdated">The bounds parts being updated.</param>
		/// <param name="unconstrainedBounds">The unconstrained bounds.</param>
		/// <param name="mousePosition">The mouse position.</param>
		/// <param name="models">The models of the selection.</param>
		/// <param name="toNode">The function which converts a model to a document tree.</param>
		/// <returns></returns>
		public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode)
		{
			// Any of the four side flags is enough to try a snap; proportional resizes are still
			// excluded.
			if ((boundsPartsBeingUpdated & SidesAlignment.Acceptance) == 0)
				return null;

			if (this.IsKeepProportionResize(elementBeingUpdated.Model, boundsPartsBeingUpdated))
				return null;

			return new SidesAlignment.Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds);
		}

		private class Snap : SnapBase
		{
			/// <summary>
			/// For each side, SnapData holds the best distance so far and the nodes tied at it;
			/// each collection stays null until that side first matches within Tolerance.
			/// </summary>
			private struct SnapData
			{
				public double Left;
				public double Right;
				public double Top;
				public double Bottom;

				public Collection<DataObjectTreeNode> LeftsCollection;
				public Collection<DataObjectTreeNode> RightsCollection;
				public Collection<DataObjectTreeNode> TopsCollection;
				public Collection<DataObjectTreeNode> BottomsCollection;

				public SnapData(double initialValue)
				{
					this.Left = this.Right = this.Top = this.Bottom = initialValue;
					this.LeftsCollection = this.RightsCollection
						= this.TopsCollection = this.BottomsCollection = null;
				}
			}

			private readonly BoundParts _targetUpdatedBoundParts;
			/// <summary>
			/// Unconstrained bounds expressed in the same absolute space as the visited nodes'
			/// Bounds, computed once so every visit compares edges directly.
			/// </summary>
			private readonly Bounds _unconstrainedAbsoluteBounds;
			/// <summary>
			/// Built from the parent's bounds, so the target node must have a parent; it converts
			/// between parent-relative and absolute coordinates in both directions.
			/// </summary>
			private readonly SnapContainerGeometryHelper _container;
			private SnapData _data;

			public Snap(DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds)
				: base(targetNode, unconstrainedBounds)
			{
				this._targetUpdatedBoundParts = targetUpdatedBoundParts;
				this._container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
				this._unconstrainedAbsoluteBounds = this._container.MakeAbsolute(unconstrainedBounds);

				this._data = new SnapData(double.MaxValue);
			}

			/// <summary>
			/// Each flagged side is checked on its own against the same edge of the visited node,
			/// so a move with all four flags can match a left edge on one node and a bottom edge on
			/// another.
			/// </summary>
			public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
			{
				var bounds = siblingOrAncestor.Bounds;

				var magnitude = 0d;
				if ((this._targetUpdatedBoundParts & BoundParts.Top) != 0)
				{
					magnitude = Math.Abs(bounds.Top - this._unconstrainedAbsoluteBounds.Top);
					Snap.UpdateMatch(siblingOrAncestor, magnitude, ref this._data.Top, ref this._data.TopsCollection);
				}

				if ((this._targetUpdatedBoundParts & BoundParts.Bottom) != 0)
				{
					magnitude = Math.Abs(bounds.Bottom - this._unconstrainedAbsoluteBounds.Bottom);
					Snap.UpdateMatch(siblingOrAncestor, magnitude, ref this._data.Bottom, ref this._data.BottomsCollection);
				}

				if ((this._targetUpdatedBoundParts & BoundParts.Right) != 0)
				{
					magnitude = Math.Abs(bounds.Right - this._unconstrainedAbsoluteBounds.Right);
					Snap.UpdateMatch(siblingOrAncestor, magnitude, ref this._data.Right, ref this._data.RightsCollection);
				}

				if ((this._targetUpdatedBoundParts & BoundParts.Left) != 0)
				{
					magnitude = Math.Abs(bounds.Left - this._unconstrainedAbsoluteBounds.Left);
					Snap.UpdateMatch(siblingOrAncestor, magnitude, ref this._data.Left, ref this._data.LeftsCollection);
				}
			}

			public override void Plot(System.Collections.Generic.ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
			{
				if (operations.Count == 0)
					return;

				// Operations record only which sibling edge to show. The visual merges them per
				// side, and the final visual.Plot call draws each side once.
				var visual = new SidesAlignmentVisual(this._container.MakeAbsolute(computedNewBounds), helper);

				foreach (SidesAlignment.Operation operation in operations)
				{
					operation.Dump(visual);
				}

				visual.Plot();
			}

			protected override void CollectOperations()
			{
				if (this._data.LeftsCollection != null)
				{
				    for (var i = 0; i < this._data.LeftsCollection.Count; i++)
				    {
				        var node = this._data.LeftsCollection[i];
						// If Right is flagged as well, both horizontal edges are moving, so a left
						// match sets X and keeps the width; otherwise only the Left edge changes.
						// The sibling's absolute left is made parent-relative before the int cast.
						var targetPart = (this._targetUpdatedBoundParts & BoundParts.Right) != 0
							? SnapOperation.Target.X
							: SnapOperation.Target.Left;
						var operation = new SidesAlignment.Operation(targetPart, (int)this._container.MakeRelativeX(node.Bounds.Left), this._data.Left, node).PlotLeft();
				        this.StoreOperation(operation);
				    }
				}

				if (this._data.RightsCollection != null)
				{
				    for (var i = 0; i < this._data.RightsCollection.Count; i++)
				    {
				        var node = this._data.RightsCollection[i];

				        // If Left is flagged as well, the element moves so that its right edge
				        // lands on the sibling's. For example, a relative sibling right of 300 and
				        // a width of 120 give X 180. Otherwise only the Right edge is set to 300.
				        var operation = (this._targetUpdatedBoundParts & BoundParts.Left) != 0
				            ? new SidesAlignment.Operation(SnapOperation.Target.X, (int) this._container.MakeRelativeX(node.Bounds.Right) - this.UnconstrainedBounds.Width, this._data.Right,
				                node).PlotRight()
				            : new SidesAlignment.Operation(SnapOperation.Target.Right, (int) this._container.MakeRelativeX(node.Bounds.Right), this._data.Right, node).PlotRight();

				        this.StoreOperation(operation);
				    }
				}

				if (this._data.TopsCollection != null)
				{
					for (var i = 0; i < this._data.TopsCollection.Count; i++)
					{
						var node = this._data.TopsCollection[i];
						// Top matches follow the left rule: with Bottom also flagged, Y is set;
						// otherwise only Top changes.
						var targetPart = (this._targetUpdatedBoundParts & BoundParts.Bottom) != 0
							? SnapOperation.Target.Y
							: SnapOperation.Target.Top;
						var operation = new SidesAlignment.Operation(targetPart, (int)this._container.MakeRelativeY(node.Bounds.Top), this._data.Top, node).PlotTop();
						this.StoreOperation(operation);
					}
				}

				if (this._data.BottomsCollection != null)
				{
					for (var i = 0; i < this._data.BottomsCollection.Count; i++)
					{
						var node = this._data.BottomsCollection[i];
						// Bottom matches follow the right rule: with Top also flagged, Y is the
						// sibling's relative bottom minus the unconstrained height, so a bottom of
						// 500 and a height of 60 give Y 440; otherwise Bottom is set to 500.
						var operation = (this._targetUpdatedBoundParts & BoundParts.Top) != 0
							? new SidesAlignment.Operation(SnapOperation.Target.Y, (int)this._container.MakeRelativeY(node.Bounds.Bottom) - this.UnconstrainedBounds.Height, this._data.Bottom, node).PlotBottom()
							: new SidesAlignment.Operation(SnapOperation.Target.Bottom, (int)this._container.MakeRelativeY(node.Bounds.Bottom), this._data.Bottom, node).PlotBottom();
						this.StoreOperation(operation);
					}
				}
			}

			/// <summary>
			/// Keeps only nodes within Tolerance and at the smallest distance seen so far. A
			/// smaller distance clears the earlier ties, and an equal one is appended; for example,
			/// distances 1, 1 and then 0 leave only the last node.
			/// </summary>
			private static void UpdateMatch(DataObjectTreeNode node, double magnitude, ref double bestMagnitudeSoFar, ref Collection<DataObjectTreeNode> currentMatches)
			{
				if (magnitude > SidesAlignment.Tolerance || magnitude > bestMagnitudeSoFar)
					return;

				if (currentMatches == null)
				{
					currentMatches = new Collection<DataObjectTreeNode>();
				}

				if (magnitude < bestMagnitudeSoFar)
				{
					currentMatches.Clear();
				}

				currentMatches.Add(node);
				bestMagnitudeSoFar = magnitude;
			}
		}

		private class Operation : SnapOperation
		{
			private readonly DataObjectTreeNode _snappedTo;
			/// <summary>
			/// Stays null until one of the Plot methods selects the side to draw.
			/// </summary>
			private Action<SidesAlignmentVisual> _dump;

			public Operation(SnapOperation.Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo)
				: base(targetType, targetValue, magnitude)
			{
				this._snappedTo = snappedTo;
			}

			/// <summary>
			/// Each Plot method picks the side Dump draws and returns this; one must be called
			/// before Dump, as every operation in CollectOperations does.
			/// </summary>
			public SidesAlignment.Operation PlotLeft()
			{
				this._dump = this.DumpLeft;
				return this;
			}

			public SidesAlignment.Operation PlotRight()
			{
				this._dump = this.DumpRight;
				return this;
			}

			public SidesAlignment.Operation PlotTop()
			{
				this._dump = this.DumpTop;
				return this;
			}

			public SidesAlignment.Operation PlotBottom()
			{
				this._dump = this.DumpBottom;
				return this;
			}

			public void Dump(SidesAlignmentVisual visual)
			{
				this._dump(visual);
			}

			/// <summary>
			/// Each Dump method passes the sibling's bounds to the visual, which stretches that
			/// side's line so it covers both the element and the sibling.
			/// </summary>
			private void DumpLeft(SidesAlignmentVisual visual)
			{
				visual.AddLeftSegment(this._snappedTo.Bounds);
			}

			private void DumpRight(SidesAlignmentVisual visual)
			{
				visual.AddRightSegment(this._snappedTo.Bounds);
			}

			private void DumpTop(SidesAlignmentVisual visual)
			{
				visual.AddTopSegment(this._snappedTo.Bounds);
			}

			private void DumpBottom(SidesAlignmentVisual visual)
			{
				visual.AddBottomSegment(this._snappedTo.Bounds);
			}
		}
	}
}
