/*
 * Snaps an element being resized to the size of a sibling or ancestor whose height is within two
 * units of its unconstrained height. TryInitializeForMultiple creates a Snap only when width or
 * height is changing. SiblingOrAncestorVisited collects the closest matching nodes,
 * CollectOperations turns each into a pair of operations that fix both height and width to the
 * matched node's, and Plot draws a height indicator per match. Width-only resizes create a Snap
 * but never find matches, since only height is compared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Flows.Services.Alignment
{
    public class ProportionalDimensionsMatch :SnapProviderBase
    {
        /// <summary>
        /// Largest height difference for a node to count as a match; magnitudes are doubles
        /// compared with less-or-equal, so a difference of exactly 2 still matches.
        /// </summary>
        const int Tolerance = 2;
        const BoundParts Acceptance = BoundParts.Width | BoundParts.Height;
        
        class Operation : SnapOperation
        {
            readonly DataObjectTreeNode _snappedTo;
            /// <summary>
            /// Set by PlotHeight; width operations leave it null, so Dump draws nothing for them.
            /// </summary>
            private Action<DimensionsMatchVisual> _dump;

            public Operation(Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo)
                : base(targetType, targetValue, magnitude)
            {
                _snappedTo = snappedTo;
            }

            public Operation PlotHeight()
            {
                _dump = DumpHeight;
                return this;
            }

            public void Dump(DimensionsMatchVisual visual)
            {
                if (_dump != null)
                {
                    _dump(visual);
                }
            }

            private void DumpHeight(DimensionsMatchVisual visual)
            {
                visual.AddHeightIndicator(_snappedTo.Bounds);                
            }
        }

        class Snap : SnapBase
        {
            readonly BoundParts _targetUpdatedBoundParts;
            SnapData _data;

            public Snap(DataObjectTreeNode targetNode, BoundParts targetUpdatedBoundParts, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                _targetUpdatedBoundParts = targetUpdatedBoundParts;
                // Starting at double.MaxValue makes the first in-tolerance node the best so far.
                _data = new SnapData(double.MaxValue);
            }

            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                Rect siblingOrAncestorBounds = siblingOrAncestor.Bounds;

                if ((_targetUpdatedBoundParts & (BoundParts.Height)) != BoundParts.None)
                {
                    double heightMagnitude = (Math.Abs(UnconstrainedBounds.Height - siblingOrAncestorBounds.Height));
                    // _data is a mutable struct field, so passing its fields by ref updates the
                    // stored best magnitude and match list in place.
                    UpdateMatch(siblingOrAncestor, heightMagnitude, ref _data.Height, ref _data.HeightsCollection);
                }
            }
           
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
            {
                if (operations.Count == 0)
                {
                    return;
                }

                // The computed bounds are relative to the parent, so they are made absolute using
                // the parent's bounds before the visual is built; each stored operation is cast to
                // Operation.
                DimensionsMatchVisual visual = new DimensionsMatchVisual(SnapContainerGeometryHelper.MakeAbsolute(computedNewBounds, TargetNode.Parent.Bounds), helper);
                foreach (Operation operation in operations)
                {
                    operation.Dump(visual);
                }
            }

            /// <summary>
            /// Keeps all nodes tied for the smallest in-tolerance difference. For an unconstrained
            /// height of 101 and siblings of 100, 102 and 99 visited in that order, 100 sets best
            /// 1, 102 ties and is added, and 99 with difference 2 is skipped; had 99 come first,
            /// 100 would clear it.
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

            protected override void CollectOperations()
            {

                if (_data.HeightsCollection != null)
                {
                    for (int i = 0; i < _data.HeightsCollection.Count; i++)
                    {
                        var snappedTo = _data.HeightsCollection[i];
                        // When the top edge is being dragged the bottom stays put, so Top becomes
                        // Bottom minus the matched height; otherwise Bottom becomes Top plus it.
                        // Values are truncated to int.
                        Operation heightOperation = (_targetUpdatedBoundParts & BoundParts.Top) != BoundParts.None
                            ? new Operation(SnapOperation.Target.Top, (int) (UnconstrainedBounds.Bottom - snappedTo.Bounds.Height), _data.Height, snappedTo).PlotHeight()
                            : new Operation(SnapOperation.Target.Bottom, (int)(UnconstrainedBounds.Top + snappedTo.Bounds.Height), _data.Height, snappedTo).PlotHeight();

                        StoreOperation(heightOperation);

                        // Width follows the same rule on the left and right edges and copies the
                        // matched node's width, reusing the height magnitude since width is never
                        // measured; it gets no plot action.
                        var widthOperation = (_targetUpdatedBoundParts & BoundParts.Left) != BoundParts.None                            
                            ? new Operation(SnapOperation.Target.Left, (int)(UnconstrainedBounds.Right - snappedTo.Bounds.Width), _data.Height, snappedTo)
                            : new Operation(SnapOperation.Target.Right, (int)(UnconstrainedBounds.Left + snappedTo.Bounds.Width), _data.Height, snappedTo);

                        StoreOperation(widthOperation);
                    }
                }
            }
            
            /// <summary>
            /// Best height difference so far and the nodes sharing it; the collection stays null
            /// until a first match.
            /// </summary>
            private struct SnapData
            {
                public double Height;
                public Collection<DataObjectTreeNode> HeightsCollection;

                public SnapData(double initialValue)
                {
                    Height = initialValue;
                    HeightsCollection = null;
                }
            }
        }        

        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, System.Windows.Point mousePosition)
        {
            // Single-element snapping takes the same path; models and toNode are not used there.
            return TryInitializeForMultiple(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds, mousePosition, null, null);
        }

        public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, System.Windows.Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode)
        {
            // if not resizing the width or the height don't bother...
            if ((Acceptance & boundsPartsBeingUpdated) == BoundParts.None)
            {
                return null;
            }
            
            return new Snap(elementBeingUpdated, boundsPartsBeingUpdated, unconstrainedBounds);            
        }
    }
}    
