/*
 * Snaps an element's edge so that its margin on one side of its parent matches a sibling's margin
 * on the opposite side, as measured by SnapContainerGeometryHelper. It also describes the guides
 * to draw for that match. The provider screens each request and creates one Snap per update.
 * SiblingOrAncestorVisited receives nodes one at a time and keeps, per side, the siblings whose
 * margin differs by at most Tolerance. CollectOperations turns the kept siblings into Operations,
 * and Plot replays the applied operations into a ContainerMultipleElementsPaddingVisual.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    public class ContainerMultipleElementsPadding : SnapProviderBase
    {
        /// <summary>
        /// Largest margin difference that still counts as a match; UpdateMatch discards anything
        /// above it, so a difference of exactly 2 is still kept.
        /// </summary>
        private const int Tolerance = 2;

        /// <summary>
        /// Returns null, so this provider takes no part, when no bound part is changing, when the
        /// base class reports a proportion-keeping resize, or when the parent's model is a Group;
        /// otherwise it returns a fresh Snap for this one update.
        /// </summary>
        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
        {
            // Fail fast
            if (boundsPartsBeingUpdated == BoundParts.None || IsKeepProportionResize(elementBeingUpdated.Model, boundsPartsBeingUpdated)) return null;

            // Only for containers
            if (elementBeingUpdated.Parent.Model is Infragistics.Prototypes.Model.Views.Group) return null;

            return new Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds);
        }

        /// <summary>
        /// Holds the state of one update: per-side candidate lists filled while nodes are visited,
        /// which are later turned into operations and drawn.
        /// </summary>
        private class Snap : SnapBase
        {
            #region Members

            private readonly BoundParts _targetUpdatedBoundParts;
            private readonly SnapContainerGeometryHelper _container;
            /// <summary>
            /// Not readonly, because UpdateMatch writes its fields through ref arguments, and those
            /// writes must land in this stored struct rather than in a copy.
            /// </summary>
            private SnapData _data;

            #endregion

            #region Construction
            public Snap(DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                _targetUpdatedBoundParts = targetUpdatedBoundParts;

                // The parent's Bounds are the geometry helper's frame, and their half width and
                // height decide which sides may snap.
                Rect boundsRelativeToContainer = targetNode.Parent.Bounds;
                _container = new SnapContainerGeometryHelper(boundsRelativeToContainer);
                // A side may snap only if it is among the changing parts and lies in its own half
                // of the parent. For a parent 400 wide, a changing left edge at 150 qualifies (150
                // < 200), while one at 250 does not. Magnitudes start at double.MaxValue, so the
                // first match within Tolerance is always accepted.
                _data = new SnapData(double.MaxValue,
                                     (_targetUpdatedBoundParts & BoundParts.Left) != 0 && unconstrainedBounds.Left < boundsRelativeToContainer.Width / 2,
                                     (_targetUpdatedBoundParts & BoundParts.Top) != 0 && unconstrainedBounds.Top < boundsRelativeToContainer.Height / 2,
                                     (_targetUpdatedBoundParts & BoundParts.Right) != 0 && unconstrainedBounds.Right > boundsRelativeToContainer.Width / 2,
                                     (_targetUpdatedBoundParts & BoundParts.Bottom) != 0 && unconstrainedBounds.Bottom > boundsRelativeToContainer.Height / 2);
            }

            #endregion

            /// <summary>
            /// Nodes with a different parent, ancestors included, never become candidates. Each
            /// side allowed in _data compares a sibling margin with the target's and passes the
            /// difference to UpdateMatch.
            /// </summary>
            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                // Only siblings
                if (siblingOrAncestor.Parent != TargetNode.Parent) return;

                // Snap target bounds to the visited element bounds
                Rect boundsRelativeToContainer = _container.MakeRelative(siblingOrAncestor.Bounds);
                double currentMinimumMagnitude;
                if (_data.CanMoveBottom)
                {
                    // A snapping bottom edge is compared with the sibling's top margin, and
                    // matches go to Top and TopsCollection. The other three sides pair the same
                    // crosswise way: a snapping top fills Bottom, a snapping right fills Left, and
                    // a snapping left fills Right.
                    currentMinimumMagnitude = Math.Abs(_container.TopMargin(boundsRelativeToContainer) - _container.BottomMargin(UnconstrainedBounds));
                    UpdateMatch(siblingOrAncestor, currentMinimumMagnitude, ref _data.Top, ref _data.TopsCollection);
                }

                if (_data.CanMoveTop)
                {
                    // This side compares the sibling's bottom margin with the target's Top value
                    // directly, without passing it through the helper.
                    currentMinimumMagnitude = Math.Abs(_container.BottomMargin(boundsRelativeToContainer) - UnconstrainedBounds.Top);
                    UpdateMatch(siblingOrAncestor, currentMinimumMagnitude, ref _data.Bottom, ref _data.BottomsCollection);
                }

                if (_data.CanMoveRight)
                {
                    currentMinimumMagnitude = Math.Abs(_container.LeftMargin(boundsRelativeToContainer) - _container.RightMargin(UnconstrainedBounds));
                    UpdateMatch(siblingOrAncestor, currentMinimumMagnitude, ref _data.Left, ref _data.LeftsCollection);
                }

                if (_data.CanMoveLeft)
                {
                    currentMinimumMagnitude = Math.Abs(_container.RightMargin(boundsRelativeToContainer) - UnconstrainedBounds.Left);
                    UpdateMatch(siblingOrAncestor, currentMinimumMagnitude, ref _data.Right, ref _data.RightsCollection);
                }
            }

            /// <summary>
            /// Draws nothing when no operation was applied. The foreach casts every entry to
            /// Operation, so the collection must hold only operations stored by this snap, each
            /// with a Plot method already chosen.
            /// </summary>
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
            {
                if(operations.Count == 0) return;

                // Plot only the relevant visual artifacts
                var visual = new ContainerMultipleElementsPaddingVisual(_container.MakeAbsolute(computedNewBounds), TargetNode.Parent.Bounds, helper);

                // Collect geometry
                foreach (Operation o in operations)
                    o.Dump(visual);
                
                // Plot collected
                visual.Plot();
            }

            /// <summary>
            /// Turns each kept sibling into an operation. If the opposite part is also changing,
            /// the element is moving, so the operation targets X or Y and keeps the size; otherwise
            /// it targets the single edge.
            /// </summary>
            protected override void CollectOperations()
            {
                if (_data.RightsCollection != null)
                {
                    for (int i = 0; i < _data.RightsCollection.Count; i++)
                    {
                        DataObjectTreeNode sibling = _data.RightsCollection[i];

                        Rect boundsRelativeToContainer = _container.MakeRelative(sibling.Bounds);
                        // The target snaps to the sibling's right margin, with the magnitude
                        // stored in _data.Right.
                        int leftElementRightMargin = (int)_container.RightMargin(boundsRelativeToContainer);

                        int targetElementLeftEdge;
                        SnapOperation.Target operationTarget;

                        if ((_targetUpdatedBoundParts & BoundParts.Right) != 0)
                        {
                            operationTarget = SnapOperation.Target.X;
                            // For a move, the margin plus the width gives the right edge the
                            // target would reach. With margin 40 and width 100, the target moves
                            // to X 40 and reaches 140.
                            targetElementLeftEdge = leftElementRightMargin + UnconstrainedBounds.Width;
                        }
                        else
                        {
                            operationTarget = SnapOperation.Target.Left;
                            targetElementLeftEdge = UnconstrainedBounds.Right;
                        }

                        // The operation is stored only if that edge stays left of the sibling, so
                        // the sibling must lie wholly to the target's right. In the example, the
                        // sibling's Left must exceed 140.
                        if (targetElementLeftEdge < boundsRelativeToContainer.Left)
                            StoreOperation(new Operation(operationTarget, leftElementRightMargin, _data.Right, sibling).PlotLeft());
                    }
                }

                if (_data.LeftsCollection != null)
                {
                    for (int i = 0; i < _data.LeftsCollection.Count; i++)
                    {
                        DataObjectTreeNode sibling = _data.LeftsCollection[i];

                        Rect boundsRelativeToContainer = _container.MakeRelative(sibling.Bounds);
                        // The sibling's left margin, passed through ShiftRight, is the value for
                        // the target's right edge.
                        int rightElementLeftMargin = (int)_container.ShiftRight(_container.LeftMargin(boundsRelativeToContainer));

                        int targetElementRightEdge;
                        SnapOperation.Target operationTarget;

                        if ((_targetUpdatedBoundParts & BoundParts.Left) != 0)
                        {
                            operationTarget = SnapOperation.Target.X;
                            // For a move, subtracting the width turns that right-edge value into
                            // the new X, and the same number is both stored and checked. A value
                            // of 360 with width 100 gives 260.
                            rightElementLeftMargin = targetElementRightEdge = rightElementLeftMargin - UnconstrainedBounds.Width;
                        }
                        else
                        {
                            operationTarget = SnapOperation.Target.Right;
                            targetElementRightEdge = UnconstrainedBounds.Left;
                        }

                        // Only siblings lying wholly to the target's left, with their Right below
                        // the target's new left, produce an operation.
                        if (targetElementRightEdge > boundsRelativeToContainer.Right)
                            StoreOperation(new Operation(operationTarget, rightElementLeftMargin, _data.Left, sibling).PlotRight());
                    }
                }
                // The vertical lists mirror the horizontal ones. Y replaces X for moves, height
                // replaces width, and each check keeps only siblings the target stays clear of.
                if (_data.BottomsCollection != null)
                {
                    for (int i = 0; i < _data.BottomsCollection.Count; i++)
                    {
                        DataObjectTreeNode sibling = _data.BottomsCollection[i];

                        Rect boundsRelativeToContainer = _container.MakeRelative(sibling.Bounds);
                        int topElementBottomMargin = (int)_container.BottomMargin(boundsRelativeToContainer);

                        int targetElementTopEdge;
                        SnapOperation.Target operationTarget;

                        if ((_targetUpdatedBoundParts & BoundParts.Bottom) != 0)
                        {
                            operationTarget = SnapOperation.Target.Y;
                            targetElementTopEdge = topElementBottomMargin + UnconstrainedBounds.Height;
                        }
                        else
                        {
                            operationTarget = SnapOperation.Target.Top;
                            targetElementTopEdge = UnconstrainedBounds.Bottom;
                        }

                        if (targetElementTopEdge < boundsRelativeToContainer.Top)
                            StoreOperation(new Operation(operationTarget, topElementBottomMargin, _data.Bottom, sibling).PlotTop());
                    }
                }
                if (_data.TopsCollection != null)
                {
                    for (int i = 0; i < _data.TopsCollection.Count; i++)
                    {
                        DataObjectTreeNode sibling = _data.TopsCollection[i];

                        Rect boundsRelativeToContainer = _container.MakeRelative(sibling.Bounds);
                        int bottomElementTopMargin = (int)_container.ShiftBottom(_container.TopMargin(boundsRelativeToContainer));

                        int targetElementBottomEdge;
                        SnapOperation.Target operationTarget;

                        if ((_targetUpdatedBoundParts & BoundParts.Top) != 0)
                        {
                            operationTarget = SnapOperation.Target.Y;
                            // Subtracting the height turns the shifted bottom value into the new
                            // Y, which is both stored and compared with the sibling's Bottom.
                            bottomElementTopMargin = targetElementBottomEdge = bottomElementTopMargin - UnconstrainedBounds.Height;
                        }
                        else
                        {
                            operationTarget = SnapOperation.Target.Bottom;
                            targetElementBottomEdge = UnconstrainedBounds.Top;
                        }

                        if (targetElementBottomEdge > boundsRelativeToContainer.Bottom)
                            StoreOperation(new Operation(operationTarget, bottomElementTopMargin, _data.Top, sibling).PlotBottom());
                    }
                }
            }

            #region Statiscs

            /// <summary>
            /// Keeps every node tied for the smallest magnitude seen within Tolerance. With
            /// Tolerance 2, magnitudes 1.5, 1.5, 0.5 leave only the third node, while 1.5, 1.5, 3
            /// leave the first two. The list is created on the first match, so a null list means
            /// that side found nothing and CollectOperations skips it.
            /// </summary>
            private static void UpdateMatch(DataObjectTreeNode node, double magnitude, ref double bestMagnitudeSoFar, ref Collection<DataObjectTreeNode> currentMatches)
            {
                if (magnitude <= Tolerance && magnitude <= bestMagnitudeSoFar)
                {
                    if (currentMatches == null) currentMatches = new Collection<DataObjectTreeNode>();

                    // A strictly smaller magnitude drops the earlier ties; an equal one is
                    // appended alongside them.
                    if (magnitude < bestMagnitudeSoFar)
                        currentMatches.Clear();

                    currentMatches.Add(node);
                    bestMagnitudeSoFar = magnitude;
                }
            }

            #endregion

            #region Inner data structures

            /// <summary>
            /// Per-side permission flags fixed at construction, plus the best magnitude and the
            /// tied siblings for each side.
            /// </summary>
            private struct SnapData
            {
                public readonly bool CanMoveLeft, CanMoveRight, CanMoveBottom, CanMoveTop;
                public double Left, Right, Top, Bottom;
                public Collection<DataObjectTreeNode> LeftsCollection, RightsCollection, TopsCollection, BottomsCollection;

                /// <summary>
                /// The parameters run left, top, right, bottom, which differs from the order the
                /// flags are declared in, and callers must follow the parameter order.
                /// </summary>
                public SnapData(double initialValue, bool canMoveLeft, bool canMoveTop, bool canMoveRight, bool canMoveBottom)
                    : this()
                {
                    CanMoveLeft = canMoveLeft;
                    CanMoveRight = canMoveRight;
                    CanMoveBottom = canMoveBottom;
                    CanMoveTop = canMoveTop;
                    Left = Right = Top = Bottom = initialValue;
                    LeftsCollection = RightsCollection = TopsCollection = BottomsCollection = null;
                }
            }

            /// <summary>
            /// An operation that remembers the sibling it snapped to and which separation that
            /// sibling adds to the visual.
            /// </summary>
            private class Operation : SnapOperation
            {
                #region Member Varaibeles

                private readonly DataObjectTreeNode _snappedTo;
                /// <summary>
                /// Set by one of the Plot methods. Dump dereferences it, so it fails if no Plot
                /// method was chained when the operation was built.
                /// </summary>
                private Action<ContainerMultipleElementsPaddingVisual> _dump;

                #endregion

                #region Construction

                public Operation(Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo)
                    : base(targetType, targetValue, magnitude)
                {
                    _snappedTo = snappedTo;
                }

                #endregion

                public void Dump(ContainerMultipleElementsPaddingVisual visual)
                {
                    _dump(visual);
                }

                /// <summary>
                /// Returns this, so the choice of guide can be chained within the StoreOperation
                /// call.
                /// </summary>
                public SnapOperation PlotLeft()
                {
                    _dump = AddLeftSeparation;
                    return this;
                }

                public SnapOperation PlotRight()
                {
                    _dump = AddRightSeparation;
                    return this;
                }

                public SnapOperation PlotTop()
                {
                    _dump = AddTopSeparation;
                    return this;
                }

                public SnapOperation PlotBottom()
                {
                    _dump = AddBottomSeparation;
                    return this;
                }

                /// <summary>
                /// Passes the sibling's Bounds unconverted, just as Plot passes the parent's Bounds
                /// to the visual.
                /// </summary>
                private void AddRightSeparation(ContainerMultipleElementsPaddingVisual visual)
                {
                    visual.AddRightSeparation(_snappedTo.Bounds);
                }

                private void AddLeftSeparation(ContainerMultipleElementsPaddingVisual visual)
                {
                    visual.AddLeftSeparation(_snappedTo.Bounds);
                }

                private void AddTopSeparation(ContainerMultipleElementsPaddingVisual visual)
                {
                    visual.AddTopSeparation(_snappedTo.Bounds);
                }

                private void AddBottomSeparation(ContainerMultipleElementsPaddingVisual visual)
                {
                    visual.AddBottomSeparation(_snappedTo.Bounds);
                }
            }

            #endregion
        }
    }
}
