/*
 * Finds moves and resizes where an element's gap to its siblings in the same row or column repeats
 * an existing gap, or centres it between two siblings, and turns each such case into a snap
 * operation. TryInitialize creates a Snap for an update unless no edge changes or the resize keeps
 * proportions. The Snap's SiblingOrAncestorVisited keeps, for each side, the nearest and
 * second-nearest sibling in its SnapData. CollectOperations reads that state and stores Operation
 * objects whose magnitude is the miss in pixels. Plot replays those operations into a
 * RowColumnSeparationVisual, and each Operation remembers through its Plot* call which separation
 * it draws.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    public class RowColumnSeparation : SnapProviderBase
    {
        /// <summary>
        /// Largest miss, in pixels, that still snaps. The equal-spacing checks accept m up to 2
        /// inclusive, while the centring checks need m below 2.
        /// </summary>
        private const int Tolerance = 2;
        private const BoundParts Horizontal = BoundParts.Left | BoundParts.Right;
        private const BoundParts Vertical = BoundParts.Top | BoundParts.Bottom;
        /// <summary>
        /// Covers all four edges, so TryInitialize declines only when none of them is changing.
        /// </summary>
        private const BoundParts Acceptance = Horizontal | Vertical;

        public override ISnap TryInitialize(
            DataObjectTreeNode elementBeingUpdated,
            BoundParts boundsPartsBeingUpdated,
            Bounds unconstrainedBounds,
            Point mousePosition)
        {
            // No snap is offered when no edge changes or when IsKeepProportionResize reports a
            // proportional resize.
            if ((Acceptance & boundsPartsBeingUpdated) == 0 ||
                IsKeepProportionResize(elementBeingUpdated.Model, boundsPartsBeingUpdated))
            {
                return null;
            }

            return new Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds);
        }

        private class Snap : SnapBase
        {
            /// <summary>
            /// When both Left and Right (or Top and Bottom) are set, the element is treated as
            /// moving along that axis (Target.X/Y) rather than resized.
            /// </summary>
            private readonly BoundParts _targetUpdatedBoundParts;
            private readonly Bounds _unconstrainedAbsoluteBounds;
            /// <summary>
            /// Built from the parent's bounds. MakeAbsolute maps the dragged bounds into the space
            /// where sibling Bounds are compared, and MakeRelativeX/Y map snapped values back.
            /// </summary>
            private readonly SnapContainerGeometryHelper _container;
            /// <summary>
            /// This mutable struct is passed to UpdateDistances field by field by ref, so the
            /// writes land in this field itself; copying it to a local first would drop them.
            /// </summary>
            private SnapData _data;

            public Snap(DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                _targetUpdatedBoundParts = targetUpdatedBoundParts;
                _container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
                _unconstrainedAbsoluteBounds = _container.MakeAbsolute(unconstrainedBounds);
                // Distances start at double.MaxValue, so the first positive gap found on a side
                // always becomes the near one.
                _data = new SnapData(double.MaxValue);
            }

            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                // Only the target's siblings count; ancestors and nodes under other parents are
                // skipped.
                if (siblingOrAncestor.Parent != TargetNode.Parent)
                    return;

                var bounds = siblingOrAncestor.Bounds;

                // Horizontal gaps are measured only when a left or right edge is changing and the
                // sibling shares part of the target's vertical extent, that is, sits in the same
                // row.
                if ((_targetUpdatedBoundParts & Horizontal) != 0 &&
                    IsHorizontalyAlignedWith(bounds, _unconstrainedAbsoluteBounds))
                {
                    // A positive gap means the sibling lies wholly to the left, for example
                    // target.Left 200 and sibling Right 180 give 20. Zero or a negative value
                    // means it touches or overlaps, so the right side is tried instead. A sibling
                    // that overlaps on both sides is ignored.
                    var distance = _unconstrainedAbsoluteBounds.Left - bounds.Right;
                    if (distance > 0)
                    {
                        UpdateDistances(
                            siblingOrAncestor, distance,
                            ref _data.NearLeftDistance, ref _data.NearLeft,
                            ref _data.FarLeftDistance, ref _data.FarLeft);
                    }
                    else
                    {
                        distance = bounds.Left - _unconstrainedAbsoluteBounds.Right;
                        if (distance > 0)
                        {
                            UpdateDistances(
                                siblingOrAncestor, distance,
                                ref _data.NearRightDistance, ref _data.NearRight,
                                ref _data.FarRightDistance, ref _data.FarRight);
                        }
                    }
                }

                // This is the column counterpart: it runs only for a changing top or bottom edge,
                // and only for siblings that share part of the target's horizontal extent.
                if ((_targetUpdatedBoundParts & Vertical) != 0 &&
                    IsVerticalyAlignedWith(bounds, _unconstrainedAbsoluteBounds))
                {
                    var distance = _unconstrainedAbsoluteBounds.Top - bounds.Bottom;
                    if (distance > 0)
                    {
                        UpdateDistances(
                            siblingOrAncestor, distance,
                            ref _data.NearTopDistance, ref _data.NearTop,
                            ref _data.FarTopDistance, ref _data.FarTop);
                    }
                    else
                    {
                        distance = bounds.Top - _unconstrainedAbsoluteBounds.Bottom;
                        if (distance > 0)
                        {
                            UpdateDistances(
                                siblingOrAncestor, distance,
                                ref _data.NearBottomDistance, ref _data.NearBottom,
                                ref _data.FarBottomDistance, ref _data.FarBottom);
                        }
                    }
                }
            }

            /// <summary>
            /// Builds one visual around the snapped bounds in absolute coordinates, so all the
            /// separations share one set of guide lines.
            /// </summary>
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
            {
                if (operations.Count == 0)
                    return;

                var visual = new RowColumnSeparationVisual(_container.MakeAbsolute(computedNewBounds), helper);

                // The foreach casts each entry to Operation, so the collection must hold only
                // Operation instances or the cast throws.
                foreach (Operation operation in operations)
                {
                    operation.Dump(visual);
                }
                visual.Plot();
            }

            /// <summary>
            /// Builds at most six candidates. Four are equal spacing on the left, top, right and
            /// bottom, where the target repeats the gap between the nearest and second-nearest
            /// sibling. Two are centring between the nearest left and right, or top and bottom,
            /// siblings. Each is stored only within Tolerance.
            /// </summary>
            protected override void CollectOperations()
            {
                Rect p1;
                Rect p2;
                double m;
                // FarLeft being non-null implies NearLeft is non-null, because UpdateDistances
                // always fills near before far.
                if (_data.FarLeft != null && (_targetUpdatedBoundParts & BoundParts.Left) != 0)
                {
                    p1 = _data.NearLeft.Bounds;
                    p2 = _data.FarLeft.Bounds;

                    // d is the gap from near to far, truncated to int, and m is how far the
                    // target's own gap to near differs from it. Example: far.Right 100, near.Left
                    // 120, near.Right 200 and target.Left 221 give d 20 and m 1, so Left snaps to
                    // absolute 220.
                    var d = (int)(p1.Left - p2.Right);
                    m = Math.Abs(d - _unconstrainedAbsoluteBounds.Left + p1.Right);
                    if (m <= Tolerance)
                    {
                        // With both horizontal edges changing, the whole element moves and X is
                        // set; otherwise only the left edge is resized.
                        var t = (_targetUpdatedBoundParts & BoundParts.Right) != 0 ?
                            SnapOperation.Target.X :
                            SnapOperation.Target.Left;
                        var o = new Operation(t, (int)_container.MakeRelativeX(p1.Right + d), m, _data.NearLeft, _data.FarLeft)
                            .PlotLeft();
                        StoreOperation(o);
                    }
                }
                if (_data.FarTop != null && (_targetUpdatedBoundParts & BoundParts.Top) != 0)
                {
                    p1 = _data.NearTop.Bounds;
                    p2 = _data.FarTop.Bounds;

                    // Same test as the left case along the vertical axis, comparing the gap above
                    // the near-top sibling.
                    var d = (int)(p1.Top - p2.Bottom);
                    m = Math.Abs(d - _unconstrainedAbsoluteBounds.Top + p1.Bottom);
                    if (m <= Tolerance)
                    {
                        var t = (_targetUpdatedBoundParts & BoundParts.Bottom) != 0 ?
                            SnapOperation.Target.Y :
                            SnapOperation.Target.Top;
                        var o = new Operation(t, (int)_container.MakeRelativeY(p1.Bottom + d), m, _data.NearTop, _data.FarTop)
                            .PlotTop();
                        StoreOperation(o);
                    }
                }

                if (_data.FarRight != null && (_targetUpdatedBoundParts & BoundParts.Right) != 0)
                {
                    p1 = _data.NearRight.Bounds;
                    p2 = _data.FarRight.Bounds;

                    // Mirrored for the right side: d is the gap from near to far, and m compares d
                    // with near.Left minus target.Right. Example: near.Right 350, far.Left 370,
                    // near.Left 300 and target.Right 281 give d 20 and m 1.
                    var d = (int)(p2.Left - p1.Right);
                    m = Math.Abs(_unconstrainedAbsoluteBounds.Right + d - p1.Left);
                    if (m <= Tolerance)
                    {
                        // A move places X so that the right edge lands at near.Left - d; in the
                        // example, width 50 gives absolute X 230. A resize sets Right directly to
                        // 280.
                        var o = (_targetUpdatedBoundParts & BoundParts.Left) != 0 ?
                            new Operation(SnapOperation.Target.X, (int)_container.MakeRelativeX(p1.Left - d - _unconstrainedAbsoluteBounds.Width), m, _data.NearRight, _data.FarRight)
                                .PlotRight() :
                            new Operation(SnapOperation.Target.Right, (int)_container.MakeRelativeX(p1.Left - d), m, _data.NearRight, _data.FarRight)
                                .PlotRight();
                        StoreOperation(o);
                    }
                }
                if (_data.FarBottom != null && (_targetUpdatedBoundParts & BoundParts.Bottom) != 0)
                {
                    p1 = _data.NearBottom.Bounds;
                    p2 = _data.FarBottom.Bounds;

                    // Vertical mirror of the right case; a move sets Y by subtracting the height
                    // from the snapped bottom.
                    var d = (int)(p2.Top - p1.Bottom);
                    m = Math.Abs(_unconstrainedAbsoluteBounds.Bottom + d - p1.Top);
                    if (m <= Tolerance)
                    {
                        var o = (_targetUpdatedBoundParts & BoundParts.Top) != 0 ?
                            new Operation(
                                SnapOperation.Target.Y,
                                (int)_container.MakeRelativeY(p1.Top - d - _unconstrainedAbsoluteBounds.Height),
                                m, _data.NearBottom, _data.FarBottom).PlotBottom() :
                            new Operation(
                                SnapOperation.Target.Bottom,
                                (int)_container.MakeRelativeY(p1.Top - d),
                                m, _data.NearBottom, _data.FarBottom).PlotBottom();
                        StoreOperation(o);
                    }
                }

                // Both nearest horizontal siblings exist only when a horizontal edge is changing,
                // so the final else branch means only the right edge is.
                if (_data.NearLeft != null && _data.NearRight != null)
                {
                    p1 = _data.NearLeft.Bounds;
                    p2 = _data.NearRight.Bounds;

                    Operation o = null;
                    int x;
                    if ((_targetUpdatedBoundParts & Horizontal) == Horizontal)
                    {
                        // For a move, x is the equal gap on each side: the space between the
                        // neighbours minus the width, halved and truncated. Example: p1.Right 100,
                        // p2.Left 300 and width 50 give x 75; target.Left 176 gives m 1, and X
                        // snaps to 175.
                        x = (int)((p2.Left - p1.Right - _unconstrainedAbsoluteBounds.Width) / 2);
                        m = Math.Abs(p1.Right + x - _unconstrainedAbsoluteBounds.Left);
                        // This is a strict comparison, unlike the spacing cases, so a miss of
                        // exactly 2 is not centred.
                        if (m < Tolerance)
                        {
                            o = new Operation(
                                    SnapOperation.Target.X, (int)_container.MakeRelativeX(p1.Right + x),
                                    m, _data.NearLeft, _data.NearRight)
                                .PlotHorizontalyCentered();
                        }
                    }
                    else if ((_targetUpdatedBoundParts & BoundParts.Left) != 0)
                    {
                        // For a left-edge resize, x is the current gap on the right, and Left
                        // moves to leave the same gap. Example: p2.Left 300, target.Right 250,
                        // p1.Right 100 and target.Left 151 give x 50, m 1 and Left 150.
                        x = (int)(p2.Left - _unconstrainedAbsoluteBounds.Right);
                        m = Math.Abs(p1.Right + x - _unconstrainedAbsoluteBounds.Left);
                        if (m < Tolerance)
                        {
                            o = new Operation(
                                    SnapOperation.Target.Left, (int)_container.MakeRelativeX(p1.Right + x),
                                    m, _data.NearLeft, _data.NearRight)
                                .PlotHorizontalyCentered();
                        }
                    }
                    else
                    {
                        // For a right-edge resize, x is the current gap on the left, and Right is
                        // placed x before p2.Left.
                        x = (int)(_unconstrainedAbsoluteBounds.Left - p1.Right);
                        m = Math.Abs(_unconstrainedAbsoluteBounds.Right + x - p2.Left);
                        if (m < Tolerance)
                        {
                            o = new Operation(
                                    SnapOperation.Target.Right, (int)_container.MakeRelativeX(p2.Left - x),
                                    m, _data.NearLeft, _data.NearRight)
                                .PlotHorizontalyCentered();
                        }
                    }

                    // o stays null when the miss is not below Tolerance, so nothing is stored for
                    // centring.
                    if (o != null)
                    {
                        StoreOperation(o);
                    }
                }

                // Vertical mirror of the centring block, using heights and the Y, Top and Bottom
                // targets.
                if (_data.NearTop != null && _data.NearBottom != null)
                {
                    p1 = _data.NearTop.Bounds;
                    p2 = _data.NearBottom.Bounds;

                    Operation o = null;
                    int x;
                    if ((_targetUpdatedBoundParts & Vertical) == Vertical)
                    {
                        x = (int)((p2.Top - p1.Bottom - _unconstrainedAbsoluteBounds.Height) / 2);
                        m = Math.Abs(p1.Bottom + x - _unconstrainedAbsoluteBounds.Top);
                        if (m < Tolerance)
                        {
                            o = new Operation(
                                    SnapOperation.Target.Y, (int)_container.MakeRelativeY(p1.Bottom + x),
                                    m, _data.NearTop, _data.NearBottom)
                                .PlotVerticalyCentered();
                        }
                    }
                    else if ((_targetUpdatedBoundParts & BoundParts.Top) != 0)
                    {
                        x = (int)(p2.Top - _unconstrainedAbsoluteBounds.Bottom);
                        m = Math.Abs(p1.Bottom + x - _unconstrainedAbsoluteBounds.Top);
                        if (m < Tolerance)
                        {
                            o = new Operation(
                                    SnapOperation.Target.Top, (int)_container.MakeRelativeY(p1.Bottom + x),
                                    m, _data.NearTop, _data.NearBottom)
                                .PlotVerticalyCentered();
                        }
                    }
                    else
                    {
                        x = (int)(_unconstrainedAbsoluteBounds.Top - p1.Bottom);
                        m = Math.Abs(_unconstrainedAbsoluteBounds.Bottom + x - p2.Top);
                        if (m < Tolerance)
                        {
                            o = new Operation(
                                    SnapOperation.Target.Bottom, (int)_container.MakeRelativeY(p2.Top - x),
                                    m, _data.NearTop, _data.NearBottom)
                                .PlotVerticalyCentered();
                        }
                    }

                    if (o != null)
                    {
                        StoreOperation(o);
                    }
                }
            }

            /// <summary>
            /// True when the vertical ranges overlap or just touch, so the rectangles share a row;
            /// the test is used for left and right neighbours.
            /// </summary>
            private static bool IsHorizontalyAlignedWith(Rect r1, Bounds r2)
            {
                return r1.Bottom >= r2.Top && r2.Bottom >= r1.Top;
            }

            /// <summary>
            /// True when the horizontal ranges overlap or touch, so the rectangles share a column;
            /// the test is used for top and bottom neighbours.
            /// </summary>
            private static bool IsVerticalyAlignedWith(Rect r1, Bounds r2)
            {
                return r1.Right >= r2.Left && r2.Right >= r1.Left;
            }

            /// <summary>
            /// Keeps the two smallest distances seen on one side. A new nearest pushes the previous
            /// near into far, and a distance equal to near competes only for far. Example: gaps 30,
            /// 10 and 20 leave near 10 and far 20.
            /// </summary>
            private static void UpdateDistances(
                DataObjectTreeNode node, double distance,
                ref double nearDistance, ref DataObjectTreeNode nearNode,
                ref double farDistance, ref DataObjectTreeNode farNode)
            {
                if (distance < nearDistance)
                {
                    farDistance = nearDistance;
                    nearDistance = distance;
                    farNode = nearNode;
                    nearNode = node;
                }
                else if (distance < farDistance)
                {
                    farDistance = distance;
                    farNode = node;
                }
            }

            /// <summary>
            /// Holds the nearest and second-nearest sibling for each side with their gaps. An unset
            /// node stays null while its distance stays at the initial value.
            /// </summary>
            private struct SnapData
            {
                public DataObjectTreeNode NearLeft;
                public DataObjectTreeNode FarLeft;
                public DataObjectTreeNode NearRight;
                public DataObjectTreeNode FarRight;
                public DataObjectTreeNode NearTop;
                public DataObjectTreeNode FarTop;
                public DataObjectTreeNode NearBottom;
                public DataObjectTreeNode FarBottom;
                public double NearLeftDistance;
                public double FarLeftDistance;
                public double NearRightDistance;
                public double FarRightDistance;
                public double NearTopDistance;
                public double FarTopDistance;
                public double NearBottomDistance;
                public double FarBottomDistance;

                public SnapData(double initialValue)
                {
                    NearLeftDistance =
                        FarLeftDistance =
                        NearRightDistance =
                        FarRightDistance =
                        NearTopDistance =
                        FarTopDistance =
                        NearBottomDistance =
                        FarBottomDistance =
                        initialValue;
                    NearLeft =
                        FarLeft =
                        NearBottom =
                        FarBottom =
                        NearRight =
                        FarRight =
                        NearTop =
                        FarTop =
                        null;
                }
            }
        }

        /// <summary>
        /// A snap result that also records the two siblings it was measured against and, through
        /// _dump, which separation the visual draws for it.
        /// </summary>
        private class Operation : SnapOperation
        {
            private readonly DataObjectTreeNode _snappedTo1;
            private readonly DataObjectTreeNode _snappedTo2;
            /// <summary>
            /// A Plot* method must be called before Dump, which invokes this delegate directly;
            /// each construction in CollectOperations chains one.
            /// </summary>
            private Action<RowColumnSeparationVisual> _dump;

            public Operation(Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo1, DataObjectTreeNode snappedTo2)
                : base(targetType, targetValue, magnitude)
            {
                _snappedTo1 = snappedTo1;
                _snappedTo2 = snappedTo2;
            }

            /// <summary>
            /// Returns this, so the call can be chained onto the constructor.
            /// </summary>
            public Operation PlotLeft()
            {
                _dump = DumpLeft;
                return this;
            }

            public Operation PlotRight()
            {
                _dump = DumpRight;
                return this;
            }

            public Operation PlotTop()
            {
                _dump = DumpTop;
                return this;
            }

            public Operation PlotBottom()
            {
                _dump = DumpBottom;
                return this;
            }

            public Operation PlotHorizontalyCentered()
            {
                _dump = DumpHorizontalyCentered;
                return this;
            }

            public Operation PlotVerticalyCentered()
            {
                _dump = DumpVerticalyCentered;
                return this;
            }

            public void Dump(RowColumnSeparationVisual visual)
            {
                _dump(visual);
            }

            /// <summary>
            /// _snappedTo1 is the near (or left/top) sibling and _snappedTo2 the far (or
            /// right/bottom) one, matching the visual's parameter order.
            /// </summary>
            private void DumpLeft(RowColumnSeparationVisual visual)
            {
                visual.AddLeftSeparation(_snappedTo1.Bounds, _snappedTo2.Bounds);
            }

            private void DumpRight(RowColumnSeparationVisual visual)
            {
                visual.AddRightSeparation(_snappedTo1.Bounds, _snappedTo2.Bounds);
            }

            private void DumpTop(RowColumnSeparationVisual visual)
            {
                visual.AddTopSeparation(_snappedTo1.Bounds, _snappedTo2.Bounds);
            }

            private void DumpBottom(RowColumnSeparationVisual visual)
            {
                visual.AddBottomSeparation(_snappedTo1.Bounds, _snappedTo2.Bounds);
            }

            private void DumpVerticalyCentered(RowColumnSeparationVisual visual)
            {
                visual.AddVerticalyCenteredSeparation(_snappedTo1.Bounds, _snappedTo2.Bounds);
            }

            private void DumpHorizontalyCentered(RowColumnSeparationVisual visual)
            {
                visual.AddHorizontalyCenteredSeparation(_snappedTo1.Bounds, _snappedTo2.Bounds);
            }
        }
    }
}
