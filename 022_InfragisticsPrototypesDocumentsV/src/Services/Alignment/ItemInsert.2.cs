/*
 * Shows an insertion marker when an item is dragged across the top or bottom edge of a sibling
 * item. This applies only when the container's design metadata gives a vertical direction.
 * TryInitialize accepts updates that contain every Location bit. The Snap converts the
 * unconstrained bounds to absolute coordinates once, and each node passed to
 * SiblingOrAncestorVisited may replace the stored Operation, so the last qualifying node wins.
 * CollectOperations stores whatever Operation exists when it runs. Plot draws a horizontal segment
 * along the recorded sibling's top or bottom edge, relative to the dragged element.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    using System.Collections.Generic;
    using System.Windows;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;

    /// <summary>
    /// This snap provider should provide insert tips, alignment lines and
    /// all that is required to support insertion of items like ListBoxItem
    /// into containers like ListBox.
    /// </summary>
    public class ItemInsert : SnapProviderBase
    {
        private const BoundParts Acceptance = BoundParts.Location;

        public override ISnap TryInitialize(
            DataObjectTreeNode elementBeingUpdated, 
            BoundParts boundsPartsBeingUpdated, 
            Bounds unconstrainedBounds, 
            Point mousePosition)
        {
            // This is a bitwise containment test, so updates that carry extra parts besides
            // Location still qualify.
            if (((int)Acceptance & (int)boundsPartsBeingUpdated) != (int)Acceptance)
            {
                return null;
            }

            return new Snap(elementBeingUpdated, unconstrainedBounds, mousePosition);
        }

        private class Snap : SnapBase
        {
            /// <summary>
            /// Vertical distance under which the pointer counts as on a sibling's edge. The
            /// comparison is strict, so a distance of exactly 3 misses.
            /// </summary>
            private const int MouseInsertToleranceBand = 3;

            #region Data members

            private readonly Point mousePosition;
            /// <summary>
            /// Absolute coordinates are needed because sibling bounds are compared against this
            /// rect directly, and Plot subtracts its corner to draw relative to the element.
            /// </summary>
            private readonly Rect unconstrainedAbsoluteBounds;
            private readonly SnapContainerGeometryHelper container;
            private Operation operation;

            #endregion

            #region Constructor

            public Snap(DataObjectTreeNode targetNode, Bounds unconstrainedBounds, Point mousePosition)
                : base(targetNode, unconstrainedBounds)
            {
                this.mousePosition = mousePosition;
                // The container helper is built from the parent's bounds so that MakeAbsolute can
                // turn the parent-relative unconstrained bounds into absolute ones.
                this.container = new SnapContainerGeometryHelper(this.TargetNode.Parent.Bounds);

                Bounds absoluteUnconstrainedBounds = this.container.MakeAbsolute(unconstrainedBounds);

                this.unconstrainedAbsoluteBounds = new Rect(
                    absoluteUnconstrainedBounds.Left,
                    absoluteUnconstrainedBounds.Top,
                    absoluteUnconstrainedBounds.Width,
                    absoluteUnconstrainedBounds.Height);
            }

            #endregion

            #region Overrides

            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                // Only IItem models are considered, and only when they have a ParentContainer
                // whose data type has ItemsControlDesignMetadata with a known direction. Any other
                // node leaves the current Operation unchanged.
                IItem item = siblingOrAncestor.Model as IItem;
                if (item != null)
                {
                    IContainer container = item.Control.ParentContainer;
                    if (container != null)
                    {
                        ItemsControlDesignMetadata metadata = ((DataObject)container.Control).GetDataType().GetMetadata<ItemsControlDesignMetadata>();
                        if (metadata != null && metadata.Direction != ItemDirection.Unknown)
                        {
                            Rect siblingBounds = siblingOrAncestor.Bounds;
                            // The top overlap is checked first. If the dragged rect straddles the
                            // sibling's top edge, the bottom check is skipped even when the mouse
                            // misses the top band.
                            if (metadata.Direction.HasFlag(ItemDirection.Vertical)
                                && this.OverlapsTop(siblingBounds, this.unconstrainedAbsoluteBounds))
                            {
                                if (this.MouseInHorizontalBand(siblingBounds, siblingBounds.Top))
                                {
                                    // The before-sibling marker is tagged Vertical and the
                                    // after-sibling marker is tagged After. Plot reads these two
                                    // flags to choose which edge to draw.
                                    this.operation = new Operation(siblingBounds, ItemDirection.Vertical);
                                }
                            }
                            else if (metadata.Direction.HasFlag(ItemDirection.Vertical)
                                && this.OverlapsBottom(siblingBounds, this.unconstrainedAbsoluteBounds))
                            {
                                if (this.MouseInHorizontalBand(siblingBounds, siblingBounds.Bottom))
                                {
                                    this.operation = new Operation(siblingBounds, ItemDirection.After);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Example: a sibling at (100, 200) with size 80 by 20 and a dragged element at
            /// absolute (90, 190) give relative bounds (10, 10, 80, 20). The top marker then runs
            /// from x 10 to x 90 at y 10.
            /// </summary>
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
            {
                foreach (ISnapOperation o in operations)
                {
                    Operation operation = (Operation)o;
                    Rect b = operation.Bounds;
                    Rect relativeBounds = new Rect(
                        b.Left - this.unconstrainedAbsoluteBounds.Left,
                        operation.Bounds.Top - this.unconstrainedAbsoluteBounds.Top,
                        operation.Bounds.Width,
                        operation.Bounds.Height);

                    // Vertical is tested before After, so an Operation carrying both flags would
                    // draw only the top edge.
                    if (operation.Direction.HasFlag(ItemDirection.Vertical))
                    {
                        canvas.HorizontalSegment(
                            relativeBounds.Left,
                            relativeBounds.Right,
                            relativeBounds.Top,
                            false);
                    }
                    else if (operation.Direction.HasFlag(ItemDirection.After))
                    {
                        canvas.HorizontalSegment(
                            relativeBounds.Left,
                            relativeBounds.Right,
                            relativeBounds.Bottom,
                            false);                                      
                    }
                }
            }

            protected override void CollectOperations()
            {
                if (this.operation != null)
                {
                    this.StoreOperation(this.operation);
                }
            }

            #endregion

            #region Private Members

            /// <summary>
            /// The pointer must be strictly between the sibling's left and right. Example: Y 201
            /// against a band at 200 gives a distance of 1, which is less than 3, so this returns
            /// true.
            /// </summary>
            private bool MouseInHorizontalBand(Rect rect, double yBand)
            {
                if (this.mousePosition.X > rect.Left && this.mousePosition.X < rect.Right)
                {
                    return System.Math.Abs(this.mousePosition.Y - yBand) < MouseInsertToleranceBand;
                }

                return false;
            }

            private bool OverlapsBottom(Rect rect, Rect bounds)
            {
                // True when the dragged bounds cross the sibling's bottom edge, starting above it
                // and ending below it, and the two rects overlap.
                return rect.OverlapsWith(bounds) && bounds.Bottom > rect.Bottom && bounds.Top < rect.Bottom;
            }

            private bool OverlapsTop(Rect rect, Rect bounds)
            {
                // True when the dragged bounds cross the sibling's top edge, under the same
                // overlap requirement.
                return rect.OverlapsWith(bounds) && bounds.Bottom > rect.Top && bounds.Top < rect.Top;
            }

            #endregion
        }

        private class Operation : SnapOperation
        {
            private const byte Ttl = 10;

            private readonly Rect bounds;
            private readonly ItemDirection direction;

            /// <summary>
            /// This Operation passes Target.Off with a value and magnitude of 0 to the base, along
            /// with Ttl. It carries only the sibling bounds and the direction, which Plot uses for
            /// drawing.
            /// </summary>
            public Operation(Rect bounds, ItemDirection direction)
                : base(Target.Off, 0, 0, Ttl)
            {
                this.bounds = bounds;
                this.direction = direction;
            }

            public Rect Bounds
            {
                get { return this.bounds; }
            }

            public ItemDirection Direction
            {
                get { return this.direction; }
            }
        }
    }
}
