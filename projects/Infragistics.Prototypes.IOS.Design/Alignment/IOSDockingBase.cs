/*
 * Supplies snapping rules for iOS designs that dock a modal menu's content into corners of its
 * container while it is moved or resized. IOSDockingModalMenu.TryInitialize accepts the gesture
 * only in narrow cases: all of location, width and height changing, a modal menu element, an
 * iPhone page and content shown at its own size. It then returns a Snap. The Snap's
 * CollectOperations asks IOSDockingHelper for a corner match and stores either a paired Left/Top
 * block or a single untargeted operation. Plot later replays the drawing delegate each Operation
 * was given, to show the docked or free rectangle.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Design.Adorners;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
    /// <summary>
    /// Holds the designer services for derived docking providers.
    /// </summary>
    public abstract class IOSDockingBase : SnapProviderBase
    {
        protected IOSDockingBase(ViewDesignerServices services)
        {
            Services = services;
        }

        protected ViewDesignerServices Services{ get; private set; }


        /// <summary>
        /// Shared base for docking snaps that need the current container to decide whether docking
        /// applies.
        /// </summary>
        protected abstract class DockingSnap : SnapBase
        {
            private readonly ViewDesignerServices _services;

            protected DockingSnap(DataObjectTreeNode targetNode, Bounds unconstrainedBounds, ViewDesignerServices services)
                : base(targetNode, unconstrainedBounds)
            {
                _services = services;
            }

            /// <summary>
            /// Returns true when IOSDockingHelper reports that the current container should not
            /// offer the rule for this area. Callers treat true as "skip docking".
            /// </summary>
            protected bool CanApplyDockingRule(Rect targetDockingArea)
            {
                DataObjectTreeNode container = _services.Tree.Find((DataObject)_services.ContainerEditServices.CurrentContainer);
                return IOSDockingHelper.ShouldContainerOfferDockingRule(container, targetDockingArea) == false;
            }
        }
    }

    public class IOSDockingModalMenu : IOSDockingBase
    {
        /// <summary>
        /// A snap is offered only when the update changes all three parts at once. A width-only
        /// resize, for example, is rejected.
        /// </summary>
        private const BoundParts Acceptance = BoundParts.Width | BoundParts.Height | BoundParts.Location;

        private readonly ViewDesignerServices _services;

        public IOSDockingModalMenu(ViewDesignerServices services)
            : base(services)
        {
            _services = services;
        }

        /// <summary>
        /// Each check returns null on failure, so any other element, page or size state falls
        /// through to ordinary snapping.
        /// </summary>
        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition)
        {
            if (Acceptance != boundsPartsBeingUpdated)
            {
                return null;
            }

            // Accepts either a ModalMenu instance or any model flagged as a modal menu.
            bool isModalMenu = ModalMenu.GetIsModalMenu(elementBeingUpdated.Model);
            if (isModalMenu == false && (elementBeingUpdated.Model is ModalMenu) == false)
            {
                return null;
            }

            Content content = IOSDockingHelper.GetContent(elementBeingUpdated);
            if (content == null)
            {
                return null;
            }

            // Docking is limited to pages whose device is an iPhone; a missing page also rejects.
            Page containerPage = _services.CurrentPage;
            if (containerPage == null || !DeviceInfo.IsIphone(containerPage.Device.Id))
            {
                return null;
            }

            // Rejects when the content's viewbox is scaled away from its declared size. For
            // flagged modal menus, it also rejects when the element's bounds differ from the
            // content size.
            if (content.Viewbox.ActualSize.Width != content.Width || content.Viewbox.ActualSize.Height != content.Height
                || (isModalMenu && (elementBeingUpdated.Bounds.Width != content.Width || elementBeingUpdated.Bounds.Height != content.Height)))
            {
                return null;
            }

            return new Snap(content, elementBeingUpdated, unconstrainedBounds, Services);
        }

        #region Snap

        /// <summary>
        /// Docks the content rectangle against the parent's bounds, which
        /// SnapContainerGeometryHelper uses to convert between absolute and relative coordinates.
        /// </summary>
        private class Snap : DockingSnap
        {
            private readonly Content _content;
            private readonly SnapContainerGeometryHelper _container;

            /// <summary>
            /// Corner chosen by the last CollectOperations; None means no corner matched.
            /// </summary>
            private IOSDockingHelper.Corner _corner;

            public Snap(Content content, DataObjectTreeNode targetNode, Bounds unconstrainedBounds, ViewDesignerServices services)
                : base(targetNode, unconstrainedBounds, services)
            {
                _content = content;
                _container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
            }

            /// <summary>
            /// Only the first stored operation is drawn. For a block, every inner operation is
            /// dumped, but only those given a drawing delegate produce output.
            /// </summary>
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
            {
                var visual = new IOSDockingVisual(TargetNode.Parent.Bounds, canvas);

                var operationToPlot = operations.FirstOrDefault();
                if (operationToPlot == null)
                {
                    return;
                }

                var block = operationToPlot as SnapOperationBlock;
                if (block != null)
                {
                    foreach (Operation operation in block.Operations)
                    {
                        operation.Dump(visual, computedNewBounds);
                    }
                    return;
                }

                ((Operation)operationToPlot).Dump(visual, computedNewBounds);
            }

            /// <summary>
            /// The target rectangle is the content's own size placed at the origin and compared
            /// with the dragged bounds in absolute coordinates.
            /// </summary>
            protected override void CollectOperations()
            {
                Rect contentRect = _container.MakeAbsoluteRect(UnconstrainedBounds);
                Rect targetRect = new Rect(0, 0, _content.Width, _content.Height);

                // When the container rules out docking, no operation is stored, so this snap
                // contributes nothing.
                if (CanApplyDockingRule(targetRect))
                {
                    return;
                }

                double offsetX;
                double offsetY;

                // Returns the matched corner with the snap offsets and the absolute alignment
                // coordinates.
                _corner = IOSDockingHelper.PerformCornerDocking(contentRect, targetRect, out offsetX, out offsetY, out int alignOffsetX, out int alignOffsetY);

                if (_corner != IOSDockingHelper.Corner.None)
                {
                    // Alignment points are converted back to container-relative coordinates before
                    // becoming snap targets.
                    int alignX = (int)_container.MakeRelativeX(alignOffsetX);
                    int alignY = (int)_container.MakeRelativeY(alignOffsetY);

                    // Left and Top snap together as one block. Only the Top operation draws, and
                    // it draws the matched rectangle once for both axes.
                    var block = new SnapOperationBlock(10,
                    new SnapOperation[]
                        {
                            new Operation(_content.Width, _content.Height, SnapOperation.Target.Left, alignX, offsetX),
                        new Operation(_content.Width, _content.Height, SnapOperation.Target.Top, alignY, offsetY).PlotMatch(alignX, alignY),
                        });

                    StoreOperationBlock(block);
                    return;
                }

                // With no corner, an untargeted, zero-magnitude operation still draws the
                // rectangle at the new bounds as feedback.
                StoreOperation(new Operation(_content.Width, _content.Height, SnapOperation.Target.None, 0, 0).Plot());
            }
        }

        #endregion // Snap

        #region Operation

        /// <summary>
        /// A snap operation carrying the content size and an optional drawing action chosen by
        /// PlotMatch or Plot.
        /// </summary>
        private class Operation : SnapOperation
        {
            private readonly int _height;
            private readonly int _width;

            /// <summary>
            /// Stays null unless PlotMatch or Plot is called; Dump then does nothing.
            /// </summary>
            private Action<IOSDockingVisual, Bounds> _dump;

            public Operation(int width, int height, SnapOperation.Target targetType, int targetValue, double magnitude)
                : base(targetType, targetValue, magnitude)
            {
                _width = width;
                _height = height;
            }

            /// <summary>
            /// Draws at the negated aligned position, passing true, regardless of the bounds given
            /// at dump time.
            /// </summary>
            public SnapOperation PlotMatch(int x, int y)
            {
                _dump = (visual, bounds) => visual.DrawRectangleWidthCorners(-x, -y, _width, _height, true);
                return this;
            }

            /// <summary>
            /// Draws at the negated left and top of the bounds passed to Dump, passing false.
            /// </summary>
            public SnapOperation Plot()
            {
                _dump = (visual, bounds) => visual.DrawRectangleWidthCorners(-bounds.Left, -bounds.Top, _width, _height, false);
                return this;
            }

            /// <summary>
            /// Runs the stored drawing action with the computed new bounds, if one was set.
            /// </summary>
            public void Dump(IOSDockingVisual visual, Bounds newBounds)
            {
                if (_dump != null)
                {
                    _dump(visual, newBounds);
                }
            }
        }

        #endregion // Operation
    }
}
