/*
 * Offers a snap while a node's left, top, right or bottom edge is moved or resized. Each changing
 * edge is compared with the same edge of every visited sibling or ancestor, and those within the
 * tolerance, closest first, become snap targets. The Snap turns the unconstrained bounds into
 * absolute coordinates with a SnapContainerGeometryHelper built on the parent's bounds, so they
 * can be compared with the visited nodes' bounds. CollectOperations then converts matched edges
 * back to parent-relative values. Plot adds one segment per operation to a SidesAlignmentVisual
 * and draws it once all have been added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    public class SidesAlignment : SnapProviderBase
    {
        /// <summary>
        /// Largest edge distance that still counts as a match. It is passed into each Snap, whose
        /// UpdateMatch accepts a distance of exactly 2.
        /// </summary>
        private const int Tolerance = 2;
        private const BoundParts Acceptance = BoundParts.Left | BoundParts.Top | BoundParts.Right | BoundParts.Bottom;

        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
        {
            // The single-node case reuses the multiple-node path with models and toNode set to
            // null; that path never reads them.
            return TryInitializeForMultiple(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, mousePosition, null, null);
        }

        public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode)
        {
            // Any one of the four edges is enough to try a snap; only updates touching none of
            // them are refused.
            if ((boundsPartsBeingUpdated & Acceptance) == BoundParts.None)
            {
                return null;
            }

            // A resize that IsKeepProportionResize reports for this model gets no side snap.
            if (IsKeepProportionResize(elementBeingUpdated.Model, boundsPartsBeingUpdated))
            {
                return null;
            }

            return new Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, Tolerance);
        }

        /// <summary>
        /// Protected, and takes the tolerance as a constructor argument, so a derived class can
        /// create it with another tolerance.
        /// </summary>
        protected class Snap : SnapBase
        {
            private readonly BoundParts _targetUpdatedBoundParts;
            /// <summary>
            /// The unconstrained bounds in absolute coordinates. Every edge comparison in
            /// SiblingOrAncestorVisited uses these, not UnconstrainedBounds.
            /// </summary>
            private readonly Bounds _unconstrainedAbsoluteBounds;
            /// <summary>
            /// Built once from the parent's bounds. It makes bounds absolute and turns matched
            /// sibling edges back into parent-relative targets.
            /// </summary>
            private readonly SnapContainerGeometryHelper _container;
            private readonly int _tolerance;

            /// <summary>
            /// One best distance and one match list per edge. Each list stays null until that edge
            /// gets a first match, and CollectOperations reads null as no match.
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
                    this.LeftsCollection = this.RightsCollection = this.TopsCollection = this.BottomsCollection = null;
                }
            }

            /// <summary>
            /// Kept in a field, so UpdateMatch can update its members in place through ref.
            /// </summary>
            private SnapData _data;

            public Snap(DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds, int tolerance)
                : base(targetNode, unconstrainedBounds)
            {
				_targetUpdatedBoundParts = targetUpdatedBoundParts;

                // targetNode.Parent must exist here, since its bounds anchor all coordinate
                // conversions.
                _container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);

                _unconstrainedAbsoluteBounds = _container.MakeAbsolute(unconstrainedBounds);

				// Starting at double.MaxValue lets any first distance within tolerance become the
				// best.
				_data = new SnapData(double.MaxValue);

                _tolerance = tolerance;
            }

            /// <summary>
            /// Each changing edge is matched only with the same edge of the visited node, top with
            /// top and left with left, in separate lists. Example: an absolute unconstrained Left
            /// of 150 and a node Left of 151.5 give magnitude 1.5.
            /// </summary>
            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                Rect bounds = siblingOrAncestor.Bounds;
                double magnitude;

                if ((_targetUpdatedBoundParts & BoundParts.Top) != BoundParts.None)
                {
                    magnitude = Math.Abs(bounds.Top - _unconstrainedAbsoluteBounds.Top);
                    UpdateMatch(siblingOrAncestor, magnitude, ref _data.Top, ref _data.TopsCollection);
                }

                if ((_targetUpdatedBoundParts & BoundParts.Bottom) != BoundParts.None)
                {
                    magnitude = Math.Abs(bounds.Bottom - _unconstrainedAbsoluteBounds.Bottom);
                    UpdateMatch(siblingOrAncestor, magnitude, ref _data.Bottom, ref _data.BottomsCollection);
                }

                if ((_targetUpdatedBoundParts & BoundParts.Right) != BoundParts.None)
                {
                    magnitude = Math.Abs(bounds.Right - _unconstrainedAbsoluteBounds.Right);
                    UpdateMatch(siblingOrAncestor, magnitude, ref _data.Right, ref _data.RightsCollection);
                }

                if ((_targetUpdatedBoundParts & BoundParts.Left) != BoundParts.None)
                {
                    magnitude = Math.Abs(bounds.Left - _unconstrainedAbsoluteBounds.Left);
                    UpdateMatch(siblingOrAncestor, magnitude, ref _data.Left, ref _data.LeftsCollection);
                }
            }

            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
            {
                if (operations.Count == 0)
                {
                    return;
                }

                // computedNewBounds is made absolute with the same container helper before the
                // visual is built.
                var visual = new SidesAlignmentVisual(_container.MakeAbsolute(computedNewBounds), helper);

                // The foreach casts each entry to this file's Operation, so any other
                // ISnapOperation type throws InvalidCastException.
                foreach (Operation operation in operations)
                {
                    operation.Dump(visual);
                }

				// Drawing happens once, after every segment has been added.
				visual.Plot();
            }

            protected override void CollectOperations()
            {
                if (_data.LeftsCollection != null)
                {
                    for (int i = 0; i < _data.LeftsCollection.Count; i++)
                    {
                        DataObjectTreeNode leftSibling = _data.LeftsCollection[i];

                        // When Right is changing as well as Left, the matched left edge is applied
                        // to X rather than to Left.
                        SnapOperation.Target target = (_targetUpdatedBoundParts & BoundParts.Right) != BoundParts.None
                            ? SnapOperation.Target.X
                            : SnapOperation.Target.Left;

                        // Every operation for this edge carries the best left distance as its
                        // magnitude, converted from the sibling's absolute Left to a
                        // parent-relative int.
                        var operation = new Operation(target, (int)_container.MakeRelativeX(leftSibling.Bounds.Left), _data.Left, leftSibling).PlotLeft();

                        this.StoreOperation(operation);
                    }
                }
            
                if (_data.RightsCollection != null)
                {
                    for (int i = 0; i < _data.RightsCollection.Count; i++)
                    {
                        DataObjectTreeNode rightSibling = _data.RightsCollection[i];

                        // With Left also changing, the sibling's right edge becomes an X by
                        // subtracting the unconstrained width. If MakeRelativeX gives 200 and the
                        // width is 50, X is 150, which puts the right edge at 200. Otherwise Right
                        // alone is set to 200. The int cast applies before the subtraction.
                        Operation operation = (_targetUpdatedBoundParts & BoundParts.Left) != BoundParts.None
                            ? new Operation(SnapOperation.Target.X, (int)_container.MakeRelativeX(rightSibling.Bounds.Right) - this.UnconstrainedBounds.Width, _data.Right, rightSibling).PlotRight()
                            : new Operation(SnapOperation.Target.Right, (int)_container.MakeRelativeX(rightSibling.Bounds.Right), _data.Right, rightSibling).PlotRight();
                    
                        this.StoreOperation(operation);
                    }
                }

                if (_data.TopsCollection != null)
                {
                    for (int i = 0; i < _data.TopsCollection.Count; i++)
                    {
                        DataObjectTreeNode topSibling = _data.TopsCollection[i];

                        // When Bottom is changing as well as Top, the matched top edge is applied
                        // to Y rather than to Top.
                        SnapOperation.Target target = (_targetUpdatedBoundParts & BoundParts.Bottom) != BoundParts.None
                            ? SnapOperation.Target.Y
                            : SnapOperation.Target.Top;

                        var operation = new Operation(target, (int)_container.MakeRelativeY(topSibling.Bounds.Top), _data.Top, topSibling).PlotTop();

                        this.StoreOperation(operation);
                    }
                }

                if (_data.BottomsCollection != null)
                {
                    for (int i = 0; i < _data.BottomsCollection.Count; i++)
                    {
                        DataObjectTreeNode bottomSibling = _data.BottomsCollection[i];

                        // Mirrors the right-edge case: with Top also changing, Y is the sibling's
                        // relative bottom minus the unconstrained height; otherwise Bottom takes
                        // that relative value directly.
                        Operation operation = (_targetUpdatedBoundParts & BoundParts.Top) != BoundParts.None
                            ? new Operation(SnapOperation.Target.Y, (int)_container.MakeRelativeY(bottomSibling.Bounds.Bottom) - this.UnconstrainedBounds.Height, _data.Bottom, bottomSibling).PlotBottom()
                            : new Operation(SnapOperation.Target.Bottom, (int)_container.MakeRelativeY(bottomSibling.Bounds.Bottom), _data.Bottom, bottomSibling).PlotBottom();
                    
                        this.StoreOperation(operation);
                    }
                }
            }

            /// <summary>
            /// Differences above _tolerance are ignored. A strictly smaller one clears the list and
            /// restarts it, and an equal one is appended, so ties all snap. Example with tolerance
            /// 2: 1.5 gives [A], another 1.5 gives [A, B], 0 gives [C], and 2.5 is ignored.
            /// </summary>
            private void UpdateMatch(DataObjectTreeNode node, double magnitude, ref double bestMagnitudeSoFar, ref Collection<DataObjectTreeNode> currentMatches)
            {
                if (magnitude <= _tolerance && magnitude <= bestMagnitudeSoFar)
                {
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
        }

        /// <summary>
        /// Remembers the node it snapped to and which segment to draw for it. One of the Plot
        /// methods must set _dump before Dump is called, or Dump throws NullReferenceException.
        /// </summary>
        private class Operation : SnapOperation
        {
            private readonly DataObjectTreeNode _snappedTo;
            private Action<SidesAlignmentVisual> _dump;

            public Operation(Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo)
                : base(targetType, targetValue, magnitude)
            {
                _snappedTo = snappedTo;
            }

            /// <summary>
            /// Each Plot method returns this, so CollectOperations can chain it onto the
            /// constructor.
            /// </summary>
            public Operation PlotLeft()
            {
                _dump = this.DumpLeft;
                return this;
            }

            public Operation PlotRight()
            {
                _dump = this.DumpRight;
                return this;
            }

            public Operation PlotTop()
            {
                _dump = this.DumpTop;
                return this;
            }

            public Operation PlotBottom()
            {
                _dump = this.DumpBottom;
                return this;
            }

            /// <summary>
            /// Draws nothing itself; it forwards to whichever segment method the earlier Plot call
            /// chose, passing the snapped node's bounds.
            /// </summary>
            public void Dump(SidesAlignmentVisual visual)
            {
                _dump(visual);
            }

            private void DumpLeft(SidesAlignmentVisual visual)
            {
                visual.AddLeftSegment(_snappedTo.Bounds);
            }

            private void DumpRight(SidesAlignmentVisual visual)
            {
                visual.AddRightSegment(_snappedTo.Bounds);
            }

            private void DumpTop(SidesAlignmentVisual visual)
            {
                visual.AddTopSegment(_snappedTo.Bounds);
            }

            private void DumpBottom(SidesAlignmentVisual visual)
            {
                visual.AddBottomSegment(_snappedTo.Bounds);
            }
        }
    }
}
