/*
 * Offers a snap while a node is resized in width or height. Siblings or ancestors whose width or
 * height lies within two units of the node's unconstrained size are gathered, and the closest of
 * them become snap operations. TryInitializeForMultiple decides whether to snap at all and creates
 * a Snap. The Snap's SiblingOrAncestorVisited keeps the best matches per dimension, and
 * CollectOperations turns them into edge targets. Plot then hands each operation's matched node to
 * a DimensionsMatchVisual as a width or height indicator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    public class DimensionsMatch : SnapProviderBase
    {
        /// <summary>
        /// Largest size difference that still counts as a match. A difference of exactly 2 is
        /// accepted, because UpdateMatch compares with &lt;=.
        /// </summary>
        private const int Tolerance = 2;
        private const BoundParts Acceptance = BoundParts.Width | BoundParts.Height;

        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
        {
            // The single-node case reuses the multiple-node path, passing models and toNode as
            // null; that path never reads them.
            return TryInitializeForMultiple(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, mousePosition, null, null);
        }

        public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode)
        {
            // Without a Width or Height part there is no size to match, so no snap is offered.
            if ((boundsPartsBeingUpdated & Acceptance) == BoundParts.None)
            {
                return null;
            }

            // A resize that IsKeepProportionResize reports for this model gets no dimension snap
            // either.
            if (IsKeepProportionResize(elementBeingUpdated.Model, boundsPartsBeingUpdated))
            {
                return null;
            }

            return new Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds);
        }

        /// <summary>
        /// Holds the state of one snapping pass for one target: the best width and height
        /// differences seen so far and the nodes that reached them.
        /// </summary>
        private class Snap : SnapBase
        {
            private readonly BoundParts _targetUpdatedBoundParts;

            /// <summary>
            /// Width and Height hold the smallest difference accepted so far. Each collection stays
            /// null until a first match within tolerance arrives, and CollectOperations reads null
            /// as no match.
            /// </summary>
            private struct SnapData
            {
                public double Width;
                public double Height;

                public Collection<DataObjectTreeNode> WidthsCollection;
                public Collection<DataObjectTreeNode> HeightsCollection;

                public SnapData(double initialValue)
                {
                    this.Width = this.Height = initialValue;
                    this.WidthsCollection = this.HeightsCollection = null;
                }
            }

            /// <summary>
            /// A mutable struct kept in a field, so UpdateMatch can change its members in place
            /// through ref. Copying _data into a local first would lose those updates.
            /// </summary>
            private SnapData _data;

            public Snap(DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                _targetUpdatedBoundParts = targetUpdatedBoundParts;

                // Starting the best values at double.MaxValue lets any first difference within
                // tolerance pass the magnitude <= best test.
                _data = new SnapData(double.MaxValue);
            }

            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                Rect bounds = siblingOrAncestor.Bounds;
                double magnitude;
                // When this is true, Parent.Parent is read below, so a node whose parent model is
                // IItem must have a grandparent.
                bool siblingOrAncestorIsItem = siblingOrAncestor.Parent.Model is IItem;

                if ((_targetUpdatedBoundParts & BoundParts.Width) != BoundParts.None)
                {
                    // A node inside an IItem that is exactly as wide as that item's parent is not
                    // offered as a width match.
                    bool skipWidth = siblingOrAncestorIsItem && siblingOrAncestor.Parent.Parent.Bounds.Width == bounds.Width;

                    if (!skipWidth)
                    {
                        // Example: an unconstrained width of 100 and a node width of 101 give
                        // magnitude 1, which is within Tolerance.
                        magnitude = Math.Abs(this.UnconstrainedBounds.Width - bounds.Width);
                        UpdateMatch(siblingOrAncestor, magnitude, ref _data.Width, ref _data.WidthsCollection);
                    }
                }

                if ((_targetUpdatedBoundParts & BoundParts.Height) != BoundParts.None)
                {
                    bool skipHeight = siblingOrAncestorIsItem && siblingOrAncestor.Parent.Parent.Bounds.Height == bounds.Height;

                    if (!skipHeight)
                    {
                        magnitude = Math.Abs(this.UnconstrainedBounds.Height - bounds.Height);
                        UpdateMatch(siblingOrAncestor, magnitude, ref _data.Height, ref _data.HeightsCollection);
                    }
                }
            }

            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
            {
                
                // With no operations there is nothing to draw, and no visual is created.
                if (operations.Count == 0)
                {
                    return;
                }

                // If the target already has bounds, they are truncated to whole numbers. If its
                // bounds are empty, computedNewBounds is used instead, made absolute against the
                // parent's bounds.
                Bounds bounds = this.TargetNode.Bounds.IsEmpty == false
                    ? Bounds.Create((int)this.TargetNode.Bounds.Left, (int)this.TargetNode.Bounds.Top, (int)this.TargetNode.Bounds.Width, (int)this.TargetNode.Bounds.Height)
                    : SnapContainerGeometryHelper.MakeAbsolute(computedNewBounds, this.TargetNode.Parent.Bounds);

                var visual = new DimensionsMatchVisual(bounds, helper);

                // The foreach casts each ISnapOperation to this file's Operation, so every entry
                // must be one; any other type throws InvalidCastException.
                foreach (Operation operation in operations)
                {
                    operation.Dump(visual);
                }
            }

            // Matching up dimensions requires us to match up heights and widths separately since the
            // magnitude calculations for things like SW corners don't work.
            protected override void CollectOperations()
            {
                if (_data.WidthsCollection != null)
                {
                    for (int i = 0; i < _data.WidthsCollection.Count; i++)
                    {
                        DataObjectTreeNode sibling = _data.WidthsCollection[i];

                        // When Right is being updated, Right becomes Left plus the matched width:
                        // Left 20.7 and width 101 give 121 after the int truncation. Otherwise
                        // Left becomes Right minus the width. Every operation carries the best
                        // width difference as its magnitude.
                        Operation operation = (_targetUpdatedBoundParts & BoundParts.Right) != BoundParts.None
                            // Width is typically child's property so TargetValue is never absolute (for dim match).
                            ? new Operation(SnapOperation.Target.Right, (int)(this.UnconstrainedBounds.Left + sibling.Bounds.Width), _data.Width, sibling).PlotWidth()
                            : new Operation(SnapOperation.Target.Left, (int)(this.UnconstrainedBounds.Right - sibling.Bounds.Width), _data.Width, sibling).PlotWidth();
                    
                        this.StoreOperation(operation);
                    }
                }

                if (_data.HeightsCollection != null)
                {
                    for (int i = 0; i < _data.HeightsCollection.Count; i++)
                    {
                        DataObjectTreeNode sibling = _data.HeightsCollection[i];

                        // Same rule for height: with Bottom updating, Bottom is Top plus the
                        // matched height; otherwise Top is Bottom minus it.
                        Operation operation = (_targetUpdatedBoundParts & BoundParts.Bottom) != BoundParts.None
                            // Height is typically child's property so TargetValue is never absolute (for dim match).
                            ? new Operation(SnapOperation.Target.Bottom, (int)(this.UnconstrainedBounds.Top + sibling.Bounds.Height), _data.Height, sibling).PlotHeight()
                            : new Operation(SnapOperation.Target.Top, (int)(this.UnconstrainedBounds.Bottom - sibling.Bounds.Height), _data.Height, sibling).PlotHeight();
                    
                        this.StoreOperation(operation);
                    }
                }
            }

            /// <summary>
            /// Differences above Tolerance are ignored. A strictly smaller difference clears the
            /// list and restarts it, and an equal one is appended, so tied nodes all snap. Example:
            /// 1.5 gives [A], another 1.5 gives [A, B], 0.5 gives [C], and 3 is ignored.
            /// </summary>
            private static void UpdateMatch(DataObjectTreeNode node, double magnitude, ref double bestMagnitudeSoFar, ref Collection<DataObjectTreeNode> currentMatches)
            {
                if (magnitude <= Tolerance && magnitude <= bestMagnitudeSoFar)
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
        /// _dump chooses which indicator Dump draws. PlotWidth or PlotHeight must be called first,
        /// or Dump throws NullReferenceException on the unset delegate. Both return this, so they
        /// chain onto the constructor.
        /// </summary>
        private class Operation : SnapOperation
        {
            private readonly DataObjectTreeNode _snappedTo;
            private Action<DimensionsMatchVisual> _dump;

            public Operation(Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo)
                : base(targetType, targetValue, magnitude)
            {
                _snappedTo = snappedTo;
            }

            public Operation PlotWidth()
            {
                _dump = this.DumpWidth;
                return this;
            }

            public Operation PlotHeight()
            {
                _dump = this.DumpHeight;
                return this;
            }

            public void Dump(DimensionsMatchVisual visual)
            {
                _dump(visual);
            }

            private void DumpWidth(DimensionsMatchVisual visual)
            {
                visual.AddWidthIndicator(_snappedTo.Bounds);
            }

            private void DumpHeight(DimensionsMatchVisual visual)
            {
                visual.AddHeightIndicator(_snappedTo.Bounds);
            }
        }
    }
}
