/*
 * Snaps an element being moved or resized inside its parent so that two adjacent margins to the
 * container become equal, and draws the matched margins as padding rectangles. TryInitialize rules
 * out empty updates, proportion-keeping resizes and parents with fluid layout. CollectOperations
 * compares the four margins, builds at most one SnapOperationBlock pairing two Operations, and
 * stores it. Plot later walks the stored blocks and lets each Operation draw its margin on a
 * ContainerSingleElementPaddingVisual.
 */
using System.Collections.Generic;
using System.Windows;using Infragistics.Prototypes;


using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
	public class ContainerSingleElementPadding : SnapProviderBase
	{
		private const int Tolerance = 2;
		/// <summary>
		/// A margin of this size or more never snaps, in both the one-dimension and the
		/// two-dimension checks.
		/// </summary>
		private const int MinimumMargin = 25;


		public override ISnap TryInitialize(Documents.Services.DataObjectTreeNode elementBeingUpdated, Documents.Services.BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
		{
			// A value of 0 means no part or movement flag is set, so there is nothing to snap.
			if (boundsPartsBeingUpdated == 0 || IsKeepProportionResize(elementBeingUpdated.Model, boundsPartsBeingUpdated) ||
				BootstrapContainer.ParentHasFluidLayout(elementBeingUpdated.Model))
				return null;
			else
				return new Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds);
		}

		private class Snap : SnapBase
		{
			private readonly Documents.Services.BoundParts _targetUpdatedBoundParts;

			public Snap(Documents.Services.DataObjectTreeNode targetNode, Documents.Services.BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds)
				: base(targetNode, unconstrainedBounds)
			{
				_targetUpdatedBoundParts = targetUpdatedBoundParts;
			}

			public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
			{
				if (operations.Count == 0)
					return;

				var visual = new ContainerSingleElementPaddingVisual(computedNewBounds, this.TargetNode.Parent.Bounds, helper);

				// Both each block and each inner operation are cast, so only SnapOperationBlock
				// objects holding this class's Operation fit here.
				foreach (SnapOperationBlock operationBlock in operations)
				{
					foreach (Operation operation in operationBlock.Operations)
					{
						operation.Dump(visual);
					}
				}
			}

			protected override void CollectOperations()
			{
				// The Width and Height bits pick one of three cases: width only, height only, or
				// both or neither.
				bool isFlexibleWidth = ((int)this._targetUpdatedBoundParts & (int)Documents.Services.BoundParts.Width) != 0;
				bool isFlexibleHeight = ((int)this._targetUpdatedBoundParts & (int)Documents.Services.BoundParts.Height) != 0;
				var geometryHelper = new Documents.Services.Alignment.SnapContainerGeometryHelper(this.TargetNode.Parent.Bounds);

				// Right and bottom margins come from the helper built on the parent's bounds,
				// while left and top are the element's own Left and Top, so the element's bounds
				// are read relative to the parent.
				int rightDistance = (int)geometryHelper.RightMargin(this.UnconstrainedBounds);
				int bottomDistance = (int)geometryHelper.BottomMargin(this.UnconstrainedBounds);

				int leftDistance = this.UnconstrainedBounds.Left;
				int topDistance = this.UnconstrainedBounds.Top;

				// cool alignment if possible
				SnapOperationBlock operationBlock = null;

				int magnitude;
				// Width only: the top or bottom margin is matched to the left or right margin.
				// Each block pairs the operation that changes the snapped edge, carrying its
				// magnitude, with a zero-magnitude operation that plots the margin it was matched
				// to.
				if (isFlexibleWidth && !isFlexibleHeight)
				{
					// When the Left bit is set the top margin is compared; the else branch, which
					// the inline note ties to the Right bit, compares the bottom margin instead.
					// In both branches the left margin is tried before the right one.
					if (((int)this._targetUpdatedBoundParts & (int)Documents.Services.BoundParts.Left) != 0)
					{
						// Example: Top 12, Left 10 gives magnitude 2, which is within Tolerance,
						// and 12 lies between 1 and 24, so Top is set to 10.
						if (CanUpdateOneDimension(topDistance, leftDistance, out magnitude))
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Top, leftDistance, magnitude).PlotTop(),
								new Operation(SnapOperation.Target.Left, leftDistance, 0).PlotLeft()
							});
						}
						else if (CanUpdateOneDimension(topDistance, rightDistance, out magnitude))
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Top, rightDistance, magnitude).PlotTop(),
								new Operation(SnapOperation.Target.Right, this.UnconstrainedBounds.Right, 0).PlotRight()
							});
						}
					}
					else // ((int)this._targetUpdatedBoundParts & (int)Services.BoundParts.Right) != 0
					{
						if (CanUpdateOneDimension(bottomDistance, leftDistance, out magnitude))
						{
							// The Bottom target is geometryHelper.ShiftBottom applied to the
							// matched margin, not the raw margin as for Top.
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Bottom, (int)geometryHelper.ShiftBottom(leftDistance), magnitude).PlotBottom(),
								new Operation(SnapOperation.Target.Left, leftDistance, 0).PlotLeft()
							});
						}
						else if (CanUpdateOneDimension(bottomDistance, rightDistance, out magnitude))
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Bottom, (int)geometryHelper.ShiftBottom(rightDistance), magnitude).PlotBottom(),
								new Operation(SnapOperation.Target.Right, this.UnconstrainedBounds.Right, 0).PlotRight()
							});
						}
					}
				}
				else if (isFlexibleHeight && !isFlexibleWidth)
				{
					// Height only mirrors the width case: the left margin is compared when the Top
					// bit is set and the right margin otherwise, each against the top margin first
					// and then the bottom margin.
					if (((int)this._targetUpdatedBoundParts & (int)Documents.Services.BoundParts.Top) != 0)
					{
						if (CanUpdateOneDimension(leftDistance, topDistance, out magnitude))
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Left, topDistance, magnitude).PlotLeft(),
								new Operation(SnapOperation.Target.Top, topDistance, 0).PlotTop(),
							});
						}
						else if (CanUpdateOneDimension(leftDistance, bottomDistance, out magnitude))
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Left, bottomDistance, magnitude).PlotLeft(),
								new Operation(SnapOperation.Target.Bottom, this.UnconstrainedBounds.Bottom, 0).PlotBottom()
							});
						}
					}
					else // ((int)this._targetUpdatedBoundParts & (int)Services.BoundParts.Bottom) != 0
					{
						if (CanUpdateOneDimension(rightDistance, topDistance, out magnitude))
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Right, (int)geometryHelper.ShiftRight(topDistance), magnitude).PlotRight(),
								new Operation(SnapOperation.Target.Top, topDistance, 0).PlotTop(),
							});
						}
						else if (CanUpdateOneDimension(rightDistance, bottomDistance, out magnitude))
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Right, (int)geometryHelper.ShiftRight(bottomDistance), magnitude).PlotRight(),
								new Operation(SnapOperation.Target.Bottom, this.UnconstrainedBounds.Bottom, 0).PlotBottom()
							});
						}
					}
				}
				else
				{
					// Both or neither size bits: each corner is tested in turn, and every later
					// match overwrites operationBlock, so the last match wins in the order
					// top-left, top-right, bottom-left, bottom-right. Each test needs every bit of
					// its mask, not just one.
					int targetValue, d1, d2;

					if (((int)this._targetUpdatedBoundParts & (int)Documents.Services.BoundParts.HorizontalMovement) == (int)Documents.Services.BoundParts.HorizontalMovement &&
						CanUpdateBothDimensions(leftDistance, topDistance, out d1, out d2, out targetValue))
					{
						// Without the Width bit the targets are X and Y, which shift the whole
						// element; with it, the Left and Top edges are set directly.
						operationBlock = new SnapOperationBlock(new SnapOperation [] {
							new Operation(isFlexibleWidth ? SnapOperation.Target.Left : SnapOperation.Target.X, targetValue, d1).PlotLeft(),
							new Operation(isFlexibleWidth ? SnapOperation.Target.Top : SnapOperation.Target.Y, targetValue, d2).PlotTop(),
						});
					}

					if (((int)this._targetUpdatedBoundParts & (int)Documents.Services.BoundParts.RightMovement) == (int)Documents.Services.BoundParts.RightMovement &&
						CanUpdateBothDimensions(rightDistance, topDistance, out d1, out d2, out targetValue))
					{
						if (isFlexibleWidth)
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Right, (int)geometryHelper.ShiftRight(targetValue), d1).PlotRight(),
								new Operation(SnapOperation.Target.Top, (int)targetValue, d2).PlotTop(),
							});
						}
						else
						{
							// For the X target, ShiftRight receives the width plus the common
							// margin, not the margin alone as in the Right-edge branch.
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.X, (int)geometryHelper.ShiftRight(this.UnconstrainedBounds.Width + targetValue), d1).PlotRight(),
								new Operation(SnapOperation.Target.Y, (int)targetValue, d2).PlotTop(),
							});
						}
					}

					if (((int)this._targetUpdatedBoundParts & (int)Documents.Services.BoundParts.BottomMovement) == (int)Documents.Services.BoundParts.BottomMovement &&
						CanUpdateBothDimensions(leftDistance, bottomDistance, out d1, out d2, out targetValue))
					{
						if (isFlexibleWidth)
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Left, (int)targetValue, d1).PlotLeft(),
								new Operation(SnapOperation.Target.Bottom, (int)geometryHelper.ShiftBottom(targetValue), d2).PlotBottom(),
							});
						}
						else
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.X, (int)targetValue, d1).PlotLeft(),
								new Operation(SnapOperation.Target.Y, (int)geometryHelper.ShiftBottom(this.UnconstrainedBounds.Height + targetValue), d2).PlotBottom(),
							});
						}
					}

					if (((int)this._targetUpdatedBoundParts & (int)Documents.Services.BoundParts.VerticalMovement) == (int)Documents.Services.BoundParts.VerticalMovement &&
						CanUpdateBothDimensions(rightDistance, bottomDistance, out d1, out d2, out targetValue))
					{
						if (isFlexibleWidth)
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.Right, (int)geometryHelper.ShiftRight(targetValue), d1).PlotRight(),
								new Operation(SnapOperation.Target.Bottom, (int)geometryHelper.ShiftBottom(targetValue), d2).PlotBottom(),
							});
						}
						else
						{
							operationBlock = new SnapOperationBlock(new SnapOperation [] {
								new Operation(SnapOperation.Target.X, (int)geometryHelper.ShiftRight(targetValue + this.UnconstrainedBounds.Width), d1).PlotRight(),
								new Operation(SnapOperation.Target.Y, (int)geometryHelper.ShiftBottom(this.UnconstrainedBounds.Height + targetValue), d2).PlotBottom(),
							});
						}
					}
				}

				// At most one block is stored per collection; when nothing matched, nothing is
				// stored.
				if (operationBlock != null)
					this.StoreOperationBlock(operationBlock);
			}

			/// <summary>
			/// Returns true when the snapped margin (dimension) is above zero, below MinimumMargin
			/// and within Tolerance of fixedDimension. magnitude is their distance and is set even
			/// when the result is false.
			/// </summary>
			static private bool CanUpdateOneDimension(int dimension, int fixedDimension, out int magnitude)
			{
				magnitude = System.Math.Abs(dimension - fixedDimension);

				return dimension > 0 && magnitude <= Tolerance && dimension < MinimumMargin;
			}

			static private bool CanUpdateBothDimensions(int dimension1, int dimension2, out int dimension1Magnitude, out int dimension2Magnitude, out int target)
			{
				// target is the integer mean of the two margins. Example: 10 and 13 give 11 with
				// magnitudes 1 and 2, and their difference 3 is below 2 × Tolerance = 4, so they
				// snap; 10 and 14 do not.
				target = (dimension1 + dimension2) / 2;

				dimension1Magnitude = System.Math.Abs(target - dimension1);
				dimension2Magnitude = System.Math.Abs(target - dimension2);

				return dimension1 > 0 && dimension2 > 0 && dimension1 < MinimumMargin && dimension2 < MinimumMargin &&
					System.Math.Abs(dimension2 - dimension1) < Tolerance * 2;
			}
		}

		class Operation : SnapOperation
		{
			/// <summary>
			/// One of the Plot methods sets this to choose which margin the operation draws, and
			/// Dump invokes it, so one of them must be called before Dump.
			/// </summary>
			private System.Action<ContainerSingleElementPaddingVisual> _action;

			public Operation(Target targetType, int targetValue, double magnitude)
				: base(targetType, targetValue, magnitude)
			{
			}

			public Operation PlotTop()
			{
				_action = DumpTop;
				return this;
			}

			public Operation PlotRight()
			{
				_action = DumpRight;
				return this;
			}

			public Operation PlotLeft()
			{
				_action = DumpLeft;
				return this;
			}

			public Operation PlotBottom()
			{
				_action = DumpBottom;
				return this;
			}

			public void Dump(ContainerSingleElementPaddingVisual visual)
			{
				_action.Invoke(visual);
			}

			private static void DumpTop(ContainerSingleElementPaddingVisual visual)
			{
				visual.AddTopMargin();
			}

			private static void DumpRight(ContainerSingleElementPaddingVisual visual)
			{
				visual.AddRightMargin();
			}

			private static void DumpLeft(ContainerSingleElementPaddingVisual visual)
			{
				visual.AddLeftMargin();
			}

			private static void DumpBottom(ContainerSingleElementPaddingVisual visual)
			{
				visual.AddBottomMargin();
			}
		}
	}

}
