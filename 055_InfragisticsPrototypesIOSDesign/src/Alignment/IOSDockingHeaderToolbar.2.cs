using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.IOS.Design.ControlInitializing;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Coordinates = System.Windows.Point;
using Coordinate = System.Double;
using Ds = Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
    /// <summary>
    /// Drag operations for IOS Header/Toolbar elements, implements SnapProvider for Header and Toolbar types.
    /// </summary>
    public class IOSDockingHeaderToolbar : SnapProviderBase
    {
        /// <summary>
        /// When Ipad landscape is supported, the minimum length for the container has to
        /// be set, so new element cannot be docked there
        /// </summary>
        private const int MinIPadRightPartWidth = 300;

        /// <summary>
        /// What bound parts will we support (Left, Top, Right, Bottom - the element is moved)
        /// </summary>
        private const BoundParts Acceptance = BoundParts.Left | BoundParts.Top | BoundParts.Right | BoundParts.Bottom;

        /// <summary>
        /// This implementation, that will serve as a strategy for creation of the snapings for 
        /// Header and Toolbar elements.
        /// </summary>
        /// <param name="elementBeingUpdated">Currtently updated elements parent</param>
        /// <param name="boundsPartsBeingUpdated">Xes being drag</param>
        /// <param name="unconstrainedBounds">Where we are being dragged</param>
        /// <param name="mousePosition">Relative mouse position when drag happened</param>
        /// <returns>
        /// A Snap if we can provide points where we would like to align
        /// </returns>
        public override ISnap TryInitialize(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Coordinates mousePosition)
        {
            // Only a whole-element move, where all four edges shift together, is handled; a resize
            // from any single edge gets no docking snap.
            if (Acceptance != boundsPartsBeingUpdated)
            {
                return null;
            }

            // Headers and toolbars inside a list item repeat per row and are never offered docking
            // areas.
            if (IOSDockingHelper.IsInsideRepeater(elementBeingUpdated))
            {
                return null;
            }

            // The snap acts on the header or toolbar itself, so when a group is dragged this is
            // swapped for the matching child found by CheckGroup.
            var rules = elementBeingUpdated;
            // The DataObjectTreeNode of the header or panel containing header and toolbar
            if (elementBeingUpdated.Model != null && !(elementBeingUpdated.Model is Header) &&
                !(elementBeingUpdated.Model is Toolbar))
            {
                bool res;
                // DataObjectTreeNode of the header/toolbar
                Ds.DataObjectTreeNode targetControlNode = null;
                // A selected element that is neither header, toolbar nor group gets no snap.
                var group = elementBeingUpdated.Model as Group;
                if (group == null)
                {
                    return null;
                }

                // The group qualifies only when its first header or toolbar child has exactly the
                // group's bounds, so the group is just a wrapper around it.
                res = this.CheckGroup(elementBeingUpdated, out targetControlNode);
                if (!res)
                {
                    return null;
                }

                rules = targetControlNode;
            }

            return this.CreateSnap(elementBeingUpdated, unconstrainedBounds, rules);
        }

        /// <summary>
        /// This method provides IOS Header/Toolbar snapping for multiselect
        /// </summary>
        /// <param name="elementBeingUpdated">Currtently updated elements parent</param>
        /// <param name="boundsPartsBeingUpdated">Xes being drag</param>
        /// <param name="unconstrainedBounds">Where we are being dragged</param>
        /// <param name="mousePosition">Relative mouse position when drag happened</param>
        /// <param name="models">List of the models that are part of the drag</param>
        /// <param name="toNode">Function to pairing models with tree nodes</param>
        /// <returns>
        /// A Snap if we can provide points where we would like to align
        /// </returns>
        public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Coordinates mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode)
        {
            // As in the single case, only a full move is accepted; the repeater check happens per
            // selected header or toolbar in CheckMultipleSelection.
            if (Acceptance != boundsPartsBeingUpdated)
            {
                return null;
            }

            bool res;
            // DataObjectTreeNode of the Header or the Toolbar in case there was found
            // header or toolbar in the selection they would be the target of the drag
            Ds.DataObjectTreeNode targetControlNode = null;
            // The drag target becomes the header or toolbar found in the selection, not
            // elementBeingUpdated.
            res = this.CheckMultipleSelection(unconstrainedBounds, models, toNode, out targetControlNode);
            if (!res)
            {
                return null;
            }

            return this.CreateSnap(elementBeingUpdated, unconstrainedBounds, targetControlNode);
        }

        /// <summary>
        /// Creates a Snap that will return the provided snap opersations for a target.
        /// </summary>
        /// <param name="elementBeingUpdated">Currtently updated elements parent</param>
        /// <param name="unconstrainedBounds">Where we are being dragged</param>
        /// <param name="targetControl">This might be Header or Toolbar element, this is the target which container we are updating</param>
        /// <returns>
        /// A Snap if provider is able to create snap, null otherwise
        /// </returns>
        private Snap CreateSnap(DataObjectTreeNode elementBeingUpdated, Bounds unconstrainedBounds, Ds.DataObjectTreeNode targetControl)
        {
            var content = IOSDockingHelper.GetContent(elementBeingUpdated);
            if (content == null)
            {
                return null;
            }

            // Docking is offered only while the content is not scrolled horizontally, that is when
            // its width equals the viewbox width.
            if (content.Width != content.Viewbox.ActualSize.Width)
            {
                return null;
            }

            // A toolbar docks to the content bottom, so the content height must also match the
            // viewbox height; a header docks at the top and skips this check.
            if (targetControl.Model is Toolbar)
            {
                if (content.Viewbox.ActualSize.Height != content.Height)
                {
                    return null;
                }
            }

            // The snap geometry is built from the parent bounds of elementBeingUpdated, while the
            // resize is applied to targetControl.
            return new Snap(content, elementBeingUpdated, unconstrainedBounds, targetControl);
        }

        /// <summary>
        /// Checks if there is a header or toolbar in the multiselection and assign the
        /// targetControl with the tree node of the element
        /// </summary>
        /// <param name="bounds">
        /// Bounds rectangle of the multiselection
        /// </param>
        /// <param name="models">
        /// the list of the models to check
        /// </param>
        /// <param name="toNode">
        /// Function to pairing models with tree nodes
        /// </param>
        /// <param name="targetControl">
        /// If element is found assign with the header or toolbar DataObjectTreeNode
        /// </param>
        /// <returns>
        /// true if there is compatible element with the header or toolbar, false otherwise
        /// </returns>
        private bool CheckMultipleSelection(Bounds bounds, IEnumerable<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode, out Ds.DataObjectTreeNode targetControl)
        {
            targetControl = null;
            // Only the first header or toolbar met in the selection decides; later ones are
            // ignored even if they would match.
            foreach (var model in models)
            {
                if (model is Header || model is Toolbar)
                {
                    targetControl = toNode(model);
                    // The selection counts only when that element alone spans the whole selection
                    // bounds, so nothing else widens the drag.
                    return targetControl.Bounds.Width == bounds.Width && targetControl.Bounds.Height == bounds.Height
                        && !IOSDockingHelper.IsInsideRepeater(targetControl);
                }
            }

            // Empty selections, or ones with no header or toolbar, give false and leave
            // targetControl null.
            return false;
        }

        /// <summary>
        /// Checks if the group is consisting of header or toolbar, that is match the size of it
        /// </summary>
        /// <param name="elementBeingUpdated">Currtently updated elements parent</param>
        /// <param name="targetControl">If element is found assign with the header or toolbar DataObjectTreeNode</param>
        /// <returns>true if there is, false otherwise</returns>
        private bool CheckGroup(Ds.DataObjectTreeNode elementBeingUpdated, out Ds.DataObjectTreeNode targetControl)
        {
            targetControl = null;
            for (int i = 0; i < elementBeingUpdated.Children.Count; i++)
            {
                var child = elementBeingUpdated.Children[i];
                if (child.Model is Header || child.Model is Toolbar)
                {
                    targetControl = child;
                    // Children are scanned in order and the first header or toolbar ends the
                    // search, even when its bounds do not match the group.
                    return child.Bounds == elementBeingUpdated.Bounds;
                }
            }

            return false;
        }

        private class Snap : SnapBase
        {
            /// <summary>
            /// IVisualControl container of the visual controls (header or toolbar)
            /// </summary>
            private readonly Content _content;

            /// <summary>
            /// Target (header or toolbar) Treenode
            /// </summary>
            private readonly Ds.DataObjectTreeNode _targetControl;

            /// <summary>
            /// Constraints Bounds rectangle
            /// </summary>
            private readonly Ds.Alignment.SnapContainerGeometryHelper _container;

            /// <summary>
            /// Boolean value to indicate if we are ready to support
            /// docking not only bottom/top but also side by side
            /// </summary>
            private readonly bool _supports2Areas;

            /// <summary>
            /// Data type used to check for sibling compatibility
            /// </summary>
            private readonly DataType _targetType;

            /// <summary>
            /// When dropping in the right area remember the other
            /// compatible element that is docked there
            /// </summary>
            private DataObjectTreeNode _otherDockedControl;

            /// <summary>
            /// Visited siblings that have the same data type as the target
            /// </summary>
            private Collection<Ds.DataObjectTreeNode> _targets;

            /// <summary>
            /// Intitialize a new instance of snap class
            /// </summary>
            /// <param name="content">Container of the visual controls (header or toolbar)</param>
            /// <param name="targetNode">Tree node being updated</param>
            /// <param name="unconstrainedBounds">Constraints Bounds rectangle</param>
            /// <param name="targetControl">Target (header or toolbar) Treenode</param>
            public Snap(Content content, DataObjectTreeNode targetNode, Bounds unconstrainedBounds, Ds.DataObjectTreeNode targetControl)
                : base(targetNode, unconstrainedBounds)
            {
                _targetControl = targetControl;
                _container = new Ds.Alignment.SnapContainerGeometryHelper(targetNode.Parent.Bounds);
                _content = content;
                // The cast assumes the content's parent element is a Page; side-by-side docking is
                // enabled only on an iPad device.
                _supports2Areas = ((Page)_content.ParentElement).Device.IsIpad;
                _targetType = targetControl.Model.GetDataType();
            }

            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                // On other devices siblings are never collected, so DropAreaIsEmpty always reports
                // an empty area.
                if (!_supports2Areas)
                {
                    return;
                }

                // Only siblings of the same data type as the target, headers with headers and
                // toolbars with toolbars, can share a docking row.
                if (siblingOrAncestor.Model.GetDataType() == this._targetType)
                {
                    if (this._targets == null)
                    {
                        this._targets = new Collection<Ds.DataObjectTreeNode> { siblingOrAncestor };
                    }
                    else
                    {
                        this._targets.Add(siblingOrAncestor);
                    }
                }
            }

            /// <summary>
            /// Draws rectangles representing docking areas (see IOSDockingVisual)
            /// </summary>
            /// <param name="operations">Snaping operations that would be used to position the tree node</param>
            /// <param name="computedNewBounds">Where in the new bounds</param>
            /// <param name="canvas">Drawing area</param>
            /// <returns>
            /// Method doesn't return any value
            /// </returns>
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
            {
                // Operations inside a block and standalone operations are both drawn; only
                // operations that had PlotMatch or Plot called draw anything.
                var visual = new IOSDockingVisual(this.TargetNode.Parent.Bounds, canvas);
                foreach (var o in operations)
                {
                    var block = o as SnapOperationBlock;
                    if (block != null)
                    {
                        foreach (var op in block.Operations)
                        {
                            var operation = (Operation)op;
                            operation.Dump(visual, computedNewBounds);
                        }
                    }
                    else
                    {
                        var operation = ((Operation)o);
                        operation.Dump(visual, computedNewBounds);
                    }
                }
            }

            /// <summary>
            /// Commit operation, called on OnTranslateMouseMove, moves and sets with according to the calculated snapings.
            /// </summary>
            /// <param name="operations">Snaping operations that would be used to position the tree node</param>
            /// <param name="computedNewBounds">Where in the new bounds</param>
            /// <param name="nodeResolver">Node resolver function, not used for this implementation</param>
            /// <returns>
            /// Method doesn't return any value
            /// </returns>
            public override void CommitOperations(ICollection<ISnapOperation> operations, Bounds computedNewBounds, Func<DataObject, DataObjectTreeNode> nodeResolver)
            {
                foreach (var o in operations)
                {
                    var block = o as SnapOperationBlock;
                    if (block != null)
                    {
                        // Coordinates the block has no operation for stay at zero.
                        double x = 0d, y = 0d;
                        foreach (var op in block.Operations)
                        {
                            var operation = (Operation)op;
                            if (operation.TargetType == SnapOperation.Target.X)
                            {
                                x = operation.TargetValue;
                            }
                            else if (operation.TargetType == SnapOperation.Target.Y)
                            {
                                y = operation.TargetValue;
                            }
                        }

                        // The neighbour is resized only while it still spans the full content
                        // width, meaning it was docked alone before this drop; when it is already
                        // narrower it keeps its size.
                        DataObjectTreeNode otherDockedControl =
                            this._otherDockedControl != null && this._otherDockedControl.Bounds.Width == this._content.Width ? this._otherDockedControl : null;

                        ((Operation)block.Operations[0]).AdjustBounds(this._targetControl, computedNewBounds, x, y, otherDockedControl);
                    }
                }

                // The font size is reset for a header only; this checks the dragged node, which is
                // the group and not the header when a group is moved.
                var header = this.TargetNode.Model as Header;
                if (header != null)
                {
                    HeaderInitializingActions.SetDefaultFontSize(header, ((Page)_content.ParentElement).Device, true);
                }
            }

            /// <summary>
            ///  In this provider we have only one base operation that can be
            ///  performed, either drag (vertically) near Header/Toolbar (same type) up or
            ///  drag down, in this case collect DropPositions
            ///  In order to check if this is possible we have to be sure that the container
            ///  has extra space on the top/bottom so we subtract the target element
            ///  (element that is being updated, _targetControl property)
            /// </summary>
            protected override void CollectOperations()
            {
                Rect movedBounds = this._container.MakeAbsoluteRect(this.UnconstrainedBounds);
                Rect matchedBounds = movedBounds;
                bool isHeader = _targetControl.Model is Header;
                // Calculating the horizontal and vertical drop positions
                // vertical is 0 for a header, containerHeight - targetControlHeight otherwise
                int targetHeight = this.GetTargetHeight();
                // A header always drops at the content top; a toolbar drops at the bottom. For
                // example, content 1024 high with height 45 puts the toolbar top at 979.
                int dropTop = isHeader ? 0 : this._content.Height - targetHeight;
                double yMagnitude = System.Math.Abs(movedBounds.Top - dropTop);
                // dropTop is absolute within the container, and y is the same edge made relative
                // for the operation.
                int y = (int)this._container.MakeRelativeY(dropTop);
                // Check if we drop on the top area if that is supported (such drop means, x=0)
                // and we need the maximum Right of the docked elements on the top and verticality occupied
                int dropLeft;
                // Besides the result, this stores any element already docked at the left of this
                // row into _otherDockedControl, which CommitOperations then resizes.
                bool isTopAreaEmpty = this.DropAreaIsEmpty(dropTop, out dropLeft);
                // When iphone drop is always going to be on the top area
                bool supportDropOnTopArea = !_supports2Areas ? true : isTopAreaEmpty;

                // In case no elements are seen docked at the same Top part, or the docked
                // element takes the full width, dropping on the left area is supported
                bool supportAllAreas = _supports2Areas && (isTopAreaEmpty || dropLeft == _content.Width);

                // Dropping on the right area needs enough free space beside the docked element
                bool supportDropOnRightArea = !supportDropOnTopArea && dropLeft < _content.Width - MinIPadRightPartWidth;

                double xMagnitude = System.Math.Abs(movedBounds.Left);
                bool matched = false;
                if (supportAllAreas)
                {
                    // Drop left or hover left area
                    matchedBounds = new Rect(0, dropTop, 320, movedBounds.Height);
                    if (movedBounds.OverlapsWith(matchedBounds))
                    {
                        // A left match suppresses the full-width top area below, so the two areas
                        // never both produce an operation block.
                        matched = true;
                        var left = (int)_container.MakeRelativeX(matchedBounds.Left);
                        var block = new SnapOperationBlock(
                            10,
                            new Operation((int)matchedBounds.Width, targetHeight, SnapOperation.Target.X, left, xMagnitude),
                            new Operation((int)matchedBounds.Width, targetHeight, SnapOperation.Target.Y, y, yMagnitude).PlotMatch((int)this._container.ContainerBounds.Left, (int)this._container.ContainerBounds.Top));
                        // The block priority is 10, and matching X and Y are grouped so the
                        // element moves in both axes together.
                        this.StoreOperationBlock(block);
                    }
                    else
                    {
                        // when not it is snaping but not matched vertically (this has no significance, since no operation block will run)
                        this.StoreOperation(new Operation((int)matchedBounds.Width - 10, targetHeight - 10, SnapOperation.Target.All, 0, 0).Plot(5, dropTop + 5));
                    }
                }

                // Dropping right area
                if (supportDropOnRightArea)
                {
                    var topRange = dropLeft;

                    // Drop right
                    matchedBounds = new Rect(topRange + 1, dropTop, _content.Width - (topRange + 1), movedBounds.Height);
                    if (movedBounds.OverlapsWith(matchedBounds))
                    {
                        // Here X distance is measured from the area's left edge, not from zero as
                        // for the other areas.
                        xMagnitude = System.Math.Abs(movedBounds.Left - matchedBounds.Left);
                        var left = (int)_container.MakeRelativeX(matchedBounds.Left);
                        var block = new SnapOperationBlock(
                            10,
                            new Operation((int)matchedBounds.Width, targetHeight, SnapOperation.Target.X, left, xMagnitude),
                            new Operation((int)matchedBounds.Width, targetHeight, SnapOperation.Target.Y, y, yMagnitude).PlotMatch((int)this._container.ContainerBounds.Left, (int)this._container.ContainerBounds.Top));
                        this.StoreOperationBlock(block);
                    }
                    else
                    {
                        // when not it is snaping but not matched vertically (this has no significance, since no operation block will run)
                        this.StoreOperation(new Operation((int)matchedBounds.Width, targetHeight, SnapOperation.Target.All, 0, 0).Plot((int)matchedBounds.Left, dropTop));
                    }
                }
                
                // The full-width area is used only when no left match occurred; a right match does
                // not suppress it, yet the full area is already off whenever the right area is on.
                if (!matched)
                {
                    if (supportDropOnTopArea)
                    {
                        // Supporting top area
                        // Dropping on the full top area
                        // Destination dropZone => matched while dragging

                        matchedBounds = new Rect(0, dropTop, _content.Width, movedBounds.Height);
                        if (movedBounds.OverlapsWith(matchedBounds))
                        {
                            var left = (int)_container.MakeRelativeX(matchedBounds.Left);
                            var block = new SnapOperationBlock(
                                10,
                                new Operation(_content.Width, targetHeight, SnapOperation.Target.X, left, xMagnitude),
                                new Operation(_content.Width, targetHeight, SnapOperation.Target.Y, y, yMagnitude).PlotMatch((int)this._container.ContainerBounds.Left, (int)this._container.ContainerBounds.Top));
                            this.StoreOperationBlock(block);
                        }
                        else
                        {
                            // when not it is snaping but not matched vertically (this has no significance, since no operation block will run)
                            this.StoreOperation(new Operation(_content.Width, targetHeight, SnapOperation.Target.All, 0, 0).Plot(0, dropTop));
                        }
                    }
                }
            }

            /// <summary>
            /// For the cases of dropping on the top area, there might be already docked
            /// elements (these are toolbars - height 45 for ipad and height 33 for iphone)
            /// </summary>
            /// <param name="top">Dropping position top</param>
            /// <param name="right">Right edge of the element already docked at the left of the area, 0 if there is none</param>
            /// <returns>true if no element is docked at the left of the area, false otherwise</returns>
            private bool DropAreaIsEmpty(int top, out int right)
            {
                right = 0;
                if (this._targets == null)
                {
                    return true;
                }

                for (int i = 0; i < this._targets.Count; i++)
                {
                    var targetRect = this._targets[i].Bounds;
                    // An element counts as docked only when it sits exactly at the drop top and at
                    // left 0; exact double equality is required.
                    if (targetRect.Top == top && targetRect.Left == 0)
                    {
                        this._otherDockedControl = this._targets[i];
                        right = (int)targetRect.Right;
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Returns 33 when an iPhone is in Landscape position, 45 otherwise
            /// </summary>
            /// <returns>Target height</returns>
            private int GetTargetHeight()
            {
                // The heights are fixed at 33 for iPhone landscape and 45 for every other case,
                // iPad included.
                return IOSDockingHelper.IsIPhoneLandscape(this._content.ParentElement as Page) ? 33 : 45;
            }
        }

        /// <summary>
        /// Docking operation
        /// </summary>
        private class Operation : SnapOperation
        {
            /// <summary>
            /// Dropping area width
            /// </summary>
            private readonly int _width;

            /// <summary>
            /// Dropping area height
            /// </summary>
            private readonly int _height;

            /// <summary>
            /// This action is cneated in case of match (the draged element
            /// is over the area) or no match (the otherwise) and draws the area
            /// </summary>
            private System.Action<IOSDockingVisual, Bounds> _dump;

            /// <summary>
            /// Create a new instance of the Operation class
            /// </summary>
            /// <param name="width">Dropping area width</param>
            /// <param name="height">Dropping area height</param>
            /// <param name="targetType">Whether to move X, Y, or both together</param>
            /// <param name="targetValue">The new position of X, Y, or both together.If this value is computed, magnitude will the amount to move relative to the minimum or maximum of the computed position.</param>
            /// <param name="magnitude">If this value is computed, magnitude will the amount to move relative to the minimum or maximum of the computed position..</param>
            public Operation(int width, int height, Target targetType, int targetValue, Coordinate magnitude)
                : base(targetType, targetValue, magnitude)
            {
                _height = height;
                _width = width;
            }

            /// <summary>
            /// Call the _dump delegate (in an operation block only some of the
            /// operations have a _dump set, this is the reason for the null check)
            /// </summary>
            /// <param name="visual">Visual area where doing the drawing</param>
            /// <param name="newBounds">Calculated position</param>
            public void Dump(IOSDockingVisual visual, Bounds newBounds)
            {
                if (this._dump != null)
                {
                    this._dump(visual, newBounds);
                }
            }

            /// <summary>
            /// In cases we need only match the draging area
            /// </summary>
            /// <param name="x">Position X</param>
            /// <param name="y">Position Y</param>
            /// <returns>Method always returns Operation type</returns>
            public Operation PlotMatch(int x, int y)
            {
                this._dump = (visual, bounds) =>
                {
                    // The match rectangle draws at fixed container coordinates, ignoring the
                    // bounds that are passed in.
                    visual.DrawRectangle(x, y, _width, _height, true);
                };
                return this;
            }

            /// <summary>
            /// Draws the area relative to the bounds passed to the dumping delagate.
            /// </summary>
            /// <param name="left">Area left position</param>
            /// <param name="top">Area top position</param>
            /// <returns>Method always returns Operation type</returns>
            public Operation Plot(int left, int top)
            {
                // Hint rectangles are offset by the computed new bounds, so they are drawn
                // relative to the dragged element.
                this._dump = (visual, bounds) => visual.DrawRectangle(left - bounds.Left, top - bounds.Top, _width, _height, false);
                return this;
            }

            /// <summary>
            /// Adjust the target dropping bounds
            /// </summary>
            /// <param name="target">Target (header or toolbar) Treenode</param>
            /// <param name="computedNewBounds">Calculated position</param>
            /// <param name="x">Calculated left replacment position</param>
            /// <param name="y">Calculated top replacment position</param>
            /// <param name="otherDockedControl">In case there is another element
            /// that is already docked on the same area, so they have to be adjust both</param>
            public void AdjustBounds(DataObjectTreeNode target, Bounds computedNewBounds, double x, double y, DataObjectTreeNode otherDockedControl)
            {
                var controlBeingUpdated = (Control)target.Model;
                // The target takes the area size, for example 320 by 45 in the left area, and then
                // moves by the distance from the computed position to the snapped x and y.
                var finalBounds = controlBeingUpdated.GetBounds().ResizeTo(this._width, this._height);
                finalBounds = finalBounds.Move((int)x - computedNewBounds.Left, (int)y - computedNewBounds.Top);
                controlBeingUpdated.SetBounds(finalBounds);

                if (otherDockedControl != null)
                {
                    controlBeingUpdated = (Control)otherDockedControl.Model;

                    finalBounds = controlBeingUpdated.GetBounds();
                    // The neighbour gets the leftover width less a one unit gap. For example, a
                    // 768 wide element beside a 320 wide drop becomes 447 wide and moves right by
                    // 321.
                    finalBounds = finalBounds.ResizeTo((int)otherDockedControl.Bounds.Width - this._width - 1, this._height);
                    finalBounds = finalBounds.Move(this._width + 1, 0);
                    controlBeingUpdated.SetBounds(finalBounds);
                }
            }
        }
    }
}
