/*
 * Snaps navigation and action buttons to the left or right inner edge of a Header while they are
 * being moved. TryInitialize accepts only Left|Top moves of those button types that are outside
 * repeaters and have a content element. The Snap records every Header node passed to
 * SiblingOrAncestorVisited. CollectOperations then builds a left and a right candidate rectangle
 * per header and drops sides taken by other buttons or excluded by the button's direction. It
 * stores a matched Left/Top block when the dragged rectangle overlaps a candidate, or else a None
 * operation that only draws the candidate. Plot draws every stored operation, and CommitOperations
 * moves the button after its header and fixes its height.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.IOS.Model;
using NavigationButtonIOS7 = Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
    public class IOSDockingButtons : SnapProviderBase
    {
        private class Snap : SnapBase
        {
            private readonly SnapContainerGeometryHelper _container;
            private readonly Content _content;
            /// <summary>
            /// Header nodes in visiting order; null when none was seen, in which case
            /// CollectOperations stores nothing.
            /// </summary>
            private Collection<DataObjectTreeNode> _targets;

            public Snap(Content content, DataObjectTreeNode targetNode, Bounds unconstrainedBounds)
                : base(targetNode, unconstrainedBounds)
            {
                _content = content;
                _container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
            }

            /// <summary>
            /// Records every Header among the visited nodes and ignores all other nodes.
            /// </summary>
            public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
            {
                if (siblingOrAncestor.Model is Header)
                {
                    if (_targets == null)
                    {
                        _targets = new Collection<DataObjectTreeNode>() { siblingOrAncestor };
                    }
                    else
                    {
                        _targets.Add(siblingOrAncestor);
                    }
                }
            }

            /// <summary>
            /// Every stored operation, and every operation in each block, is dumped, so all
            /// candidates are drawn, not just the first.
            /// </summary>
            public override void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas)
            {
                var visual = new IOSDockingVisual(TargetNode.Parent.Bounds, canvas);

                foreach (var operation in operations)
                {
                    var block = operation as SnapOperationBlock;

                    if (block != null)
                    {
                        foreach (var op in block.Operations)
                        {
                            var iosOperaiton = (Operation)op;
                            iosOperaiton.Dump(visual, computedNewBounds);
                        }

                        continue;
                    }

                    var iosOperation = ((Operation)operation);
                    iosOperation.Dump(visual, computedNewBounds);
                }
            }

            /// <summary>
            /// Only blocks are acted on. The first operation of each block, the Left one, applies
            /// the reorder and height change, while None operations stored outside blocks are
            /// ignored.
            /// </summary>
            public override void CommitOperations(ICollection<ISnapOperation> operations, Bounds computedNewBounds, Func<DataObject, DataObjectTreeNode> nodeResolver)
            {
                foreach (var operation in operations)
                {
                    var block = operation as SnapOperationBlock;

                    if (block != null)
                    {
                        ((Operation)block.Operations[0]).AdjustZIndexAndHeight(TargetNode, computedNewBounds);
                    }
                }
            }

            protected override void CollectOperations()
            {
                if (_targets == null)
                {
                    return;
                }

                Rect actualRect = _container.MakeAbsoluteRect(UnconstrainedBounds);
                var navigationButton = TargetNode.Model as NavigationButton;
                // Action buttons may use both sides. A navigation button may use only the side
                // matching its Direction, and neither side for any other direction.
                bool leftListen = navigationButton == null || navigationButton.Direction == NavigationButtonDirection.Left;
                bool rightListen = navigationButton == null || navigationButton.Direction == NavigationButtonDirection.Right;

                for (int i = 0; i < _targets.Count; i++)
                {
                    var target = _targets[i];
                    // Padding and height depend only on the dragged button's model and the page
                    // orientation, not on the header.
                    int targetTopPadding = GetTargeTopPadding(TargetNode.Model);
                    int targetHeight = GetTargetHeight(TargetNode.Model);

                    // Calculate possible snap targets for left and right border
                    // Subtract 5 from insets since it is default snap left and top padding
                    Rect leftRect = new Rect(target.Bounds.Left + 5, target.Bounds.Top + targetTopPadding, UnconstrainedBounds.Width, targetHeight);
                    // For example, take a header at Left 0, Right 320 and Top 20, a 60-wide
                    // button, portrait padding 8 and height 30. The left rectangle is at 5,28 with
                    // size 60×30, and the right one starts at 320 − 5 − 60 = 255.
                    Rect rightRect = new Rect(target.Bounds.Right - 5 - UnconstrainedBounds.Width, target.Bounds.Top + targetTopPadding, UnconstrainedBounds.Width, targetHeight);

                    // Create possible actions
                    bool left = leftListen;
                    bool right = rightListen;
                    // Both flags start from the direction rules and can only be cleared.
                    CheckAvailability(target, leftRect, rightRect, ref left, ref right);

                    if (left)
                        AddOperations(
                            targetHeight,
                            leftRect,
                            _container.MakeRelative(leftRect),
                            actualRect,
                            target);

                    if (right)
                        AddOperations(
                            targetHeight,
                            rightRect,
                            _container.MakeRelative(rightRect),
                            actualRect,
                            target);
                }
            }

            /// <summary>
            /// Clears a side when any other navigation or action button among the header's siblings
            /// overlaps that side's rectangle, and stops early once both sides are cleared. The
            /// dragged button itself is skipped so it never blocks its own slot.
            /// </summary>
            private void CheckAvailability(DataObjectTreeNode node, Rect leftRect, Rect rightRect, ref bool left, ref bool right)
            {
                var sibilings = node.Parent.Children; // All sibilings, including the one being examined. 

                for (int i = 0; i < sibilings.Count; i++)
                {
                    var sibiling = sibilings[i];

                    if (sibiling == TargetNode)
                    {
                        continue;
                    }

                    if (sibiling.Model is NavigationButton || sibiling.Model is Model.ActionButton)
                    {
                        left &= !sibiling.Bounds.OverlapsWith(leftRect);
                        right &= !sibiling.Bounds.OverlapsWith(rightRect);
                    }

                    if (!left && !right)
                    {
                        break;
                    }
                }
            }

            /// <summary>
            /// Overlap with the candidate produces a Left/Top block with the candidate's
            /// parent-relative position as values and the distances to its corner as magnitudes;
            /// the Top operation draws it as a match. Without overlap, a None operation only draws
            /// the candidate as a non-match.
            /// </summary>
            private void AddOperations(int targetHeight, Rect targetAbsoluteRect, Rect targetRelativeRect, Rect currentRect, DataObjectTreeNode targetHeader)
            {
                if (currentRect.OverlapsWith(targetAbsoluteRect))
                {
                    double leftDiff = Math.Abs(currentRect.Left - targetAbsoluteRect.Left);
                    double topDiff = Math.Abs(currentRect.Top - targetAbsoluteRect.Top);

                    var block = new SnapOperationBlock(new SnapOperation[] {
                        
                        new Operation(targetHeight, SnapOperation.Target.Left, (int)targetRelativeRect.Left, leftDiff, targetHeader), 
                        new Operation(targetHeight, SnapOperation.Target.Top, (int)targetRelativeRect.Top, topDiff, targetHeader).Plot((int)targetAbsoluteRect.Left, (int)targetAbsoluteRect.Top, true) 
                    });


                    StoreOperationBlock(block);
                }
                else
                {
                    StoreOperation(new Operation(targetHeight, SnapOperation.Target.None, 0, 0, targetHeader).Plot((int)targetAbsoluteRect.Left, (int)targetAbsoluteRect.Top, false));
                }
            }

            /// <summary>
            /// iOS 7 navigation buttons are 22 high; other buttons are 30, or 24 on a landscape
            /// iPhone. AdjustZIndexAndHeight later checks for the value 24.
            /// </summary>
            private int GetTargetHeight(DataObject model)
            {
                if (model is NavigationButtonIOS7)
                {
                    return 22;
                }
                else
                {
                    if (!IOSDockingHelper.IsIPhoneLandscape(_content.ParentElement as Page))
                    {
                        return 30; // Default height for all other controls
                    }
                    else
                    {
                        return 24;
                    }
                }
            }
            /// <summary>
            /// Offset from the header's top: 12 or 6 for iOS 7 navigation buttons and 8 or 5 for
            /// others, with the smaller value on a landscape iPhone.
            /// </summary>
            private int GetTargeTopPadding(DataObject model)
            {
                if (model is NavigationButtonIOS7)
                {
                    return IOSDockingHelper.IsIPhoneLandscape(_content.ParentElement as Page) ? 6 : 12;
                }
                else
                {
                    return IOSDockingHelper.IsIPhoneLandscape(_content.ParentElement as Page) ? 5 : 8;

                }
            }
        }

        private class Operation : SnapOperation
        {
            private readonly DataObjectTreeNode _targetHeader;
            private readonly int _height;
            public Operation(int height, Target targetType, int targetValue, double magnitude, DataObjectTreeNode targetHeader)
                : base(targetType, targetValue, magnitude)
            {
                _targetHeader = targetHeader;
                _height = height;
            }

            /// <summary>
            /// Assumes the header's parent is a Panel and the dragged model is a Control; the casts
            /// throw otherwise.
            /// </summary>
            public void AdjustZIndexAndHeight(DataObjectTreeNode target, Bounds compuetedNewBounds)
            {
                var header = (Header)_targetHeader.Model;
                var panel = (Panel)header.ParentControl;
                var matchingControl = (Control)target.Model;

                if (matchingControl.ParentControl == panel)
                {
                    int headerIndex = panel.Children.IndexOf(header);
                    int targetIndex = panel.Children.IndexOf(matchingControl);

                    // Moves the control to just after the header in the panel's children. From
                    // [button, x, header], removing index 0 shifts the header to 1, and inserting
                    // at 2 gives [x, header, button].
                    if (targetIndex < headerIndex)
                    {
                        panel.Children.RemoveAt(targetIndex);
                        panel.Children.Insert(headerIndex, matchingControl);
                    }
                }
                var navigationButton = target.Model as NavigationButton;

                if (navigationButton != null)
                {
                    // Navigation buttons store only whether the landscape height applied; other
                    // controls are resized to the new width and the chosen height.
                    navigationButton.HeightForIphoneLandscape = _height == 24;
                }
                else
                {
                    matchingControl.SetBounds(matchingControl.GetBounds().ResizeTo(compuetedNewBounds.Width, _height));
                }
            }

            /// <summary>
            /// Set by Plot; Dump does nothing without it.
            /// </summary>
            private Action<IOSDockingVisual, Bounds> _dump;

            public void Dump(IOSDockingVisual visual, Bounds newBounds)
            {
                if (_dump != null)
                {
                    _dump(visual, newBounds);
                }
            }

            public Operation Plot(int left, int top, bool isMatch)
            {
                _dump = (visual, bounds) =>
                    {
                        // Draws the candidate relative to the new bounds, using their width and
                        // this operation's height.
                        visual.DrawRectangle(left - bounds.Left, top - bounds.Top, bounds.Width, _height, isMatch);
                    };


                return this;
            }
        }

        private const int IOS7NavigationtHeight = 22;
        private const int IOS7NavigationbuttonDefaultTopPadding = 12;
        private const int IOS7NavigationbuttonIPhoneLandscapeTopPadding = 6;
        private const int IPhoneLandscapeHeight = 24;
        private const int DefaultHeight = 30;
        private const int IPhoneLandscapeTopPadding = 5;
        private const int DefaultTopPadding = 8;
        /// <summary>
        /// TryInitialize requires exactly these parts, so only pure moves snap.
        /// </summary>
        private const BoundParts Acceptance = BoundParts.Left | BoundParts.Top;

        public override ISnap TryInitialize(
            DataObjectTreeNode elementBeingUpdated,
            BoundParts boundsPartsBeingUpdated,
            Bounds unconstrainedBounds,
            Point mousePosition)
        {
            // Dont subscribe for all controls since they should be top left aligned
            if (Acceptance != boundsPartsBeingUpdated || (!(elementBeingUpdated.Model is NavigationButton) && !(elementBeingUpdated.Model is Model.ActionButton)))
            {
                return null;
            }

            // Buttons inside a repeater are not docked.
            if (IOSDockingHelper.IsInsideRepeater(elementBeingUpdated))
            {
                return null;
            }

            var content = IOSDockingHelper.GetContent(elementBeingUpdated);

            if (content == null)
            {
                return null;
            }

            return new Snap(content, elementBeingUpdated, unconstrainedBounds);
        }
    }
}
