/*
 * Snap provider that lines up the text baseline of an element being moved with the baselines of
 * the siblings and ancestors visited during a snap pass. TryInitialize starts a Snap only for the
 * accepted set of bound parts, and only when the moved element has a measurable baseline offset.
 * Each visited node's absolute baseline is compared with the moved element's, and matches within
 * two units are kept. CollectOperations turns the best matches into Top operations, and Plot draws
 * one baseline line spanning the element and every node it snapped to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    public class TextBaseline : SnapProviderBase
    {
        private const int Tolerance = 2;
        private const BoundParts Acceptance = BoundParts.Location | BoundParts.Top | BoundParts.Bottom | BoundParts.Height;
        private readonly ControlMetadataForAlignment _metadata;

        public TextBaseline(ControlMetadataForAlignment metadata)
        {
            _metadata = metadata;
        }

        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, global::System.Windows.Point mousePosition)
        {
            // The comparison is exact, so any combination with more or fewer parts gets no
            // baseline snap.
            if (Acceptance != boundsPartsBeingUpdated)
                return null;

            int offset;
            if (!_metadata.TryGetBaselineOffset(elementBeingUpdated.Model, out offset))
                return null;

            return new Snap(elementBeingUpdated, unconstrainedBounds, offset, _metadata);
        }

        private class Snap : SnapBase
        {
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
                _metadata = metadata;
                _targetNodeOffset = offset;
                // Requires a parent node, whose bounds convert between parent-relative and
                // absolute coordinates.
                _container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
                _unconstrainedAbsoluteBounds = _container.MakeAbsolute(unconstrainedBounds);
                // Starts at infinity so that the first match within tolerance is always accepted.
                _bestMagnitudeSoFar = double.PositiveInfinity;
            }

            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                int otherOffset;
                if (!_metadata.TryGetBaselineOffset(siblingOrAncestor.Model, out otherOffset))
                    return;

                double absoluteBaseline = otherOffset + siblingOrAncestor.Bounds.Top;
                // This is the distance between the visited node's baseline and the moved element's
                // would-be baseline. For example, a node with top 100 and offset 12 has a baseline
                // of 112. A moved element with top 98 and offset 13 has a baseline of 111. The
                // magnitude of 1 is within the tolerance of 2.
                double currentMatchMagnitude = Math.Abs(absoluteBaseline - _unconstrainedAbsoluteBounds.Top - _targetNodeOffset);
                if (TryUpdateMatch(siblingOrAncestor, currentMatchMagnitude, ref _bestMagnitudeSoFar, ref _bestNodes))
                {
                    // Nodes tied on magnitude all stay in _bestNodes, but the target baseline
                    // comes from the last tied node.
                    _targetOffsetValue = absoluteBaseline;
                }
            }

            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
            {
                if (operations.Count == 0)
                    return;

                var visual = new TextBaselineVisual(_container.MakeAbsolute(computedNewBounds), _targetNodeOffset, canvas);
                foreach (var op in operations)
                {
                    // The cast expects every operation passed in to be this provider's Operation.
                    var o = (Operation)op;
                    o.Dump(visual);
                }

                visual.Plot();
            }

            protected override void CollectOperations()
            {
                if (_bestNodes != null)
                {
                    for (int i = 0; i < _bestNodes.Count; i++)
                    {
                        var node = _bestNodes[i];

                        // This is the top that puts the element's baseline on the target: in the
                        // example, 112 - 13 = 99. It is then converted to a parent-relative Y and
                        // truncated to int.
                        double expectedValue = _targetOffsetValue - _targetNodeOffset;
                        // One operation is stored per tied node, all with the same top and
                        // magnitude, so Plot can stretch the line across each of them.
                        var op = new Operation(SnapOperation.Target.Top, (int)_container.MakeRelativeY(expectedValue), _bestMagnitudeSoFar, node);
                        StoreOperation(op);
                    }
                }
            }
            
            private static bool TryUpdateMatch(DataObjectTreeNode node, double magnitude, ref double bestMagnitudeSoFar, ref Collection<DataObjectTreeNode> currentMatches)
            {
                if (magnitude <= Tolerance && magnitude <= bestMagnitudeSoFar)
                {
                    if (currentMatches == null)
                        currentMatches = new Collection<DataObjectTreeNode>();

                    // A strictly better match replaces the list, while an equal one is added
                    // beside the existing matches.
                    if (magnitude < bestMagnitudeSoFar)
                        currentMatches.Clear();

                    currentMatches.Add(node);
                    bestMagnitudeSoFar = magnitude;
                    return true;
                }
                
                return false;
            }
        }

        private class Operation : SnapOperation
        {
            private readonly DataObjectTreeNode _snappedTo;

            public Operation(Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo) : base(targetType, targetValue, magnitude)
            {
                _snappedTo = snappedTo;
            }

            public void Dump(TextBaselineVisual visual)
            {
                visual.AddElement(_snappedTo.Bounds);
            }
        }
    }
}
