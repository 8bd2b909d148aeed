/*
 * Offers a resize snap when the width or height being changed comes within 2 units of a sibling's
 * or ancestor's width or height. TryInitialize and TryInitializeForMultiple decide whether a Snap
 * is created at all. Snap then compares each visited node against the unconstrained bounds and
 * keeps the closest matches in its SnapData. CollectOperations turns each kept node into an
 * Operation that resizes one edge. Plot asks each Operation to draw a width or height indicator on
 * a DimensionsMatchVisual.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using System;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	/// <summary>
	/// Recognizes the possibility for match between some widhts and heights in the document.
	/// </summary>
	public class DimensionsMatch : SnapProviderBase
	{
		/// <summary>
		/// Largest width or height difference that still counts as a match; UpdateMatch rejects
		/// only values above it, so a difference of exactly 2 still matches.
		/// </summary>
		private const int Tolerance = 2;
		private const BoundParts Acceptance = BoundParts.Width | BoundParts.Height;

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
			// An update that touches neither Width nor Height gets no snap, and neither does a
			// proportional resize.
			if ((boundsPartsBeingUpdated & DimensionsMatch.Acceptance) == 0)
				return null;

			if (this.IsKeepProportionResize(elementBeingUpdated.Model, boundsPartsBeingUpdated))
				return null;

			return new DimensionsMatch.Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds);
		}

		private class Snap : SnapBase
		{
			/// <summary>
			/// For each dimension, SnapData holds the best difference found so far and every node
			/// that ties at that difference; a collection stays null until a first match within
			/// Tolerance arrives.
			/// </summary>
			private struct SnapData
			{
				public double Height;
				public double Width;

				public Collection<DataObjectTreeNode> HeightsCollection;
				public Collection<DataObjectTreeNode> WidthsCollection;

				public SnapData(double initialValue)
				{
					this.Width = this.Height = initialValue;
					this.HeightsCollection = this.WidthsCollection = null;
				}
			}

			private readonly BoundParts _targetUpdatedBoundParts;
			private SnapData _data;

			public Snap(DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds)
				: base(targetNode, unconstrainedBounds)
			{
				this._targetUpdatedBoundParts = targetUpdatedBoundParts;
				// Starting the best difference at double.MaxValue lets the first difference within
				// Tolerance win.
				this._data = new SnapData(double.MaxValue);
			}

			/// <summary>
			/// Only the dimensions flagged in the update are compared. A width or height does not
			/// depend on origin, so the unconstrained bounds are used here without conversion to
			/// absolute coordinates.
			/// </summary>
			public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
			{
				var bounds = siblingOrAncestor.Bounds;

				var magnitude = 0d;
				if ((this._targetUpdatedBoundParts & BoundParts.Width) != 0)
				{
					magnitude = Math.Abs(this.UnconstrainedBounds.Width - bounds.Width);
					Snap.UpdateMatch(siblingOrAncestor, magnitude, ref this._data.Width, ref this._data.WidthsCollection);
				}

				if ((this._targetUpdatedBoundParts & BoundParts.Height) != 0)
				{
					magnitude = Math.Abs(this.UnconstrainedBounds.Height - bounds.Height);
					Snap.UpdateMatch(siblingOrAncestor, magnitude, ref this._data.Height, ref this._data.HeightsCollection);
				}
			}

			public override void Plot(System.Collections.Generic.ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
			{
				if (operations.Count == 0)
					return;

				// The new bounds are made absolute against the parent's bounds, so the visual can
				// offset sibling rectangles from the element's corner.
				var visual = new DimensionsMatchVisual(SnapContainerGeometryHelper.MakeAbsolute(computedNewBounds, this.TargetNode.Parent.Bounds), helper);

				foreach (DimensionsMatch.Operation operation in operations)
				{
					operation.Dump(visual);
				}
			}

			/// <summary>
			/// Reads what the visits stored in _data, so it yields operations only for nodes
			/// visited before it runs; a null collection means no node matched that dimension.
			/// </summary>
			protected override void CollectOperations()
			{
				if (this._data.WidthsCollection != null)
				{
					for (var i = 0; i < this._data.WidthsCollection.Count; i++)
					{
						var node = this._data.WidthsCollection[i];
						// When the right edge moves, the left edge stays and the target Right is
						// Left plus the matched width: Left 100 and a sibling 80 wide give Right
						// 180. Otherwise the right edge stays and the target Left is Right minus
						// the width. The int cast truncates any fraction, and every tied node gets
						// its own operation with the same magnitude.
						var operation = (this._targetUpdatedBoundParts & BoundParts.Right) != 0
							? new DimensionsMatch.Operation(SnapOperation.Target.Right, (int)(this.UnconstrainedBounds.Left + node.Bounds.Width), this._data.Width, node).PlotWidth()
							: new DimensionsMatch.Operation(SnapOperation.Target.Left, (int)(this.UnconstrainedBounds.Right - node.Bounds.Width), this._data.Width, node).PlotWidth();
						this.StoreOperation(operation);
					}
				}

				if (this._data.HeightsCollection != null)
				{
					for (var i = 0; i < this._data.HeightsCollection.Count; i++)
					{
						var node = this._data.HeightsCollection[i];
						// Same rule vertically: with Bottom flagged the target Bottom is Top plus
						// the sibling's height; otherwise the target Top is Bottom minus that
						// height.
						var operation = (this._targetUpdatedBoundParts & BoundParts.Bottom) != 0
							? new DimensionsMatch.Operation(SnapOperation.Target.Bottom, (int)(this.UnconstrainedBounds.Top + node.Bounds.Height), this._data.Height, node).PlotHeight()
							: new DimensionsMatch.Operation(SnapOperation.Target.Top, (int)(this.UnconstrainedBounds.Bottom - node.Bounds.Height), this._data.Height, node).PlotHeight();
						this.StoreOperation(operation);
					}
				}
			}

			/// <summary>
			/// Worked example with Tolerance 2: A at 1.5 gives [A] and best 1.5; B at 1.5 gives [A,
			/// B]; C at 0.5 clears the list to [C] with best 0.5; D at 3 is ignored.
			/// </summary>
			private static void UpdateMatch(DataObjectTreeNode node, double magnitude, ref double bestMagnitudeSoFar, ref Collection<DataObjectTreeNode> currentMatches)
			{
				if (magnitude > DimensionsMatch.Tolerance || magnitude > bestMagnitudeSoFar)
					return;

				if (currentMatches == null)
				{
					currentMatches = new Collection<DataObjectTreeNode>();
				}

				// A strictly better difference drops the earlier ties, while an equal one is
				// appended, so several nodes can share the best match.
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
			/// Holds DumpWidth or DumpHeight; stays null until PlotWidth or PlotHeight is called.
			/// </summary>
			private Action<DimensionsMatchVisual> _dump;

			public Operation(SnapOperation.Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo)
				: base(targetType, targetValue, magnitude)
			{
				this._snappedTo = snappedTo;
			}

			/// <summary>
			/// PlotWidth and PlotHeight choose which indicator Dump draws and return this for
			/// chaining. One of them must run before Dump, and every operation built in
			/// CollectOperations calls one.
			/// </summary>
			public DimensionsMatch.Operation PlotWidth()
			{
				this._dump = this.DumpWidth;
				return this;
			}

			public DimensionsMatch.Operation PlotHeight()
			{
				this._dump = this.DumpHeight;
				return this;
			}

			public void Dump(DimensionsMatchVisual visual)
			{
				this._dump(visual);
			}
			
			private void DumpWidth(DimensionsMatchVisual visual)
			{
				visual.AddWidthIndicator(this._snappedTo.Bounds);
			}

			private void DumpHeight(DimensionsMatchVisual visual)
			{
				visual.AddHeightIndicator(this._snappedTo.Bounds);
			}
		}
	}
}
