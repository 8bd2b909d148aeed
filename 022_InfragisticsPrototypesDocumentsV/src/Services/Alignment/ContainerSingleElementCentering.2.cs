/*
 * Snaps an element so that it is centered in its parent container while it is being moved.
 * TryInitialize creates a Snap only for a pure location update. The Snap's CollectOperations
 * compares the element's unconstrained center with the parent's center on each axis and stores one
 * Operation for every axis that is within Tolerance. Plot then builds a single
 * ContainerSingleElementCenteringVisual for the computed bounds. Each stored Operation draws its
 * own center line through the delegate that PlotVertical or PlotHorizontal attached to it.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    using System.Collections.Generic;
    using System.Windows;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views.Design;

    public class ContainerSingleElementCentering : SnapProviderBase
    {
        /// <summary>
        /// Largest distance, in bounds units, between the element center and the container center
        /// for that axis to snap. The comparison is &lt;=, so a distance of exactly 2 still snaps.
        /// </summary>
        public const int Tolerance = 2;
        private const BoundParts Acceptance = BoundParts.Location;

        public override Infragistics.Prototypes.Documents.Services.Alignment.ISnap TryInitialize(
            DataObjectTreeNode elementBeingUpdated,
            BoundParts boundsPartsBeingUpdated,
            Bounds unconstrainedBounds,
            Point mousePosition)
        {
            // This is an exact comparison, so any value other than Location alone, including
            // Location combined with size parts, gets no centering snap.
            if (boundsPartsBeingUpdated != BoundParts.Location)
            {
                return null;
            }

            return new Snap(elementBeingUpdated, unconstrainedBounds);
        }

        private class Snap : SnapBase
        {
            public Snap(DataObjectTreeNode targetNode, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
            }

            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas helper)
            {
                // When neither axis matched there is nothing to draw, and no visual is created.
                if (operations.Count == 0)
                {
                    return;
                }

                ContainerSingleElementCenteringVisual visual = new ContainerSingleElementCenteringVisual(
                    computedNewBounds,
                    this.TargetNode.Parent.Bounds,
                    helper);

                foreach (ISnapOperation operation in operations)
                {
                    Operation operation2 = (Operation)operation;
                    operation2.Dump(visual);
                }
            }

            protected override void CollectOperations()
            {
                // Centers come from half the container's width and height only, so the element's
                // Left and Top are compared as offsets from the container's top-left corner.
                Rect containerRect = this.TargetNode.Parent.Bounds;

                double horizontalCenter = containerRect.Width / 2;
                double verticalCenter = containerRect.Height / 2;

                // These are integer halves, so an odd width of 51 gives an inset of 25 and the
                // element center is taken at Left + 25.
                int horizontalInset = this.UnconstrainedBounds.Width / 2;
                int verticalInset = this.UnconstrainedBounds.Height / 2;

                // Example: a container width of 200 gives a center of 100. An element with Left 74
                // and width 51 gives 74 + 25 - 100 = -1, so the distance is 1, which is within
                // Tolerance.
                double horizontalDistance = System.Math.Abs(
                    this.UnconstrainedBounds.Left + horizontalInset - horizontalCenter);

                double verticalDistance = System.Math.Abs(
                    this.UnconstrainedBounds.Top + verticalInset - verticalCenter);

                // Update vertical boundary to center the element
                if (horizontalDistance <= Tolerance)
                {
                    // The target is the left location that puts the element's truncated center on
                    // the container center; in the example above that is 100 - 25 = 75. The
                    // magnitude keeps the distance measured before snapping. PlotVertical attaches
                    // the drawing step so that Plot can call Dump without knowing the axis.
                    this.StoreOperation(new Operation(
                        Operation.Target.LeftLocation,
                        (int)horizontalCenter - horizontalInset,
                        horizontalDistance).PlotVertical());
                }

                // Update horizontal boundary to center the element
                if (verticalDistance <= Tolerance)
                {
                    // Same calculation on the vertical axis: for a container height of 120 and an
                    // element height of 30, the snapped top is 60 - 15 = 45.
                    this.StoreOperation(new Operation(
                        Operation.Target.TopLocation,
                        (int)verticalCenter - verticalInset,
                        verticalDistance).PlotHorizontal());
                }
            }
        }

        private class Operation : SnapOperation
        {
            /// <summary>
            /// Holds the drawing step set by PlotVertical or PlotHorizontal. It stays null until
            /// one of them is called, so Dump needs that call first; every Operation created in
            /// CollectOperations gets one.
            /// </summary>
            private System.Action<ContainerSingleElementCenteringVisual> action;

            public Operation(Target targetType, int targetValue, double magnitude)
                : base(targetType, targetValue, magnitude)
            {
            }

            public void Dump(ContainerSingleElementCenteringVisual visual)
            {
                this.action(visual);
            }

            public Operation PlotVertical()
            {
                this.action = this.DumpVertical;
                return this;
            }

            public Operation PlotHorizontal()
            {
                this.action = this.DumpHorizontal;
                return this;
            }

            private void DumpHorizontal(ContainerSingleElementCenteringVisual visual)
            {
                visual.AddHorizontalCenter();
            }

            private void DumpVertical(ContainerSingleElementCenteringVisual visual)
            {
                visual.AddVerticalCenter();
            }
        }
    }
}
