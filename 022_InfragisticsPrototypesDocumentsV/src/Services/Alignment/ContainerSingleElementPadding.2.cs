/*
 * Snaps an element's edges so that its padding from the parent container matches while the element
 * is resized or moved. TryInitialize rejects empty updates and keep-proportion resizes. The Snap
 * measures the element's distance to all four container edges from its unconstrained bounds. When
 * only one dimension changes, the dragged edge snaps to match the padding on a neighbouring side.
 * Otherwise the two paddings at a flagged corner snap to their average. A match is stored as a
 * SnapOperationBlock of two Operations, and Plot asks every Operation in every block to draw its
 * padding rectangle on one shared ContainerSingleElementPaddingVisual.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    using System.Collections.Generic;
    using System.Windows;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views.Design;

    public class ContainerSingleElementPadding : SnapProviderBase
    {
        /// <summary>
        /// Largest difference, in bounds units, between the dragged padding and the reference
        /// padding that still snaps in the one-dimension case. The corner case instead uses twice
        /// this value with a strict comparison.
        /// </summary>
        private const int Tolerance = 2;
        /// <summary>
        /// Paddings of zero or less, or of this value or more, never snap, so only elements close
        /// to but not touching a container edge are affected.
        /// </summary>
        private const int MinimumMargin = 25;

        public override Infragistics.Prototypes.Documents.Services.Alignment.ISnap TryInitialize(
            DataObjectTreeNode elementBeingUpdated,
            BoundParts boundsPartsBeingUpdated,
            Bounds unconstrainedBounds,
            Point mousePosition)
        {
            // No snap is offered when nothing is being updated or when IsKeepProportionResize
            // reports true for this model and these parts.
            if (boundsPartsBeingUpdated == BoundParts.None
                || this.IsKeepProportionResize(elementBeingUpdated.Model, boundsPartsBeingUpdated))
            {
                return null;
            }

            return new Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds);
        }

        private class Snap : SnapBase
        {
            /// <summary>
            /// Stores the parts passed to TryInitialize. CollectOperations reads the Width, Height,
            /// edge and corner flags from it to choose which padding case applies.
            /// </summary>
            private readonly BoundParts targetUpdatedBoundParts;

            public Snap(DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                this.targetUpdatedBoundParts = targetUpdatedBoundParts;
            }

            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
            {
                // CollectOperations stores at most one block, so an empty collection means no
                // match and nothing to draw.
                if (operations.Count == 0)
                {
                    return;
                }

                ContainerSingleElementPaddingVisual visual = new ContainerSingleElementPaddingVisual(
                    computedNewBounds,
                    this.TargetNode.Parent.Bounds,
                    helper);

                foreach (ISnapOperation operation in operations)
                {
                    // Every stored operation is cast to a block because CollectOperations only
                    // stores blocks. Both Operations of a block draw on the same visual, so the
                    // snapped padding and its reference padding appear together.
                    SnapOperationBlock block = (SnapOperationBlock)operation;
                    foreach (SnapOperation o in block.Operations)
                    {
                        Operation o2 = (Operation)o;
                        o2.Dump(visual);
                    }
                }
            }

            protected override void CollectOperations()
            {
                // Height without Width is a vertical-only update, and Width without Height is a
                // horizontal-only update. Having both flags or neither sends control to the corner
                // branch.
                bool includesVertical = this.targetUpdatedBoundParts.HasFlag(BoundParts.Height);
                bool includesHorizontal = this.targetUpdatedBoundParts.HasFlag(BoundParts.Width);

                // ShiftRight and ShiftBottom results from this helper are used as right and bottom
                // coordinate targets for a given padding, and RightMargin and BottomMargin supply
                // the current right and bottom paddings.
                SnapContainerGeometryHelper container = new SnapContainerGeometryHelper(this.TargetNode.Parent.Bounds);

                // The right and bottom paddings are truncated to int. The left and top paddings
                // are taken directly as the element's Left and Top.
                int right = (int)container.RightMargin(this.UnconstrainedBounds);
                int bottom = (int)container.BottomMargin(this.UnconstrainedBounds);

                int left = this.UnconstrainedBounds.Left;
                int top = this.UnconstrainedBounds.Top;

                SnapOperationBlock block = null;
                int magnitude;

                // Perfect alignment on one side
                if (includesVertical && !includesHorizontal)
                {
                    // When the top edge is dragged, the left padding is tried first and then the
                    // right one, so the left wins when both qualify. Example: top 11 and left 10
                    // give a magnitude of 1, and the Top operation targets 10. The second
                    // Operation has magnitude 0 and only marks the reference side so its padding
                    // is drawn as well.
                    if (this.targetUpdatedBoundParts.HasFlag(BoundParts.Top))
                    {
                        if (CanUpdateOneDimension(top, left, out magnitude))
                        {
                            block = new SnapOperationBlock(
                                new Operation(Operation.Target.Top, left, magnitude).PlotTop(),
                                new Operation(Operation.Target.Left, left, 0).PlotLeft());
                        }
                        else if (CanUpdateOneDimension(top, right, out magnitude))
                        {
                            block = new SnapOperationBlock(
                                new Operation(Operation.Target.Top, right, magnitude).PlotTop(),
                                new Operation(Operation.Target.Right, this.UnconstrainedBounds.Right, 0).PlotRight());
                        }
                    }
                    else
                    {
                        // When the bottom edge is dragged, the order is the same, but the matched
                        // padding is passed through ShiftBottom because the Bottom target is a
                        // coordinate rather than a distance from the container's bottom.
                        if (CanUpdateOneDimension(bottom, left, out magnitude))
                        {
                            block = new SnapOperationBlock(
                                new Operation(Operation.Target.Bottom, (int)container.ShiftBottom(left), magnitude).PlotBottom(),
                                new Operation(Operation.Target.Left, left, 0).PlotLeft());
                        }
                        else if (CanUpdateOneDimension(bottom, right, out magnitude))
                        {
                            block = new SnapOperationBlock(
                                new Operation(Operation.Target.Bottom, (int)container.ShiftBottom(right), magnitude).PlotBottom(),
                                new Operation(Operation.Target.Right, this.UnconstrainedBounds.Right, 0).PlotRight());
                        }
                    }
                }
                else if (includesHorizontal && !includesVertical)
                {
                    // When the left edge is dragged, the top padding is tried before the bottom
                    // padding. The matched value is used directly as the Left target, and the
                    // reference Operation has magnitude 0.
                    if (this.targetUpdatedBoundParts.HasFlag(BoundParts.Left))
                    {
                        if (CanUpdateOneDimension(left, top, out magnitude))
                        {
                            block = new SnapOperationBlock(
                                new Operation(Operation.Target.Left, top, magnitude).PlotLeft(),
                                new Operation(Operation.Target.Top, top, 0).PlotTop());
                        }
                        else if (CanUpdateOneDimension(left, bottom, out magnitude))
                        {
                            block = new SnapOperationBlock(
                                new Operation(Operation.Target.Left, bottom, magnitude).PlotLeft(),
                                new Operation(Operation.Target.Bottom, this.UnconstrainedBounds.Bottom, 0).PlotBottom());
                        }
                    }
                    else
                    {
                        // When the right edge is dragged, the matched padding is passed through
                        // ShiftRight to become a right coordinate, for the same reason as the
                        // bottom case.
                        if (CanUpdateOneDimension(right, top, out magnitude))
                        {
                            block = new SnapOperationBlock(
                                new Operation(Operation.Target.Right, (int)container.ShiftRight(top), magnitude).PlotRight(),
                                new Operation(Operation.Target.Top, top, 0).PlotTop());
                        }
                        else if (CanUpdateOneDimension(right, bottom, out magnitude))
                        {
                            block = new SnapOperationBlock(
                                new Operation(Operation.Target.Right, (int)container.ShiftRight(bottom), magnitude).PlotRight(),
                                new Operation(Operation.Target.Bottom, this.UnconstrainedBounds.Bottom, 0).PlotBottom());
                        }
                    }
                }

                // Two perfect alignment
                else
                {
                    // The flagged corners are checked in the order TopLeft, TopRight, BottomLeft,
                    // BottomRight. Each later match overwrites block, so only the last matching
                    // corner is stored.
                    int targetValue;
                    int dimension1Magnitude, dimension2Magnitude;
                    if (this.targetUpdatedBoundParts.HasFlag(BoundParts.TopLeft))
                    {
                        if (CanUpdateBothDimensions(
                            left, 
                            top, 
                            out dimension1Magnitude, 
                            out dimension2Magnitude, 
                            out targetValue))
                        {
                            // Both paddings snap to their integer average. Without a Width change,
                            // the LeftLocation and TopLocation targets are used instead of Left
                            // and Top, and the values are the same either way.
                            block = new SnapOperationBlock(
                                new Operation(
                                    includesHorizontal
                                    ? Operation.Target.Left
                                    : Operation.Target.LeftLocation,
                                    targetValue,
                                    dimension1Magnitude).PlotLeft(),
                                new Operation(
                                    includesHorizontal
                                    ? Operation.Target.Top
                                    : Operation.Target.TopLocation,
                                    targetValue,
                                    dimension2Magnitude).PlotTop());
                        }
                    }

                    if (this.targetUpdatedBoundParts.HasFlag(BoundParts.TopRight))
                    {
                        if (CanUpdateBothDimensions(
                            right,
                            top,
                            out dimension1Magnitude,
                            out dimension2Magnitude,
                            out targetValue))
                        {
                            // With a width change, the right edge and the top both target the
                            // average padding, and the right edge's target is converted through
                            // ShiftRight.
                            if (includesHorizontal)
                            {
                                block = new SnapOperationBlock(
                                    new Operation(
                                       Operation.Target.Right,
                                       (int)container.ShiftRight(targetValue),
                                       dimension1Magnitude).PlotRight(),
                                    new Operation(
                                        Operation.Target.Top,
                                        targetValue,
                                        dimension2Magnitude).PlotTop());
                            }
                            else
                            {
                                // Without a width change, the element's unconstrained Width is
                                // added to the padding before ShiftRight. This makes the first
                                // Operation a LeftLocation target rather than a right-edge target,
                                // while the top keeps targetValue directly.
                                block = new SnapOperationBlock(
                                    new Operation(
                                        Operation.Target.LeftLocation,
                                        (int)container.ShiftRight(this.UnconstrainedBounds.Width + targetValue),
                                        dimension1Magnitude).PlotRight(),
                                    new Operation(
                                        Operation.Target.TopLocation,
                                        targetValue,
                                        dimension2Magnitude).PlotTop());
                            }
                        }
                    }

                    if (this.targetUpdatedBoundParts.HasFlag(BoundParts.BottomLeft))
                    {
                        if (CanUpdateBothDimensions(
                            left,
                            bottom,
                            out dimension1Magnitude,
                            out dimension2Magnitude,
                            out targetValue))
                        {
                            // With a width change, the left edge keeps targetValue directly and
                            // the bottom padding is converted through ShiftBottom.
                            if (includesHorizontal)
                            {
                                block = new SnapOperationBlock(
                                    new Operation(
                                        Operation.Target.Left,
                                        targetValue,
                                        dimension1Magnitude).PlotLeft(),
                                    new Operation(
                                        Operation.Target.Bottom,
                                        (int)container.ShiftBottom(targetValue),
                                        dimension2Magnitude).PlotBottom());
                            }
                            else
                            {
                                // The bottom padding gets the same treatment as the top-right
                                // case: the element Height is added before ShiftBottom, so the
                                // second Operation targets a TopLocation.
                                block = new SnapOperationBlock(
                                    new Operation(
                                        Operation.Target.LeftLocation,
                                        targetValue,
                                        dimension1Magnitude).PlotLeft(),
                                    new Operation(
                                        Operation.Target.TopLocation,
                                        (int)container.ShiftBottom(this.UnconstrainedBounds.Height + targetValue),
                                        dimension2Magnitude).PlotBottom());
                            }
                        }
                    }

                    if (this.targetUpdatedBoundParts.HasFlag(BoundParts.BottomRight))
                    {
                        if (CanUpdateBothDimensions(
                            right,
                            bottom,
                            out dimension1Magnitude,
                            out dimension2Magnitude,
                            out targetValue))
                        {
                            if (includesHorizontal)
                            {
                                block = new SnapOperationBlock(
                                    new Operation(
                                        Operation.Target.Right,
                                        (int)container.ShiftRight(targetValue),
                                        dimension1Magnitude).PlotRight(),
                                    new Operation(
                                        Operation.Target.Bottom,
                                        (int)container.ShiftBottom(targetValue),
                                        dimension2Magnitude).PlotBottom());
                            }
                            else
                            {
                                // Both conversions from the previous cases are combined, so the
                                // bottom-right corner yields a left and a top location.
                                block = new SnapOperationBlock(
                                    new Operation(
                                        Operation.Target.LeftLocation,
                                        (int)container.ShiftRight(targetValue + this.UnconstrainedBounds.Width),
                                        dimension1Magnitude).PlotRight(),
                                    new Operation(
                                        Operation.Target.TopLocation,
                                        (int)container.ShiftBottom(this.UnconstrainedBounds.Height + targetValue),
                                        dimension2Magnitude).PlotBottom());
                            }
                        }
                    }
                }

                // At most one block is stored per call, so this snap contributes either nothing or
                // a single pair of paddings.
                if (block != null)
                {
                    this.StoreOperationBlock(block);
                }
            }

            /// <summary>
            /// The dimension argument is the padding being dragged and fixedDimension is the
            /// reference padding. Example: 12 against 10 gives a magnitude of 2, and 12 lies
            /// strictly between 0 and 25, so this returns true. The magnitude is written even when
            /// the result is false.
            /// </summary>
            private static bool CanUpdateOneDimension(int dimension, int fixedDimension, out int magnitude)
            {
                magnitude = System.Math.Abs(dimension - fixedDimension);
                return dimension > 0 && magnitude <= Tolerance && dimension < MinimumMargin;
            }

            /// <summary>
            /// The dimension1 argument is the left or right padding and dimension2 is the top or
            /// bottom padding. Example: 9 and 11 give a target of 10, magnitudes of 1 and 1, and a
            /// difference of 2, which is less than 4, so this returns true. A difference of 4 fails
            /// because the test is strict.
            /// </summary>
            private static bool CanUpdateBothDimensions(int dimension1, int dimension2, out int dimension1Magnitude, out int dimension2Magnitude, out int target)
            {
                target = (dimension1 + dimension2) / 2;
                dimension1Magnitude = System.Math.Abs(target - dimension1);
                dimension2Magnitude = System.Math.Abs(target - dimension2);

                return dimension1 > 0
                    && dimension2 > 0
                    && dimension1 < MinimumMargin
                    && dimension2 < MinimumMargin
                    && System.Math.Abs(dimension2 - dimension1) < (Tolerance * 2);
            }
        }

        private class Operation : SnapOperation
        {
            /// <summary>
            /// Holds the drawing step chosen by one of the Plot methods. Every Operation built in
            /// CollectOperations calls one of them before it is stored, which is what Dump relies
            /// on.
            /// </summary>
            private System.Action<ContainerSingleElementPaddingVisual> action;

            public Operation(Target targetType, int targetValue, double magnitude)
                : base(targetType, targetValue, magnitude)
            {
            }

            public Operation PlotTop()
            {
                this.action = this.DumpTop;
                return this;
            }

            public Operation PlotRight()
            {
                this.action = this.DumpRight;
                return this;
            }

            public Operation PlotLeft()
            {
                this.action = this.DumpLeft;
                return this;
            }

            public Operation PlotBottom()
            {
                this.action = this.DumpBottom;
                return this;
            }

            public void Dump(ContainerSingleElementPaddingVisual visual)
            {
                this.action(visual);
            }

            private void DumpTop(ContainerSingleElementPaddingVisual visual)
            {
                visual.AddTopMargin();
            }

            private void DumpRight(ContainerSingleElementPaddingVisual visual)
            {
                visual.AddRightMargin();
            }

            private void DumpLeft(ContainerSingleElementPaddingVisual visual)
            {
                visual.AddLeftMargin();
            }

            private void DumpBottom(ContainerSingleElementPaddingVisual visual)
            {
                visual.AddBottomMargin();
            }
        }
    }
}
