/*
 * Snaps a dragged element so that its center lines up with the center of a sibling or ancestor.
 * The provider accepts only whole-element moves and hands back a Snap. As the tree is walked, each
 * visited node's center is compared with the element's unconstrained center, and the closest nodes
 * within tolerance are kept per axis. CollectOperations turns those matches into X or Y moves.
 * Plot then draws a guide segment for each winning operation.
 */
namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using Model.Primitives;

    /// <summary>Represents the operation of center alignment where an item snaps in various directions
    /// if its center is near another sibling or ancestor.</summary>
    public class CenterAlignment : SnapProviderBase
    {
        #region Constants
        /// <summary>
        /// Largest center distance, in the same units as Bounds, that still counts as a match. A
        /// distance of exactly 2 is accepted.
        /// </summary>
        private const int Tolerance = 2;
        /// <summary>
        /// All four edges together mean the element is being moved rather than resized.
        /// </summary>
        private const BoundParts Acceptance = BoundParts.Left | BoundParts.Top | BoundParts.Right | BoundParts.Bottom;
        #endregion // Constants

        #region Public Methods
        /// <inheritdoc/>
        public override ISnap TryInitialize(
            DataObjectTreeNode elementBeingUpdated,
            BoundParts boundsPartsBeingUpdated,
            Bounds unconstrainedBounds,
            Point mousePosition)
        {
            // Single-element snapping reuses the multiple-element path; the model set and node
            // resolver are passed as null because this path never reads them.
            return TryInitializeForMultiple(
                elementBeingUpdated,
                boundsPartsBeingUpdated,
                unconstrainedBounds,
                mousePosition,
                null,
                null);
        }

        /// <inheritdoc/>
        public override ISnap TryInitializeForMultiple(
            DataObjectTreeNode elementBeingUpdated,
            BoundParts boundsPartsBeingUpdated,
            Bounds unconstrainedBounds,
            Point mousePosition,
            HashSet<Models.Data.DataObject> models,
            Func<Models.Data.DataObject, DataObjectTreeNode> toNode)
        {
            // The sets must match exactly, so a resize that moves only some edges gets no center
            // snap.
            if (Acceptance != boundsPartsBeingUpdated)
            {
                return null;
            }

            return new Snap(elementBeingUpdated, unconstrainedBounds);
        }
        #endregion // Public Methods

        #region Snap
        /// <summary>
        /// Per-drag state for one element. It records the best center matches found during the tree
        /// walk and turns them into operations afterwards.
        /// </summary>
        private class Snap : SnapBase
        {
            #region Fields
            private readonly Bounds _unconstrainedAbsoluteBounds;
            private readonly SnapContainerGeometryHelper _container;
            /// <summary>
            /// Not readonly, because UpdateMatch writes its fields in place through ref; a readonly
            /// field could not be passed that way.
            /// </summary>
            private SnapData _data;

            private readonly double _unconstrainedVerticalCenter;
            private readonly double _unconstrainedHorizontalCenter;
            #endregion // Fields

            #region Constructor
            public Snap(DataObjectTreeNode targetNode, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                // Parent bounds define the coordinate space for converting between the element's
                // relative bounds and absolute positions.
                _container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
                _unconstrainedAbsoluteBounds = _container.MakeAbsolute(unconstrainedBounds);

                // Starting at MaxValue means the first match within tolerance is always accepted.
                _data = new SnapData(double.MaxValue);
                // Absolute vertical midpoint of the element, compared against each node's midpoint
                // to find horizontal alignment lines.
                _unconstrainedVerticalCenter = _unconstrainedAbsoluteBounds.Top + unconstrainedBounds.Height / 2;
                _unconstrainedHorizontalCenter = _unconstrainedAbsoluteBounds.Left + unconstrainedBounds.Width / 2;
            }
            #endregion // Constructor

            #region Private Structures
            /// <summary>
            /// Horizontal and Vertical hold the best distance found so far on each axis. The
            /// collections hold every node tied at that distance, and stay null until a first
            /// match.
            /// </summary>
            private struct SnapData
            {
                public double Horizontal;
                public double Vertical;

                public Collection<DataObjectTreeNode> HorizontalCollection;
                public Collection<DataObjectTreeNode> VerticalCollection;

                public SnapData(double initialValue)
                {
                    Horizontal = Vertical = initialValue;
                    HorizontalCollection = VerticalCollection = null;
                }
            }
            #endregion // Private Structures

            #region ISnap Overrides
            #region CollectOperations
            /// <summary>
            /// Vertical matches move the element along X and horizontal matches move it along Y.
            /// Each tied node yields its own operation, all carrying the same shared magnitude.
            /// </summary>
            protected override void CollectOperations()
            {
                if (_data.VerticalCollection != null)
                {
                    for (int i = 0; i < _data.VerticalCollection.Count; i++)
                    {
                        var node = _data.VerticalCollection[i]; // the node to snap to

                        // note that we always store the X operation regardless if it's greater than the delta between the nodes
                        // because this should always fire given its value -- we use it for visualization feedback
                        var operation = new Operation(
                                SnapOperation.Target.X,
                                (int)(_container.MakeRelativeX(node.Bounds.Left + node.Bounds.Width / 2)
                                    - _unconstrainedAbsoluteBounds.Width / 2),
                                _data.Vertical,
                                node).PlotVertical();

                        StoreOperation(operation);
                    }
                }

                if (_data.HorizontalCollection != null)
                {
                    for (int i = 0; i < _data.HorizontalCollection.Count; i++)
                    {
                        var node = _data.HorizontalCollection[i]; // the node to snap to

                        // note that we always store the Y operation regardless if it's greater than the delta between the nodes
                        // because this should always fire given its value -- we use it for visualization feedback
                        var operation = new Operation(
                                SnapOperation.Target.Y,
                                (int)(_container.MakeRelativeY(node.Bounds.Top + node.Bounds.Height / 2)
                                    - _unconstrainedAbsoluteBounds.Height / 2),
                                _data.Horizontal,
                                node).PlotHorizontal();

                        StoreOperation(operation);
                    }
                }
            }
            #endregion // CollectOperations
            #region SiblingOrAncestorVisited
            /// <inheritdoc />
            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                // Vertical-center agreement feeds the Horizontal data because it produces a
                // horizontal guide; horizontal-center agreement feeds Vertical.
                var bounds = siblingOrAncestor.Bounds;

                var delta = Math.Abs(bounds.Top + bounds.Height / 2 - _unconstrainedVerticalCenter);
                UpdateMatch(
                    siblingOrAncestor,
                    delta,
                    ref _data.Horizontal,
                    ref _data.HorizontalCollection);

                delta = Math.Abs(bounds.Left + bounds.Width / 2 - _unconstrainedHorizontalCenter);
                UpdateMatch(
                    siblingOrAncestor,
                    delta,
                    ref _data.Vertical,
                    ref _data.VerticalCollection);
            }
            #endregion // SiblingOrAncestorVisited
            #region Plot
            /// <inheritdoc />
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
            {
                // With no operations there is nothing to draw, so no visual is created.
                if (operations.Count == 0)
                {
                    return;
                }

                var visual = new CenterAlignmentVisual(_container.MakeAbsolute(computedNewBounds), helper);
                // Each operation is cast to this file's Operation type so that it can add its own
                // guide segment.
                foreach (Operation operation in operations)
                {
                    operation.Dump(visual);
                }

                visual.Plot();
            }
            #endregion // Plot
            #endregion // ISnap Overrides

            #region Private Methods
            /// <summary>
            /// Keeps every node tied for the smallest distance within Tolerance. For example,
            /// distances 1.5, 1.0, 1.0 and 2.5 leave the last two nodes with a best of 1.0: the
            /// strictly smaller 1.0 clears the list, the tie is appended, and 2.5 exceeds the
            /// tolerance.
            /// </summary>
            private static void UpdateMatch(
                DataObjectTreeNode node,
                double magnitude,
                ref double bestMagnitudeSoFar,
                ref Collection<DataObjectTreeNode> currentMatches)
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
            #endregion // Private Methods
        }
        #endregion // Snap

        #region Operation
        private class Operation : SnapOperation
        {
            private readonly DataObjectTreeNode _snappedTo;
            /// <summary>
            /// Chooses which guide segment to draw. PlotVertical or PlotHorizontal must run before
            /// Dump, otherwise invoking the null delegate throws.
            /// </summary>
            private Action<CenterAlignmentVisual> _dump;

            public Operation(Target targetType, int targetValue, double magnitude, DataObjectTreeNode snappedTo)
                : base(targetType, targetValue, magnitude)
            {
                _snappedTo = snappedTo;
            }

            public Operation PlotVertical()
            {
                _dump = DumpVertical;
                return this;
            }

            public Operation PlotHorizontal()
            {
                _dump = DumpHorizontal;
                return this;
            }

            public void Dump(CenterAlignmentVisual visual)
            {
                _dump.Invoke(visual);
            }

            private void DumpVertical(CenterAlignmentVisual visual)
            {
                // The segment is drawn from the bounds of the node that was snapped to, not from
                // the dragged element.
                visual.AddVerticalSegment(_snappedTo.Bounds);
            }

            private void DumpHorizontal(CenterAlignmentVisual visual)
            {
                visual.AddHorizontalSegment(_snappedTo.Bounds);
            }
        }
        #endregion // Operation
    }
}
