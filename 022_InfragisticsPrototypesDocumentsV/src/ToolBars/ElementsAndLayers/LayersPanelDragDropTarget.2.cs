/*
 * Lets the user drag the selected rows of a layers list box onto other rows, which moves their
 * model elements into another container or to another position. Pressing the left button on a row
 * that passes the drag rules captures the mouse and hooks move and capture-lost handlers. Each
 * later move hit-tests the row under the pointer and calls DrawDropIndicators. That method picks a
 * target container and a before-element from the pointer's height within the row, checks every
 * selected node against the drop rules, draws an insertion line and shows a popup describing the
 * move. Releasing the button runs DropItems inside an undo transaction when a valid target was
 * kept, and EndDrag then unhooks the handlers; _dropTarget and _beforeElementDropTarget carry the
 * decision from drawing to dropping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Controls.Design.Peers;
using Control = Infragistics.Prototypes.Model.Views.Control;
using Panel = Infragistics.Prototypes.Model.Views.Panel;


namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    public class LayersPanelDragDropTarget : ContentControl
    {
        /// <summary>
        /// Reused for every pointer move. When no valid target is found its end point is set to its
        /// start point, which leaves a zero-length line.
        /// </summary>
        protected readonly LineGeometry DropIndicator = new LineGeometry
        {
            StartPoint = new Point(0, 0),
            EndPoint = new Point(0, 0),
        };

        /// <summary>
        /// The single popup child. DrawDropIndicators rewrites its fields on each call instead of
        /// creating a new one.
        /// </summary>
        private readonly DragInfo _dragInfo = new DragInfo();
        /// <summary>
        /// Height in pixels of the bands at the top and bottom of a row. In a row 24 high, Y below
        /// 4 falls in the top band and Y above 20 in the bottom band.
        /// </summary>
        private const int OutsideItemMarginPixels = 4;

        public Popup DragPopup { get; private set; }
        public ObservableCollection<DataObjectTreeNode> Items { get; set; }
        public LayersPanel LayersPanel { get; set; }
        public EndElementsAndLayersDragTask EndElementsAndLayersDragTask { get; set; }

        /// <summary>
        /// Node that receives the dropped items. Null means there is no valid target, so releasing
        /// the button drops nothing.
        /// </summary>
        private DataObjectTreeNode _dropTarget;
        /// <summary>
        /// Sibling the dropped items are inserted before. Null makes DropItems append them at the
        /// end of the container.
        /// </summary>
        private DataObjectTreeNode _beforeElementDropTarget;
        /// <summary>
        /// Row that took mouse capture on button down. EndDrag unhooks its handlers and clears it.
        /// </summary>
        private ListBoxItem _mouseCapturedOnItem;
        /// <summary>
        /// Row last found under the pointer during a drag. It is used to send enter and leave
        /// calls, and to draw the indicator once the pointer has left every row.
        /// </summary>
        private LayersPanelListBoxItem _droppingInsideItem;

        /// <summary>
        /// Null when Content is not a LayersPanelListBox.
        /// </summary>
        protected LayersPanelListBox LayersPanelListBox { get { return Content as LayersPanelListBox; } }

        protected Canvas IndicatorContainer { get; private set; }
        protected Path InsertionIndicator { get; private set; }

        #region Item Drop Validation

        /// <summary>
        /// CanDropOver runs these in list order and stops at the first false, so a node passes only
        /// if every rule accepts it.
        /// </summary>
        private static readonly List<ICanDropRule> _DropRules = new List<ICanDropRule>
        {
            new ItemsControlOnlyAdmitsItems(),
            new ParentCannotBeDroppedToChildOrSelf(),
            new SharedPartItemCanOnlyBeMovedInsideTheSameSharedPart(),
            new SharedPartOnlyAcceptsNewlyCreatedItems(),
            new GroupsCannotBeDraggedInsideGroups(),
            new ItemTypeParentCanOnlyBeAddedToCurrentParent(),
            new ItemCannotBeDroppedOnTemplateOrLayerWhenEditingTemplate(),
            new AnnotationsCantBemovedToContentLayerAndContentCantBeMovedToAnnotationLayer(),
            new ItemCannotBeDroppedInAnotherParent(),
            new CompositeControlsCanOnlyBeMovedTogether(),
        };

        /// <summary>
        /// Pairs items with items controls: an item node only goes into an items control that
        /// accepts it, and a non-item only goes into a non-items-control. For example, a non-item
        /// dropped on an items control, or an item dropped on a plain panel, both return false.
        /// </summary>
        private class ItemsControlOnlyAdmitsItems : ICanDropRule
        {
            public bool CanDrop(
                ViewDesignerServices services, DataObjectTreeNode node,
                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                var itemsControl = target.Model as IItemsControl;
                var item = node.Model as IItem;
                return (item == null && itemsControl == null) || (item != null && itemsControl != null && itemsControl.AcceptsChild(node.Model));
            }
        }

        /// <summary>
        /// Rejects the node itself as target. It then walks up from the target's parent to the
        /// root; meeting the dragged node on the way means the target lies inside it.
        /// </summary>
        private class ParentCannotBeDroppedToChildOrSelf : ICanDropRule
        {
            public bool CanDrop(
                ViewDesignerServices services, DataObjectTreeNode item,
                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                if (item == target)
                {
                    return false;
                }
                var itemParent = target.Parent;
                while (itemParent != item && itemParent != null)
                {
                    itemParent = itemParent.Parent;
                }
                return itemParent != item;
            }
        }

        /// <summary>
        /// Rejects Template targets, and layers whose only child is a Template.
        /// </summary>
        private class ItemCannotBeDroppedOnTemplateOrLayerWhenEditingTemplate : ICanDropRule
        {
            public bool CanDrop(
                ViewDesignerServices services, DataObjectTreeNode item,
                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                var viewTarget = target.Model as ViewElement;
                if (viewTarget != null)
                {
                    if (viewTarget is Template)
                    {
                        return false;
                    }
                    var layerTarget = viewTarget as Layer;
                    if (layerTarget != null && layerTarget.Children.Count == 1 &&
                        layerTarget.Children[0] is Template)
                    {
                        return false; // this is an editable layer
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// An item that has a SharedPart ancestor may only move to a target with the same nearest
        /// SharedPart. Items outside any SharedPart always pass.
        /// </summary>
        private class SharedPartItemCanOnlyBeMovedInsideTheSameSharedPart : ICanDropRule
        {
            public bool CanDrop(
                ViewDesignerServices services, DataObjectTreeNode item,
                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                var itemViewElementSharedPart = ((ViewElement)item.Model).GetFirstAncestor<SharedPart>(false);
                var targetViewElementSharedPart = ((ViewElement)target.Model).GetFirstAncestor<SharedPart>(false);
                return itemViewElementSharedPart == null || itemViewElementSharedPart == targetViewElementSharedPart;
            }
        }

        /// <summary>
        /// When the target lies in a SharedPart, only items the scene editor reports as added in
        /// the current key frame are accepted.
        /// </summary>
        private class SharedPartOnlyAcceptsNewlyCreatedItems : ICanDropRule
        {
            public bool CanDrop(
                ViewDesignerServices services, DataObjectTreeNode item,
                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                var targetModel = (ViewElement)target.Model;
                // For a content-item target the ancestor search starts from its content, not from
                // the wrapper.
                var targetContentItem = targetModel as IContentItem;
                if (targetContentItem != null)
                {
                    targetModel = targetContentItem.Content;
                }
                var targetSharedPart = targetModel.GetFirstAncestor<SharedPart>(false);

                if (targetSharedPart == null)
                {
                    return true;
                }

                return services.SceneEditorServices.WasAddedInCurrentKeyFrame(item.Model);
            }
        }

        /// <summary>
        /// The excluded-type set defaults to empty, and the instance in _DropRules is built without
        /// arguments.
        /// </summary>
        private class ItemTypeParentCanOnlyBeAddedToCurrentParent : ICanDropRule
        {
            private readonly HashSet<DataType> _excludedTypes;
            public ItemTypeParentCanOnlyBeAddedToCurrentParent(HashSet<DataType> excludedTypes = null)
            {
                _excludedTypes = excludedTypes ?? new HashSet<DataType>();
            }

            public bool CanDrop(
                ViewDesignerServices services, DataObjectTreeNode item,
                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                // Only container targets of a non-excluded type are checked further. When
                // GetContainer finds no container for such a target, the item must already be a
                // child of it.
                if (target.Model is IContainer &&
                    !_excludedTypes.Contains(item.Model.GetDataType()))
                {
                    var targetContainer = GetContainer(target);
                    if (targetContainer == null)
                    {
                        var itemViewElement = (ViewElement)item.Model;
                        return itemViewElement.ParentElement == target.Model;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Looks for a Group in the dragged node's subtree first and falls back to the node itself.
        /// If one is found, the drop is allowed only where the target has no enclosing Group (its
        /// nearest group ancestor, else itself) or where that Group is the same one.
        /// </summary>
        private class GroupsCannotBeDraggedInsideGroups : ICanDropRule
        {
            public bool CanDrop(
                ViewDesignerServices services, DataObjectTreeNode item,
                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                var itemGroup = GetFirstDescendantOfType<Group>(item);
                var itemDataGroup = itemGroup == null ? item.Model as Group : itemGroup.Model as Group;
                if (itemDataGroup != null)
                {
                    var targetGroupNode = GetFirstAncestorOfType<Group>(target);
                    var targetGroup = targetGroupNode == null ? target.Model as Group : targetGroupNode.Model as Group;
                    return targetGroup == null || targetGroup == itemDataGroup;
                }
                return true;
            }
        }

        /// <summary>
        /// Every rule here must pass for a button press to start a drag.
        /// </summary>
        private static readonly List<ICanDragRule> _DragRules = new List<ICanDragRule>
        {
            new DraggingEnabled(),
        };

        /// <summary>
        /// Reads the per-control metadata flag that enables dragging in this panel.
        /// </summary>
        private class DraggingEnabled : ICanDragRule
        {
            public bool CanDrag(ViewDesignerServices services, DataObjectTreeNode item)
            {
                return services.ControlDesignServices.GetMetadata(item.Model).CanDragInElementsAndLayers;
            }
        }

        /// <summary>
        /// Annotations may not go into a plain Layer or into a Group. Non-annotations may not go
        /// into an AnnotationsLayer.
        /// </summary>
        private class AnnotationsCantBemovedToContentLayerAndContentCantBeMovedToAnnotationLayer : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, DataObjectTreeNode item,
                                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                if (services.ControlDesignServices.GetMetadata(item.Model).IsAnnotation)
                {
                    // Compares the exact data type with Layer's instead of testing the model's
                    // class.
                    return target.Model.GetDataType() != Layer.DataTypeInstance && !(target.Model is Group);
                }
                return !(target.Model is AnnotationsLayer);
            }
        }

        /// <summary>
        /// When the metadata flag is cleared, the item may only be dropped back into its current
        /// parent element.
        /// </summary>
        private class ItemCannotBeDroppedInAnotherParent : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, DataObjectTreeNode item,
                                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                if (!services.ControlDesignServices.GetMetadata(item.Model).CanDropInAnotherParentInElementsAndLayers)
                {
                    var itemViewElement = (ViewElement)item.Model;
                    return itemViewElement.ParentElement == target.Model;
                }
                return true;
            }
        }

        /// <summary>
        /// A composite control part passes only if its other parts are present among the selected
        /// nodes. DrawDropIndicators passes the whole selection here, including the item itself.
        /// </summary>
        private class CompositeControlsCanOnlyBeMovedTogether : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, DataObjectTreeNode item,
                                DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
            {
                var itemCompositeControlPart = item.Model as ICompositeControlPart;
                if (itemCompositeControlPart != null)
                {
                    return itemCompositeControlPart.OtherPartsPresentIn(
                        otherSelectedNodes.Select(node => node.Model)
                                          .OfType<ICompositeControlPart>());
                }
                return true;
            }
        }

        private interface ICanDragRule
        {
            bool CanDrag(ViewDesignerServices services, DataObjectTreeNode item);
        }

        private interface ICanDropRule
        {
            bool CanDrop(ViewDesignerServices services, DataObjectTreeNode item,
                         DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes);
        }

        #endregion

        /// <summary>
        /// Content must already be the LayersPanelListBox, because its item events are subscribed
        /// here. The template parts fetched here are read by every later drag method.
        /// </summary>
        public override void OnApplyTemplate()
        {
            LayersPanelListBox.ItemMouseLeftButtonDown += LayersPanelListBoxItemMouseLeftButtonDown;
            LayersPanelListBox.ItemMouseLeftButtonUp += LayersPanelListBoxItemMouseLeftButtonUp;

            DragPopup = (Popup)GetTemplateChild("DragPopup");
            InsertionIndicator = (Path)GetTemplateChild("LayersPanelInsertionIndicator");
            IndicatorContainer = (Canvas)GetTemplateChild("CanvasIndicator");

            base.OnApplyTemplate();
        }

        /// <summary>
        /// mousePosition is relative to this control and places the popup; lastMousePositionOnItem
        /// is relative to overItem and chooses the band. The method returns without changing state
        /// when the template parts are missing or there is no row, description control or parent.
        /// </summary>
        public void DrawDropIndicators(Point mousePosition, Point lastMousePositionOnItem, ListBoxItem overItem)
        {
            if (IndicatorContainer == null)
            {
                return ;
            }
            if (overItem == null)
            {
                return;
            }

            var listOverItem = (DataObjectTreeNode)overItem.DataContext;
            var descriptionControl = ToolBars.LayersPanel.GetItemDescriptionControl(overItem);
            if (descriptionControl == null) { return; }
            // Top-left corner of the row's description text in canvas coordinates. The indicator
            // runs from there to the canvas's right edge.
            var pos = descriptionControl.TransformToVisual(IndicatorContainer).Transform(new Point(0, 0));

            var itemParent = LayersPanel.GetLayersPanelParent(listOverItem);
            if (itemParent == null) { return; }
            var parentLayersPanelChildren = itemParent.GetLayersPanelChildren();
            var grandParent = LayersPanel.GetLayersPanelParent(itemParent);
            // A row only counts as expanded when its node actually has children.
            var isOverItemExpanded = listOverItem.GetIsExpanded() && listOverItem.IsChildless == false;

            // Rows that can take children have three bands. With height 24: Y=2 drops before the
            // row into its parent; Y=10 drops into the row as its first child, shown indented;
            // Y=22 drops after a collapsed row into its parent, while an expanded row takes the
            // middle branch through GetIsExpanded.
            if (ReceivesNewChildren(listOverItem))
            {
                if (lastMousePositionOnItem.Y < OutsideItemMarginPixels)
                {
                    DropIndicator.StartPoint = new Point(pos.X, pos.Y);
                    DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, pos.Y);
                    VisualStateManager.GoToState(overItem, "Unfocused", true);
                    _dropTarget = itemParent;
                    _beforeElementDropTarget = listOverItem;
                }
                else if (lastMousePositionOnItem.Y > OutsideItemMarginPixels && 
                    (lastMousePositionOnItem.Y < overItem.ActualHeight - OutsideItemMarginPixels || listOverItem.GetIsExpanded()))
                {
                    // The 15-pixel indent shows that the items will become children of this row.
                    DropIndicator.StartPoint = new Point(pos.X + 15, pos.Y + overItem.ActualHeight);
                    DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, pos.Y + overItem.ActualHeight);
                    VisualStateManager.GoToState(overItem, "Focused", true);
                    _dropTarget = listOverItem;
                    // Null when the row has no children, which makes the drop append.
                    _beforeElementDropTarget = listOverItem.GetLayersPanelChildren().FirstOrDefault();
                }
                else if (!isOverItemExpanded)
                {
                    DropIndicator.StartPoint = new Point(pos.X, pos.Y + overItem.ActualHeight);
                    DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, pos.Y + overItem.ActualHeight);
                    VisualStateManager.GoToState(overItem, "Unfocused", true);
                    _dropTarget = itemParent;
                    var indexOf = parentLayersPanelChildren.IndexOf(listOverItem);
                    // Next sibling, or null for the last child. For example, index 2 of 3 children
                    // gives null, which appends to the parent.
                    _beforeElementDropTarget = indexOf < parentLayersPanelChildren.Count - 1
                                                   ? parentLayersPanelChildren[indexOf + 1]
                                                   : null;
                }
            }
            else
            {
                // Rows that cannot take children split at half height: the upper half drops before
                // the row, and the lower half drops after it unless the row is expanded. When no
                // branch matches, the previous targets stay.
                if (lastMousePositionOnItem.Y < overItem.ActualHeight/2)
                {
                    DropIndicator.StartPoint = new Point(pos.X, pos.Y);
                    DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, pos.Y);
                    _beforeElementDropTarget = listOverItem;
                    _dropTarget = LayersPanel.GetLayersPanelParent(listOverItem);
                }
                else if (!isOverItemExpanded)
                {
                    var indexOf = parentLayersPanelChildren.IndexOf(listOverItem);
                    _beforeElementDropTarget = indexOf < parentLayersPanelChildren.Count - 1
                                                   ? parentLayersPanelChildren[indexOf + 1]
                                                   : null;
                    // The bottom 4 pixels of a parent's last child let the user move items out to
                    // the grandparent. The line is outdented by 15 pixels and the null
                    // before-element appends there.
                    var isAtTheBottomOfLastElement = lastMousePositionOnItem.Y > overItem.ActualHeight - OutsideItemMarginPixels;

                    if (_beforeElementDropTarget == null && grandParent != null && isAtTheBottomOfLastElement)
                    {
                        _dropTarget = grandParent;
                        DropIndicator.StartPoint = new Point(pos.X - 15, pos.Y + overItem.ActualHeight);
                        DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, pos.Y + overItem.ActualHeight);
                    }
                    else
                    {
                        _dropTarget = itemParent;
                        DropIndicator.StartPoint = new Point(pos.X, pos.Y + overItem.ActualHeight);
                        DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, pos.Y + overItem.ActualHeight);
                    }
                }
            }

            // The target must itself accept children, and every selected node must pass every drop
            // rule; a single failure invalidates the whole drop.
            var isDropTargetOk = _dropTarget != null && ReceivesNewChildren(_dropTarget);
            if (_dropTarget != null)
            {
                if (isDropTargetOk)
                {
                    // The full selection is passed as otherSelectedNodes for each node, so the
                    // composite-part rule can see every selected part.
                    var nodes = LayersPanelListBox.SelectedItems.OfType<DataObjectTreeNode>().ToList();
                    foreach (var node in nodes)
                    {
                        if (!CanDropOver(LayersPanelListBox.Services, node, _dropTarget, nodes))
                        {
                            isDropTargetOk = false;
                            break;
                        }
                    }
                }
            }
            _dragInfo.ValidDropTarget = isDropTargetOk;
            if (isDropTargetOk)
            {
                InsertionIndicator.Visibility = Visibility.Visible;
                _dragInfo.DropTargetName = GetItemDescription(_dropTarget);
                _dragInfo.AmountOfItemsToMove = LayersPanelListBox.SelectedItems.Count;
                var listSelectedItem = (DataObjectTreeNode)LayersPanelListBox.SelectedItems[0];
                _dragInfo.SingleItemName = LayersPanelListBox.SelectedItems.Count == 1 ? GetItemDescription(listSelectedItem) : null;
                // True only for a single dragged item whose parent node differs from the target.
                _dragInfo.MoveToDifferentContainer = LayersPanelListBox.SelectedItems.Count == 1 && listSelectedItem.Parent != _dropTarget;
            }
            else
            {
                _dragInfo.DropTargetName = null;
                _dragInfo.AmountOfItemsToMove = 0;
                _dragInfo.SingleItemName = null;
                InsertionIndicator.Visibility = Visibility.Collapsed;
                // Collapsing the line and clearing _dropTarget makes the next button release drop
                // nothing.
                DropIndicator.EndPoint = DropIndicator.StartPoint;
                _dropTarget = null;
            }

            // The popup is reassigned and repositioned on every call, 15 pixels right of and 5
            // pixels below the pointer.
            InsertionIndicator.Data = DropIndicator;
            DragPopup.IsOpen = true;
            DragPopup.Child = _dragInfo;
            DragPopup.VerticalOffset = mousePosition.Y + 5;
            DragPopup.HorizontalOffset = mousePosition.X + 15;
        }

        /// <summary>
        /// Uses _beforeElementDropTarget as left by the last DrawDropIndicators. Every move and
        /// selection change happens inside one transaction, committed at the end, so a single undo
        /// reverts the whole drop.
        /// </summary>
        internal void DropItems(DataObjectTreeNode dropTarget)
        {
            // mark transaction so user can undo the drop
            using (var transaction = LayersPanelListBox.Services.UndoRedoServices.BeginTransaction("ElementsAndLayersDrop"))
            {
                // Resolves the target node to a real container, which may be the model of a
                // descendant node.
                var container = GetContainer(dropTarget);
                // Sorting by list position keeps the dragged items in their on-screen order. The
                // query is deferred, so each loop re-evaluates it.
                var orderedNodes =
                    LayersPanelListBox.SelectedItems.OfType<DataObjectTreeNode>()
                                      .OrderBy(node => LayersPanelListBox.Items.IndexOf(node));

                var beforeElement = _beforeElementDropTarget == null ? null : (Control)_beforeElementDropTarget.Model;

                // drop in other container
                var dropTargetGroup = container.Control as Group;
                // Groups take the whole ordered batch at once through the grouping service.
                if (dropTargetGroup != null)
                {
                    LayersPanelListBox.Services.GroupingServices.AddElementsToGroup(orderedNodes.Select(di => di.Model).OfType<Control>(), dropTargetGroup, beforeElement);
                }
                else
                {
                    // Insertion index, counted in the current container. With 5 children and no
                    // before-element it is 5, the end.
                    var beforeElementDropTargetIndex = beforeElement == null ? container.Count : container.IndexOf(beforeElement);
                    var dropTargetPanel = container.Control as Panel;

                    foreach (var node in orderedNodes)
                    {
                        var nodeModel = (Control)node.Model;
                        if (dropTargetPanel != null)
                        {
                            // Panels are moved through PanelManager with both bounds, so the
                            // element's placement is recalculated for the new panel rather than
                            // only relinked. It already shifts the index for a node moved from
                            // before it in this panel; any other node moves the index on.
                            var movesIndexOn = nodeModel.ParentContainer != container || container.IndexOf(nodeModel) >= beforeElementDropTargetIndex;
                            PanelManager.MoveToContainter(nodeModel, LayersPanelListBox.Services.Tree.GetBounds(nodeModel), dropTargetPanel, LayersPanelListBox.Services.Tree.GetBounds(dropTargetPanel), beforeElementDropTargetIndex);
                            if (movesIndexOn)
                            {
                                beforeElementDropTargetIndex++;
                            }
                        }
                        else
                        {
                            // Remove-then-insert: removing a node that sits before the index
                            // shifts later items down by one, so the index is decremented first.
                            // Moving b and c before e in [a,b,c,d,e]: index 4 becomes 3, b goes to
                            // 3 giving [a,c,d,b,e], index is 4; c at 1 makes it 3 again, giving
                            // [a,d,b,c,e].
                            var nodeContainer = nodeModel.ParentContainer;
                            if (nodeContainer == container && beforeElementDropTargetIndex > nodeContainer.IndexOf(nodeModel))
                            {
                                beforeElementDropTargetIndex--;
                            }
                            nodeContainer.Remove(nodeModel);
                            container.Insert(beforeElementDropTargetIndex, nodeModel);
                            // The next node goes after the one just inserted.
                            beforeElementDropTargetIndex++;
                        }
                    }
                }

                // if the items are no longer selectable on their new position, deselect them
                foreach (var node in orderedNodes)
                {
                    // After a move a node may no longer be selectable where it now sits.
                    // Sub-selectable nodes get their cell activated instead; the rest are
                    // unselected.
                    if (!LayersPanel.ViewDesignerServices.IsSelectable(node.Model))
                    {
                        if (LayersPanel.ViewDesignerServices.IsSubSelectable(node.Model))
                        {
                          LayersPanel.ViewDesignerServices.ControlDesignServices.ActivateCell(node.Model, true);
                        }
                        else
                        {
                            LayersPanel.ViewDesignerServices.SelectionServices.Unselect(node.Model);
                        }
                    }
                }
                transaction.CommitChanges();
            }
        }

        /// <summary>
        /// Depth-first: the node's own model first, then each child subtree in order. Returns the
        /// first container found, or null.
        /// </summary>
        private static IContainer GetContainer(DataObjectTreeNode node)
        {
            var container = node.Model as IContainer;
            if (container != null)
            {
                return container;
            }
            foreach (var childNode in node.Children)
            {
                var childContainer = GetContainer(childNode);
                if (childContainer != null)
                {
                    return childContainer;
                }
            }
            return null;
        }

        /// <summary>
        /// True only when every drag rule accepts the item. An empty rule list would allow every
        /// drag.
        /// </summary>
        private static bool CanDrag(ViewDesignerServices services, DataObjectTreeNode item)
        {
            foreach (var dragRule in _DragRules)
            {
                if (!dragRule.CanDrag(services, item))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True only when every drop rule accepts the item on the target.
        /// </summary>
        private static bool CanDropOver(ViewDesignerServices services, DataObjectTreeNode item, DataObjectTreeNode target, IList<DataObjectTreeNode> otherSelectedNodes)
        {
            foreach (var dropRule in _DropRules)
            {
                if (!dropRule.CanDrop(services, item, target, otherSelectedNodes))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A node takes children if it or a descendant holds a container. Level-0 nodes are
        /// excluded.
        /// </summary>
        private static bool ReceivesNewChildren(DataObjectTreeNode node)
        {
            return (node.Model is IContainer || GetContainer(node) != null) &&
                  node.GetLevel() > 0;
        }

        /// <summary>
        /// Starts at the parent, so the node itself is never returned. Returns null when no
        /// ancestor's model is a T.
        /// </summary>
        private static DataObjectTreeNode GetFirstAncestorOfType<T>(DataObjectTreeNode item)
        {
            var itemParent = item.Parent;
            while (itemParent != null && !(itemParent.Model is T))
            {
                itemParent = itemParent.Parent;
            }
            return itemParent;
        }
        /// <summary>
        /// Pre-order depth-first search over descendants only, returning the first whose model is a
        /// T, or null.
        /// </summary>
        private static DataObjectTreeNode GetFirstDescendantOfType<T>(DataObjectTreeNode item)
        {
            foreach (var subItem in item.Children)
            {
                if (subItem.Model is T)
                {
                    return subItem;
                }
                var descendant = GetFirstDescendantOfType<T>(subItem);
                if (descendant != null)
                {
                    return descendant;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the row's displayed description when a row container exists for the node, and
        /// otherwise the model's control label.
        /// </summary>
        private string GetItemDescription(DataObjectTreeNode item)
        {
            var container = LayersPanelListBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
            if (container != null)
            {
                return ToolBars.LayersPanel.GetItemDescriptionText(container);
            }
            return ViewElementModel.ControlLabel.Get(item.Model as ViewElement);
        }

        /// <summary>
        /// Losing capture ends the drag without dropping.
        /// </summary>
        private void ItemLostMouseCapture(object sender, MouseEventArgs e)
        {
            EndDrag();
        }

        /// <summary>
        /// Hides the popup and the line and unhooks the capture handlers. The handlers are unhooked
        /// only while a captured row is held; removing the Esc handler when it was never added has
        /// no effect.
        /// </summary>
        private void EndDrag()
        {
            DragPopup.IsOpen = false;
            this.InsertionIndicator.Data = null;
            this.InsertionIndicator.Visibility = Visibility.Collapsed;
            if (_mouseCapturedOnItem != null)
            {
                _mouseCapturedOnItem.LostMouseCapture -= ItemLostMouseCapture;
                _mouseCapturedOnItem.MouseMove -= ListBoxItemMouseMoveWhileDragging;
                _mouseCapturedOnItem = null;
            }

            EndElementsAndLayersDragTask.EndDrag -= this.EscEndDrag;
            LayersPanelListBox.IsDragging = false;
            _dropTarget = null;
        }

        /// <summary>
        /// Only prepares a drag: IsDragging is set later, on the first mouse move.
        /// </summary>
        private void LayersPanelListBoxItemMouseLeftButtonDown(object sender, ItemMouseEnterEventArgs e)
        {

            if (e.LayersPanelListBoxItem == null)
            {
                return;
            }
            var item = (DataObjectTreeNode)e.LayersPanelListBoxItem.DataContext;
            if (!CanDrag(LayersPanelListBox.Services, item))
            {
                return;
            }
            _mouseCapturedOnItem = e.LayersPanelListBoxItem;
            // No handlers are hooked when capture fails.
            if (!_mouseCapturedOnItem.CaptureMouse())
            {
                return;
            }

            _mouseCapturedOnItem.MouseMove += ListBoxItemMouseMoveWhileDragging;
            _mouseCapturedOnItem.LostMouseCapture += ItemLostMouseCapture;
            // Lets the end-drag task, such as an Esc press, cancel the drag through EscEndDrag.
            EndElementsAndLayersDragTask.EndDrag += this.EscEndDrag;
        }

        void EscEndDrag(object sender, EventArgs e)
        {
            EndDrag();
        }

        /// <summary>
        /// Hides the drag visuals first. Items are dropped only if the last DrawDropIndicators call
        /// kept a valid target.
        /// </summary>
        private void LayersPanelListBoxItemMouseLeftButtonUp(object sender, ItemMouseEnterEventArgs e)
        {
            LayersPanelListBox.IsDragging = false;
            DragPopup.IsOpen = false;
            InsertionIndicator.Visibility = Visibility.Collapsed;
            if (_dropTarget == null)
            {
                return;
            }

            DropItems(_dropTarget);
            EndDrag();
            _dropTarget = null;
        }

        /// <summary>
        /// The first move after a press marks the list as dragging and draws the indicator for the
        /// pressed row at mid-height, which for a container row means dropping inside it.
        /// </summary>
        private void ListBoxItemMouseMoveWhileDragging(object sender, MouseEventArgs args)
        {
            var listSender = (LayersPanelListBoxItem) sender;
            if (!LayersPanelListBox.IsDragging)
            {
                LayersPanelListBox.IsDragging = true;
                DrawDropIndicators(
                    args.GetPosition(this), 
                    new Point(0, listSender.ActualHeight/2), 
                    listSender);
            }

            var point = args.GetPosition(Application.Current.RootVisual);
            // Hit-tests in root-visual coordinates and keeps the first list row found under the
            // pointer.
            var hitResult = VisualTreeHelper.FindElementsInHostCoordinates(point, Application.Current.RootVisual).OfType<LayersPanelListBoxItem>().FirstOrDefault();
            if (_droppingInsideItem != hitResult)
            {
                if (_droppingInsideItem != null)
                {
                    _droppingInsideItem.OnMouseLeave();
                    // The pointer has left every row, so the target is computed as if it sat on
                    // the last row's top edge when above it, or on its bottom edge otherwise.
                    if (hitResult == null)
                    {
                        var positionOnUnderlyingItem = args.GetPosition(_droppingInsideItem);
                        DrawDropIndicators(
                            args.GetPosition(this),
                            positionOnUnderlyingItem.Y < 0
                                ? new Point(0, 0)
                                : new Point(0, _droppingInsideItem.ActualHeight),
                            _droppingInsideItem);
                        _droppingInsideItem = null;
                    }
                }
                // Entering a new row sends it the enter call and redraws for the new row.
                if (hitResult != null)
                {
                    _droppingInsideItem = hitResult;
                    _droppingInsideItem.OnMouseEnter();
                    DrawDropIndicators(args.GetPosition(this), args.GetPosition(_droppingInsideItem), _droppingInsideItem);
                }
            }
            else
            {
                // Same row as before: redraws with the pointer's current position on it.
                DrawDropIndicators(args.GetPosition(this), args.GetPosition(_droppingInsideItem), _droppingInsideItem);
            }
        }
    }
}
