/*
 * Snaps a modal menu, or an element flagged as modal menu content, to a corner of a full-screen
 * iPhone page while it is being moved. TryInitialize accepts only moves of the Left and Top edges
 * together, and only when the content is shown at its own size; it then creates a Snap. The Snap
 * asks IOSDockingHelper.PerformCornerDocking for a corner. It stores either a Left/Top operation
 * pair with the snapped position or a single unsnapped Label operation. Each Operation carries a
 * drawing delegate set by PlotMatch or Plot, which Snap.Plot runs against an IOSDockingVisual
 * built from the parent's bounds.
 */
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
    public class IOSDockingModalMenu : SnapProviderBase
    {
        private class Snap : SnapBase
        {
            private readonly Content _content;
            /// <summary>
            /// Converts between coordinates relative to the parent's bounds and absolute ones.
            /// </summary>
            private readonly SnapContainerGeometryHelper _container;
            /// <summary>
            /// Corner found by the last CollectOperations call; None when no corner applies.
            /// </summary>
            private IOSDockingHelper.Corner _corner;

            public Snap(Content content, DataObjectTreeNode targetNode, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                _content = content;
                _container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
            }



            /// <summary>
            /// Only the first operation is drawn. If it is a block, every operation in it is
            /// dumped; otherwise the single operation is. An empty collection draws nothing.
            /// </summary>
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
            {
                var visual = new IOSDockingVisual(TargetNode.Parent.Bounds, canvas);

                var operation = operations.FirstOrDefault();

                if (operation != null)
                {
                    var block = operation as SnapOperationBlock;

                    if (block != null)
                    {
                        foreach (var op in block.Operations)
                        {
                            // The cast relies on every operation coming from CollectOperations; in
                            // a corner block only the Top operation has a drawing delegate.
                            var iosOperaiton = (Operation)op;
                            iosOperaiton.Dump(visual, computedNewBounds);
                        }

                        return;
                    }

                    var iosOperation = (Operation)operation;
                    iosOperation.Dump(visual, computedNewBounds);
                }
            }

            protected override void CollectOperations()
            {
                // Absolute rectangle of the dragged element, tested against a content rectangle at
                // 0,0 with the content's full size.
                Rect actualRect = _container.MakeAbsoluteRect(UnconstrainedBounds);
                Rect contentAbsoluteRect = new Rect(0, 0, _content.Width, _content.Height);
                double corrX, corrY;
                int snapX, snapY;

                // Of the out values, corrX and corrY become the operation magnitudes, and snapX
                // and snapY are the snapped position, converted back to parent-relative
                // coordinates below.
                _corner = IOSDockingHelper.PerformCornerDocking(actualRect, contentAbsoluteRect, out corrX, out corrY, out snapX, out snapY);
                
                if (_corner != IOSDockingHelper.Corner.None)
                {
                    int x = (int)_container.MakeRelativeX(snapX);
                    int y = (int)_container.MakeRelativeY(snapY);

                    // Only the Top operation gets a drawing delegate, so the matched corner
                    // rectangle is drawn once for the pair.
                    var block = new SnapOperationBlock(Bias.Proximity, new SnapOperation[] {
                        new Operation(_content.Width,  _content.Height, SnapOperation.Target.Left, x, corrX),
                        new Operation(_content.Width, _content.Height, SnapOperation.Target.Top, y, corrY).PlotMatch(x, y) 
                    });

                    StoreOperationBlock(block);
                }
                else
                {
                    // With no corner, a Label operation with zero value and magnitude only draws
                    // the content outline relative to the new bounds.
                    StoreOperation(new Operation(_content.Width, _content.Height, SnapOperation.Target.Label, 0, 0).Plot());
                }
            }
        }

        /// <summary>
        /// Snap operation that also knows the content size and holds an optional drawing delegate.
        /// </summary>
        private class Operation : SnapOperation
        {
            private readonly int _height;
            private readonly int _width;

            public Operation(int width, int height, Target targetType, int targetValue, double magnitude)
                : base(targetType, targetValue, magnitude)
            {
                _width = width;
                _height = height;
            }

            /// <summary>
            /// Set by PlotMatch or Plot, and the last call wins; without either, Dump draws
            /// nothing.
            /// </summary>
            private Action<IOSDockingVisual, Bounds> _dump;

            public SnapOperation PlotMatch(int x, int y)
            {
                _dump = (visual, bounds) =>
                    {
                        // Draws the content rectangle with the snapped position negated, flagged
                        // as a match.
                        visual.DrawRectangleWidthCorners(-x, -y, _width, _height, true);
                    };

                return this;
            }

            public SnapOperation Plot()
            {
                _dump = (visual, bounds) =>
                    {
                        visual.DrawRectangleWidthCorners(-bounds.Left, -bounds.Top, _width, _height);
                    };

                return this;
            }
            public void Dump(IOSDockingVisual visual, Bounds newBounds)
            {
                if (_dump != null)
                {
                    _dump(visual, newBounds);
                }
            }
        }

        /// <summary>
        /// TryInitialize requires exactly these parts, so only a pure move qualifies and resizing
        /// from any edge is rejected.
        /// </summary>
        private const BoundParts Acceptance = BoundParts.Left | BoundParts.Top;

        public override ISnap TryInitialize(
            DataObjectTreeNode elementBeingUpdated,
            BoundParts boundsPartsBeingUpdated,
            Bounds unconstrainedBounds,
            Point mousePosition)
        {
            if (Acceptance != boundsPartsBeingUpdated)
            {
                return null;
            }

            bool isModalMenuContent = ModalMenu.GetIsModalMenu(elementBeingUpdated.Model);

            // Dont subscribe for all controls since they should be top left aligned
            if(!isModalMenuContent && !(elementBeingUpdated.Model is ModalMenu))
            {
                return null;
            }

            // Without a content element there is nothing to dock against.
            var content = IOSDockingHelper.GetContent(elementBeingUpdated);

            if (content == null)
            {
                return null;
            }

            var page = content.ParentElement as Page;

            // Docking applies only on iPhone pages.
            if (page == null || !page.Device.IsIphone)
            {
                return null;
            }

            // Subscibe only for iPhone being fullscreen
            if (content.Viewbox.ActualSize.Width != content.Width ||
                content.Viewbox.ActualSize.Height != content.Height || 
                isModalMenuContent && (elementBeingUpdated.Bounds.Width != content.Width || elementBeingUpdated.Bounds.Height != content.Height))
            {
                return null;
            }

            return new Snap(content, elementBeingUpdated, unconstrainedBounds);
        }
    }
}
