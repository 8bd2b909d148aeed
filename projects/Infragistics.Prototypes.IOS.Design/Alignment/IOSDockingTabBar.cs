/*
 * Offers a snap that docks an iOS TabBar to a corner of its content while the bar is dragged.
 * TryInitialize accepts only a full move-and-resize of a TabBar whose bounds already equal the
 * content size, and returns a Snap. The Snap is disabled if a visited sibling or ancestor TabBar
 * already fills the content at the origin. Otherwise CollectOperations asks IOSDockingHelper for a
 * corner, Plot draws the result through IOSDockingVisual, and CommitOperations uses the corner
 * stored by CollectOperations to resize the bar and move fully covered siblings into its selected
 * item's content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
	public class IOSDockingTabBar : SnapProviderBase
    {
        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, System.Windows.Point mousePosition)
        {

            // ensure this is the kind of resizing we can manage
            const BoundParts Acceptance = BoundParts.LocationX | BoundParts.LocationY | BoundParts.Width | BoundParts.Height;
            // The updated parts must equal all four flags exactly, so a change of only the width
            // or only the location returns null.
            if (Acceptance != boundsPartsBeingUpdated || !(elementBeingUpdated.Model is TabBar))
            {
                return null;
            }

            // make sure we canibtain content
            Content content = IOSDockingHelper.GetContent(elementBeingUpdated);
            if (content == null)
            {
                return null;
            }

            // ensure this is only one docked item on the content's root level
            Dimensions contentSize = content.Viewbox.ActualSize;
            // Both the viewbox's actual size and the dragged bounds must match the content size,
            // so the snap is offered only when the bar is as large as the content; for example,
            // 320x46 bounds on 320x480 content returns null.
            if (contentSize.Width != content.Width || content.Viewbox.ActualSize.Height != content.Height || unconstrainedBounds.Width != content.Width || unconstrainedBounds.Height != content.Height)
            {
                return null;
            }

            // ok.
            return new Snap(content, elementBeingUpdated, unconstrainedBounds);
        }

        // height of the tab bar
        private const int TabBarHeight = 46;

        /// <summary>
        /// Holds the per-drag state: the content, coordinate conversion against the parent's
        /// bounds, whether another docked bar exists, and the corner chosen by CollectOperations.
        /// </summary>
        private class Snap : SnapBase
        {
            public Snap(Content content, DataObjectTreeNode targetNode, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                _content = content;
                _container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
            }

            /// <summary>
            /// The flag only ever goes from false to true, so one matching TabBar disables
            /// plotting, collecting and committing for this Snap.
            /// </summary>
            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                if (_anotherDockedTabFound)
                    return;
                if (siblingOrAncestor.Model is TabBar)
                {
                    Rect bounds = siblingOrAncestor.Bounds;
                    bool left = (bounds.Left == 0);
                    bool top = (bounds.Top == 0);
                    bool widthMatches = (bounds.Width == _content.Width);
                    bool heightMatches = (bounds.Height == _content.Height);

                    // A match needs exact values, so a bar at (0,0) sized 320x480 in 320x480
                    // content counts, but the same bar at (0,1) does not.
                    _anotherDockedTabFound = (left && top && widthMatches && heightMatches);
                }
            }

            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
            {
                if (_anotherDockedTabFound)
                    return;
                // The visual subtracts the parent's left and top from every rectangle it draws.
                IOSDockingVisual plot = new IOSDockingVisual(TargetNode.Parent.Bounds, canvas);

                // we are choosing the first operation (all are indeed the same geometry operations as expected)
                ISnapOperation operation = operations.FirstOrDefault();
                if (operation != null)
                {
                    // dump all operations
                    SnapOperationBlock block = operation as SnapOperationBlock;
                    if (block != null)
                    {
                        foreach (Operation item in block.Operations)
                        {
                            item.Dump(plot, computedNewBounds);
                        }
                    }
                    else
                    {
                        ((Operation)operation).Dump(plot, computedNewBounds);
                    }
                }
            }

            public override void CommitOperations(ICollection<ISnapOperation> operations, Bounds computedNewBounds, Func<Infragistics.Models.Data.DataObject, DataObjectTreeNode> nodeResolver)
            {
                if (_anotherDockedTabFound)
                    return;

                // With no corner found, nothing is changed.
                if (_corner != IOSDockingHelper.Corner.None)
                {
                    // obtain tab bar
                    TabBar tabBar = (TabBar)TargetNode.Model;
                    
                    // resize it out destination
                    Bounds resizedBounds = tabBar.GetBounds().ResizeTo(_content.Width, _content.Height);
                    // The resized bounds are shifted by the container's relative origin minus the
                    // computed new left and top.
                    Bounds newBounds = resizedBounds.Move(
						(int)_container.MakeRelativeX(0) - computedNewBounds.Left, 
						(int)_container.MakeRelativeY(0) - computedNewBounds.Top);
                    tabBar.SetBounds(newBounds);

                    // now migrate all other items into the tabbar's selected content that are in the possible area
                    Rect otherAreaRect = new Rect(0, 0, _content.Width, _content.Height - TabBarHeight);

                    // take off those items from the other parents and place it into the content
                    Panel container = (Panel)tabBar.ParentControl;
                    // The area tested below is the content minus the bottom 46 units; with 320x480
                    // content it is 320x434, so a child whose bottom is 440 stays. After RemoveAt,
                    // i is decremented so the child that moves into slot i is not skipped.
                    for (int i = 0; i < container.Children.Count; i++)
                    {
                        Control child = container.Children[i];
                        if (child == tabBar)
                            continue;
                        // The resolver supplies the tree node whose bounds are used for the
                        // containment test.
                        DataObjectTreeNode node = nodeResolver(child);
                        Rect childRect = node.Bounds;
                        // test containment
                        if (childRect.Left >= otherAreaRect.Left &&
                            childRect.Top >= otherAreaRect.Top &&
                            childRect.Right <= otherAreaRect.Right &&
                            node.Bounds.Bottom <= otherAreaRect.Bottom)
                        {
                            // remove the child
                            container.Children.RemoveAt(i);

                            // appease the iterator
                            i--;

                            // append to current content
                            tabBar.SelectedItem.Content.Add((Control)node.Model);
                        }
                    }


                }
            }

            protected override void CollectOperations()
            {
                if (_anotherDockedTabFound)
                    return;
                // The docking helper works on absolute coordinates, while the stored operations
                // use parent-relative ones.
                Rect unconstrainedRect = _container.MakeAbsoluteRect(this.UnconstrainedBounds);
                Rect contentRectangle = new Rect(0, 0, _content.Width, _content.Height);

                double unconstrainedWidth;
                double unconstrainedHeight;
                int x, y;
                _corner = IOSDockingHelper.PerformCornerDocking(
                    unconstrainedRect,
                    contentRectangle,
                    out unconstrainedWidth, out unconstrainedHeight,
                    out x, out y
                    );

                if (_corner != IOSDockingHelper.Corner.None)
                {
                    int xRelativeToParent = (int)_container.MakeRelativeX(x), yRelativeToParent = (int)_container.MakeRelativeY(y);
                    // Only the Bottom operation gets a drawing callback, so when the block is
                    // plotted the Right operation draws nothing and a single matched rectangle is
                    // shown.
                    SnapOperationBlock block = new SnapOperationBlock((byte)10,
                        // dimensions
                        new Operation(_content.Width, _content.Height, SnapOperation.Target.Right, xRelativeToParent, unconstrainedWidth),
                        new Operation(_content.Width, _content.Height, SnapOperation.Target.Bottom, yRelativeToParent, unconstrainedHeight)
                            .PlotMatch(xRelativeToParent, yRelativeToParent)
                        );
                    StoreOperationBlock(block);
                }
                else
                {
                    // With no corner, a Target.None operation draws the content outline as a
                    // non-match at the negated left and top of the bounds passed to Plot.
                    StoreOperation(new Operation(_content.Width, _content.Height, SnapOperation.Target.None, 0, 0)
                        .Plot());
                }
            }

            private readonly Content _content;
            private readonly SnapContainerGeometryHelper _container;
            private bool _anotherDockedTabFound;
            /// <summary>
            /// Left at None until CollectOperations runs; CommitOperations reads it.
            /// </summary>
            IOSDockingHelper.Corner _corner;
        }
        /// <summary>
        /// Carries the content size plus a drawing callback set by PlotMatch or Plot; Dump does
        /// nothing when neither was called.
        /// </summary>
        private class Operation : SnapOperation
        {
            public Operation(int width, int height, SnapOperation.Target targetType, int targetValue, double magnitude)
                : base(targetType, targetValue, magnitude)
            {

                this._width = width;
                this._height = height;
            }

            public SnapOperation PlotMatch(int x, int y)
            {
                // The offsets are fixed when the operation is built and negated, so the rectangle
                // is drawn at (-x,-y).
                this._dump = (visual, bounds) => visual.DrawRectangleWidthCorners(-x, -y, this._width, this._height, true);
                return this;
            }

            public SnapOperation Plot()
            {
                // Unlike PlotMatch, the position comes from the bounds passed to Dump at draw
                // time.
                this._dump = (visual, bounds) => visual.DrawRectangleWidthCorners(-bounds.Left, -bounds.Top, this._width, this._height, false);
                return this;
            }

            public void Dump(IOSDockingVisual visual, Bounds newBounds)
            {
                if (this._dump != null)
                {
                    this._dump(visual, newBounds);
                }
            }

            private readonly int _height;
            private readonly int _width;
            private Action<IOSDockingVisual, Bounds> _dump;
        }
    }
}
