/*
 * Snaps a moved element vertically so that its text baseline lines up with the baseline of a
 * sibling or ancestor. TryInitialize accepts only the exact BoundParts.AllTransformed update and
 * only elements whose baseline ControlMetadataForAlignment can measure. It then returns a Snap
 * that is fed each visited node through SiblingOrAncestorVisited. The Snap keeps the closest
 * matches within Tolerance. CollectOperations turns them into Top operations in parent-relative
 * coordinates, and Plot draws one guide line spanning the moved element and every matched node.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using Documents.Services;
    using Documents.Services.Alignment;
    using Infragistics.Controls.Primitives;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Model.Primitives;

    #region TextBaseline

    public class TextBaseline : SnapProviderBase
    {
        /// <summary>
        /// Largest allowed distance, in the same units as bounds, between two baselines for them to
        /// count as aligned. The check is inclusive.
        /// </summary>
        private const int Tolerance = 2;

        private const BoundParts Acceptance = BoundParts.AllTransformed;

        private readonly ControlMetadataForAlignment _metadata;

        public TextBaseline(ControlMetadataForAlignment metadata)
        {
            this._metadata = metadata;
        }

        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
        {
            // Compared for equality, so an update that touches only some bound parts never
            // produces this snap.
            if (Acceptance != boundsPartsBeingUpdated)
                return null;

            int textLineOffset;
            if (!this._metadata.TryGetBaselineOffset(elementBeingUpdated.Model, out textLineOffset))
                return null;
            
            return new Snap(elementBeingUpdated, unconstrainedBounds, textLineOffset, this._metadata);
        }

        #region Nested type: Operation

        /// <summary>
        /// Carries the node snapped to, so that Plot can widen the guide line over that node's
        /// bounds.
        /// </summary>
        private class Operation : SnapOperation
        {
            private readonly DataObjectTreeNode _snappedTo;

            public Operation(Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo) : base(targetType, targetValue, magnitude)
            {
                this._snappedTo = snappedTo;
            }

            public void Dump(TextBaselineVisual visual)
            {
                visual.AddElement(this._snappedTo.Bounds);
            }
        }

        #endregion

        #region Nested type: Snap

        private class Snap : SnapBase
        {
            /// <summary>
            /// Distance from the moved element's top to its baseline, from
            /// ControlMetadataForAlignment.
            /// </summary>
            private readonly int _targetNodeOffset;
            private readonly Bounds _unconstrainedAbsoluteBounds;
            private readonly SnapContainerGeometryHelper _container;
            private readonly ControlMetadataForAlignment _metadata;
            private double _bestMagnitudeSoFar;
            private double _targetOffsetValue;
            private Collection<DataObjectTreeNode> _bestNodes;

            public Snap(DataObjectTreeNode targetNode, Bounds unconstrainedBounds, int offset, ControlMetadataForAlignment metadata)
                : base(targetNode, unconstrainedBounds)
            {
                this._metadata = metadata;
                this._targetNodeOffset = offset;
                this._container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
                // Bounds arrive relative to the parent. They are made absolute so they can be
                // compared with visited nodes' Bounds.Top.
                this._unconstrainedAbsoluteBounds = this._container.MakeAbsolute(unconstrainedBounds);

                // Starting at infinity lets the first candidate within Tolerance always win.
                this._bestMagnitudeSoFar = double.PositiveInfinity;
            }

            #region Overrides of ISnap

            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                int siblingTextLineOffset;
                if (this._metadata.TryGetBaselineOffset(siblingOrAncestor.Model, out siblingTextLineOffset))
                {
                    // Absolute y of the sibling's baseline. The moved element's baseline is its
                    // unconstrained absolute top plus _targetNodeOffset. For example, a sibling at
                    // top 100 with offset 12 gives 112. A dragged top of 99 with offset 14 gives
                    // 113, so the magnitude is 1 and it matches.
                    var targetOffset = siblingTextLineOffset  + siblingOrAncestor.Bounds.Top;
                    var magnitude = System.Math.Abs(targetOffset - this._unconstrainedAbsoluteBounds.Top - this._targetNodeOffset);

                    if (TryUpdateMatch(siblingOrAncestor, magnitude, ref this._bestMagnitudeSoFar, ref this._bestNodes))
                    {
                        this._targetOffsetValue = targetOffset;
                    }
                }
            }

            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
            {
                // No operation was applied, so no guide is drawn.
                if (operations.Count == 0) return;

                var visual = new TextBaselineVisual(this._container.MakeAbsolute(computedNewBounds), this._targetNodeOffset, canvas);
                foreach (Operation operation in operations)
                {
                    operation.Dump(visual);
                }

                visual.Plot();
            }

            #endregion

            #region Overrides of SnapBase
            
            protected override void CollectOperations()
            {
                if (this._bestNodes != null)
                {
                    for (int i = 0; i < this._bestNodes.Count; i++)
                    {
                        var node = this._bestNodes[i];
                        // New absolute top that puts the baselines level. With the numbers above
                        // this is 112 - 14 = 98, which is then converted back to a parent-relative
                        // y.
                        var elementMoveOperationValue = this._targetOffsetValue - this._targetNodeOffset;
                        // Every tied node gets the same target value, the one from the last match
                        // recorded, with the shared best magnitude.
                        var operation = new Operation(SnapOperation.Target.Top, (int)this._container.MakeRelativeY(elementMoveOperationValue), this._bestMagnitudeSoFar, node);
                        this.StoreOperation(operation);
                    }
                }
            }

            #endregion

            private static bool TryUpdateMatch(DataObjectTreeNode node, double magnitude, ref double bestMagnitudeSoFar, ref Collection<DataObjectTreeNode> currentMatches)
            {
                // Inclusive on both sides. A candidate equal to the current best joins the match
                // list. A strictly closer one clears the list first, so the list only ever holds
                // nodes at the smallest distance seen.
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
                    return true;
                }

                return false;
            }
        }

        #endregion
    }

    #endregion
}
