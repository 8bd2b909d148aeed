/*
 * Implements drag-and-drop for the layers panel list box, letting the user move the selected tree
 * nodes to another place and parent. OnApplyTemplate subscribes to row mouse-down and mouse-up and
 * fetches the popup, indicator path and canvas parts. Mouse-down checks the drag rules and
 * captures the mouse. Each mouse move then hit-tests the row under the pointer and calls
 * DrawDropIndicators, which picks _dropTarget and _beforeElementDropTarget, checks every selected
 * node against the drop rules, and updates the insertion line and info popup. Mouse-up calls
 * DropItems inside one undo transaction, and EndDrag detaches the handlers.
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
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.Model.Views;
using Control = Infragistics.Prototypes.Model.Views.Control;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    public class LayersPanelDragDropTarget : ContentControl
    {
        /// <summary>
        /// Height in pixels of the top and bottom bands of a container row that mean "between rows"
        /// rather than "inside". For a 24-pixel row: Y below 4 inserts before it, Y from 4 to 20
        /// inserts inside, and Y above 20 inserts after it.
        /// </summary>
        private const int OutsideItemMarginPixels = 4;

        /// <summary>
        /// Reused for every indicator update: DrawDropIndicators rewrites its endpoints and assigns
        /// it as InsertionIndicator's data, and setting EndPoint equal to StartPoint collapses the
        /// line to a point.
        /// </summary>
        protected readonly LineGeometry DropIndicator =
            new LineGeometry {StartPoint = new Point(0, 0), EndPoint = new Point(0, 0)};

        /// <summary>
        /// One popup payload reused on every move, refilled with the target name, item count and
        /// single-item name.
        /// </summary>
        private readonly DragInfo _dragInfo = new DragInfo();
        /// <summary>
        /// Shared by all instances. A node may be dropped only if All returns true, which evaluates
        /// the rules in this order and stops at the first false. The item-type rule is built with
        /// no excluded types.
        /// </summary>
        private static readonly List<ICanDropRule> _DropRules = new List<ICanDropRule>
                                           {
                                               new ItemsControlOnlyAdmitsItems(), 
                                               new ParentCannotBeDroppedToChildOrSelf(),
                                               new SharedPartItemCanOnlyBeMovedInsideTheSameSharedPart(), 
                                               new SharedPartOnlyAcceptsNewlyCreatedItems(), 
                                               new ItemTypeParentCanOnlyBeAddedToCurrentParent(),
                                               new ItemCannotBeDroppedOnTemplateOrLayerWhenEditingTemplate(),
                                               new AnnotationsCantBemovedToContentLayerAndContentCantBeMovedToAnnotationLayer(),
                                               new ItemCannotBeDroppedInAnotherParent(), 
                                               new CompositeControlsCanOnlyBeMovedTogether(),
                                               new ItemsCannotBeDroppedInsideScreenPartInstance()
                                           };

        /// <summary>
        /// Every rule must pass in CanDrag before the pressed row is allowed to capture the mouse.
        /// </summary>
        private static readonly List<ICanDragRule> _DragRules = new List<ICanDragRule> {new DraggingEnabled()};

        /// <summary>
        /// Node that will receive the dropped items, set by DrawDropIndicators. Null means there is
        /// no valid drop, and mouse-up then does nothing.
        /// </summary>
        private Infragistics.Prototypes.Documents.Services.DataObjectTreeNode _dropTarget;
        /// <summary>
        /// Node the dropped items are positioned against in DropItems. Null means the end or the
        /// start of the container, depending on the index rule there.
        /// </summary>
        private Infragistics.Prototypes.Documents.Services.DataObjectTreeNode _beforeElementDropTarget;
        /// <summary>
        /// Row that holds mouse capture. The move and lost-capture handlers are attached to it and
        /// removed again in EndDrag.
        /// </summary>
        private ListBoxItem _mouseCapturedOnItem;
        /// <summary>
        /// Row under the pointer on the last move. Comparing against it drives the enter and leave
        /// notifications.
        /// </summary>
        private LayersPanelListBoxItem _droppingInsideItem;

        public LayersPanelDragDropTarget()
        {
            // Makes the control pick up its own default style, whose template must contain the
            // parts that OnApplyTemplate looks up by name.
            DefaultStyleKey = typeof(LayersPanelDragDropTarget);
        }

        public Popup DragPopup { get; private set; }

        public ObservableCollection<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode>
            Items { get; set; }

        public LayersPanel LayersPanel { get; set; }

        public EndElementsAndLayersDragTask EndElementsAndLayersDragTask { get; set; }

        protected Canvas IndicatorContainer { get; private set; }

        protected Path InsertionIndicator { get; private set; }

        protected LayersPanelListBox LayersPanelListBox
        {
            // The 'as' cast yields null when the content is anything else, and most members here
            // dereference this without checking.
            get { return Content as LayersPanelListBox; }
        }

        private ViewDesignerServices Services
        {
            get { return LayersPanelListBox.Services; }
        }

        public override void OnApplyTemplate()
        {
            // These subscriptions start the whole drag sequence. They assume Content is already a
            // LayersPanelListBox when the template is applied.
            LayersPanelListBox.ItemMouseLeftButtonDown += LayersPanelListBoxItemMouseLeftButtonDown;
            LayersPanelListBox.ItemMouseLeftButtonUp += LayersPanelListBoxItemMouseLeftButtonUp;

            // GetTemplateChild returns null for a missing part, and the casts throw if a part has
            // a different type. DragPopup and InsertionIndicator are later used without null
            // checks.
            DragPopup = (Popup) GetTemplateChild("DragPopup");
            InsertionIndicator = (Path) GetTemplateChild("LayersPanelInsertionIndicator");
            IndicatorContainer = (Canvas) GetTemplateChild("CanvasIndicator");

            base.OnApplyTemplate();
        }

        /// <summary>
        /// mousePosition is relative to this control and only positions the popup.
        /// lastMousePositionOnItem is relative to overItem and chooses the drop zone. The method
        /// returns early, leaving the previous target fields as they were, when there is no canvas,
        /// row, description control or parent.
        /// </summary>
        public void DrawDropIndicators(Point mousePosition, Point lastMousePositionOnItem, ListBoxItem overItem)
        {
            if (IndicatorContainer == null)
            {
                return;
            }

            if (overItem == null)
            {
                return;
            }

            // cast to  element node
            var overItemNode = (Infragistics.Prototypes.Documents.Services.DataObjectTreeNode) overItem.DataContext;

            // The indicator line starts at the row's description text rather than the row edge, so
            // its X follows the indentation of the tree level.
            ControlNameEdit descriptionControl = LayersPanel.GetItemDescriptionControl(overItem);
            if (descriptionControl == null)
            {
                return;
            }
            // Converts the description control's top-left corner into canvas coordinates, the
            // space the indicator geometry is drawn in.
            Point overItemLocation = descriptionControl.TransformToVisual(IndicatorContainer).Transform(new Point());
            //the node where the Item is placed
            Infragistics.Prototypes.Documents.Services.DataObjectTreeNode parentNode = LayersPanel.GetLayersPanelParent(overItemNode);
            if (parentNode == null)
            {
                return;
            }
            // Snapshot of the siblings in panel order, used to find the node that follows
            // overItemNode for "after this row" drops.
            var parentBefore = LayersPanel.GetOrderedLayersPanelChildren(parentNode).ToList();

            //parent of the node item
            Infragistics.Prototypes.Documents.Services.DataObjectTreeNode overItemParent = LayersPanel.GetLayersPanelParent(parentNode);
            //is the item expanded
            bool isItemExpanded = LayersPanel.GetIsExpanded(overItemNode) && !overItemNode.IsChildless;

            // Container rows have three zones (before, inside, after). Other rows are split at
            // half height.
            if (ReceivesNewChildren(overItemNode))
            {
                if (lastMousePositionOnItem.Y < OutsideItemMarginPixels)
                {
                    //if user is close to the top margin of a container, it means that it will be placed on top of the receiving item
                    DropIndicator.StartPoint = new Point(overItemLocation.X , overItemLocation.Y);

                    //the whole space to the right
                    DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, overItemLocation.Y);
                    VisualStateManager.GoToState(overItem, "Unfocused", true);

                    _dropTarget = parentNode;
                    // Before zone: the items go into the row's parent, placed against this row,
                    // and the row's highlight is cleared.
                    _beforeElementDropTarget = overItemNode;
                }
                else if (lastMousePositionOnItem.Y > OutsideItemMarginPixels && (lastMousePositionOnItem.Y < overItem.ActualHeight - OutsideItemMarginPixels || LayersPanel.GetIsExpanded(overItemNode)))
                {
                    //the user is inside the item bounds. The stuff will be placed inside the item.

                    //horizontal position
                    DropIndicator.StartPoint = new Point(overItemLocation.X + 15, overItemLocation.Y + overItem.ActualHeight);

                    //the whole space to the right
                    DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, overItemLocation.Y + overItem.ActualHeight);
                    VisualStateManager.GoToState(overItem, "Focused", true);

                    _dropTarget = overItemNode;
                    // Inside drops are placed against the first child in panel order, or null when
                    // the container has no children.
                    _beforeElementDropTarget = LayersPanel.GetOrderedLayersPanelChildren(overItemNode).FirstOrDefault();
                }
                else if (!isItemExpanded)
                {
                    //this code runs when the user is in the bottom margin of the item and the item is not expanded

                    //let the indicator be placed below the node being dropped in
                    DropIndicator.StartPoint = new Point(overItemLocation.X, overItemLocation.Y + overItem.ActualHeight);

                    //the whole space to the right
                    DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, overItemLocation.Y + overItem.ActualHeight);
                    VisualStateManager.GoToState(overItem, "Unfocused", true);

                    _dropTarget = parentNode;
                    var overItemIndex = parentBefore.IndexOf(overItemNode);
                    // After zone: the items are placed against the next sibling, or null when this
                    // row is the last child of its parent.
                    _beforeElementDropTarget = overItemIndex < parentBefore.Count - 1 ? parentBefore[overItemIndex + 1] : null;
                }
            }
            else
            {
                // Non-container upper half: the items go before this row in its parent. No visual
                // state is changed for these rows.
                if (lastMousePositionOnItem.Y < overItem.ActualHeight/2)
                {
                    DropIndicator.StartPoint = new Point(overItemLocation.X, overItemLocation.Y);
                    DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, overItemLocation.Y);

                    _beforeElementDropTarget = overItemNode;
                    _dropTarget = LayersPanel.GetLayersPanelParent(overItemNode);
                }else if (!isItemExpanded)
                {
                    var overItemIndex = parentBefore.IndexOf(overItemNode);
                    // Lower half of a collapsed row: the next sibling becomes the placement node,
                    // or null for the last child.
                    _beforeElementDropTarget = overItemIndex < parentBefore.Count - 1 ? parentBefore[overItemIndex + 1] : null;

                    var isBelowMarginArea = lastMousePositionOnItem.Y > overItem.ActualHeight - OutsideItemMarginPixels;
                    // On the last child, within the bottom 4 pixels of a row, the drop moves up
                    // one level into the grandparent. The line is drawn 15 pixels to the left to
                    // show that outdent. With a 24-pixel row, Y = 22 on the last child targets the
                    // grandparent, while Y = 15 targets the row's own parent.
                    if (_beforeElementDropTarget == null && overItemParent != null && isBelowMarginArea)
                    {
                        _dropTarget = overItemParent;
                        DropIndicator.StartPoint = new Point(overItemLocation.X - 15, overItemLocation.Y + overItem.ActualHeight);
                        DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, overItemLocation.Y + overItem.ActualHeight);
                    }
                    else
                    {
                        _dropTarget = parentNode;
                        DropIndicator.StartPoint = new Point(overItemLocation.X, overItemLocation.Y + overItem.ActualHeight);
                        DropIndicator.EndPoint = new Point(IndicatorContainer.ActualWidth, overItemLocation.Y + overItem.ActualHeight);
                    }
                }
            }

            // A target is valid only if it can itself take children and is not the root, and only
            // if every selected node passes all drop rules against it. The whole selection is
            // passed along as context.
            bool canDropOnTargetAndOverItem = _dropTarget != null && ReceivesNewChildren(_dropTarget);
            if (_dropTarget != null)
            {
                if (canDropOnTargetAndOverItem)
                {
                    var otherSelectedNodes = LayersPanelListBox.SelectedItems.OfType<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode>().ToList();
                    foreach (var selectedNode in otherSelectedNodes)
                    {
                        if (!CanDropOver(LayersPanelListBox.Services, selectedNode, _dropTarget, otherSelectedNodes))
                        {
                            canDropOnTargetAndOverItem = false;
                            break;
                        }
                    }
                }
            }

            // Valid drop: the line is shown, the popup gets the target name and selection count,
            // and the item name appears only for a single item. MoveToDifferentContainer is true
            // only for one item whose tree parent is not the target.
            _dragInfo.ValidDropTarget = canDropOnTargetAndOverItem;
            if (canDropOnTargetAndOverItem)
            {
                InsertionIndicator.Visibility = Visibility.Visible;
                _dragInfo.DropTargetName = GetItemDescription(_dropTarget);
                _dragInfo.AmountOfItemsToMove = LayersPanelListBox.SelectedItems.Count;
                var dragItem = (Infragistics.Prototypes.Documents.Services.DataObjectTreeNode) LayersPanelListBox.SelectedItems[0];
                _dragInfo.SingleItemName = LayersPanelListBox.SelectedItems.Count == 1
                                               ? GetItemDescription(dragItem)
                                               : null;
                _dragInfo.MoveToDifferentContainer = LayersPanelListBox.SelectedItems.Count == 1 &&
                                                     dragItem.Parent != _dropTarget;
            }
            else
            {
                // Invalid drop: the popup text is cleared, the line collapses to a point, and
                // _dropTarget is nulled, so a mouse-up at this position drops nothing.
                _dragInfo.DropTargetName = null;
                _dragInfo.AmountOfItemsToMove = 0;
                _dragInfo.SingleItemName = null;

                InsertionIndicator.Visibility = Visibility.Collapsed;
                DropIndicator.EndPoint = DropIndicator.StartPoint;
                _dropTarget = null;
            }
            InsertionIndicator.Data = DropIndicator;

            // The popup is reopened on every call and follows the pointer, 15 pixels to the right
            // and 5 pixels below.
            DragPopup.IsOpen = true;
            DragPopup.Child = _dragInfo;
            DragPopup.VerticalOffset = mousePosition.Y + 5;
            DragPopup.HorizontalOffset = mousePosition.X + 15;
        }

        /// <summary>
        /// Performs the move and the selection clean-up as a single undo step. CommitChanges is
        /// reached only if nothing throws, and the transaction is disposed either way. Placement
        /// comes from _beforeElementDropTarget of the last DrawDropIndicators call.
        /// </summary>
        internal void DropItems(Infragistics.Prototypes.Documents.Services.DataObjectTreeNode dropTarget)
        {
            var transaction = LayersPanelListBox.Services.UndoRedoServices.BeginTransaction("ElementsAndLayersDrop");
            try
            {
                // Resolves the target node to its own container or, failing that, to the first
                // container found among its descendants.
                IContainer container =
                    GetContainer(dropTarget);
                // Orders the selection by panel position so the moved controls keep their relative
                // order. The query is lazy and is re-run by Count, Single, Select and the loop
                // below.
                var items = from node in LayersPanelListBox.SelectedItems.OfType<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode>()
                            orderby LayersPanelListBox.Items.IndexOf(node)
                            select node;
                // The cast throws if the placement node's model is not a Control.
                var beforeItem = (Control) (_beforeElementDropTarget == null ? null : _beforeElementDropTarget.Model);
                int beforeIndex = 0;
                // A single IItem is inserted at the placement node's index, or appended when there
                // is none. Anything else goes one past that index, or to index 0. With five
                // children and the placement node at index 2: a single item lands at 2, otherwise
                // at 3, and with no placement node at 5 or at 0.
                if (items.Count() == 1 && items.Single().Model is IItem)
                {
                    beforeIndex = beforeItem == null ? container.Children.Count : container.IndexOf(beforeItem);
                }
                else
                {
                    beforeIndex = beforeItem == null ? 0 : container.IndexOf(beforeItem) + 1;
                }
                
                // Only models that are Controls are passed to the move. Selected nodes whose
                // models are not Controls are skipped.
                Services.SceneEditorServices.ViewEditor.MoveToContainter(items.Select(n => n.Model).OfType<Control>(), container, beforeIndex, true);
                //if some controls are no selectable anymore (like toggles on children) they wont be reselected, because they are in the LayersListBox.Items yet, so they wont be unselected, remove them from selection if they are no selectable anymore
                foreach (var node in items)
                {
                    if (!LayersPanel.ViewDesignerServices.IsSelectable(node.Model))
                    {
                        // A node that can still be sub-selected has its cell activated instead of
                        // being removed from the selection.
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
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search. It returns the node's own model if that is a container,
        /// else the first container in its subtree, else null.
        /// </summary>
        private static IContainer GetContainer(Infragistics.Prototypes.Documents.Services.DataObjectTreeNode node)
        {
            var container = node.Model as IContainer;

            if (container != null)
            {
                return container;
            }
            foreach (Infragistics.Prototypes.Documents.Services.DataObjectTreeNode child in node.Children)
            {
                IContainer childContainer = GetContainer(child);
                if (childContainer != null)
                {
                    return childContainer;
                }
            }
            return null;
        }

        /// <summary>
        /// All over a one-rule list. Any added drag rule must also pass.
        /// </summary>
        private static bool CanDrag(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item)
        {
            return _DragRules.All(rule => rule.CanDrag(services, item));
        }

        private static bool CanDropOver(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
        {
            // Called once per selected node. All returns true for an empty rule list.
            return _DropRules.All(rule => rule.CanDrop(services, item, target, otherSelectedNodes));
        }

        /// <summary>
        /// The root level (level 0) is excluded even when its model is a container.
        /// </summary>
        private static bool ReceivesNewChildren(Infragistics.Prototypes.Documents.Services.DataObjectTreeNode node)
        {
            //can the node being dragged over receive a new child
            return (node.Model is IContainer || GetContainer(node) != null) //it is an IContainer
                && LayersPanel.GetLevel(node) > 0; // it isn't the root
        }

        /// <summary>
        /// Walks the Parent chain starting at the item's parent, so the item itself is never
        /// returned. It returns null once it passes the root.
        /// </summary>
        private static Infragistics.Prototypes.Documents.Services.DataObjectTreeNode GetFirstAncestorOfType<T>(Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item)
        {
            Infragistics.Prototypes.Documents.Services.DataObjectTreeNode node = item.Parent;
            while (node != null && !(node.Model is T))
            {
                node = node.Parent;
            }

            return node;
        }

        /// <summary>
        /// Depth-first, pre-order search of the subtree, excluding the item itself. It returns null
        /// when no descendant matches.
        /// </summary>
        private static Infragistics.Prototypes.Documents.Services.DataObjectTreeNode GetFirstDescendantOfType<T>(Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item)
        {
            foreach (Infragistics.Prototypes.Documents.Services.DataObjectTreeNode child in item.Children)
            {
                if (child.Model is T)
                {
                    return child;
                }

                var result = GetFirstDescendantOfType<T>(child);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the text shown in the generated row when one exists, otherwise the model's control
        /// label.
        /// </summary>
        private string GetItemDescription(Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item)
        {
            var listBoxItem = this.LayersPanelListBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
            if (listBoxItem != null)
            {
                return LayersPanel.GetItemDescriptionText(listBoxItem);
            }

            return ViewElementModel.ControlLabel.Get(item.Model as ViewElement);
        }

        #region Dragging Code

        #region Private methods for dragging code

        /// <summary>
        /// Losing capture for any reason ends the drag and tears down the handlers.
        /// </summary>
        private void ItemLostMouseCapture(object sender, MouseEventArgs e)
        {
            EndDrag();
        }

        /// <summary>
        /// Resets the popup and indicator, detaches the row handlers and the Esc subscription, and
        /// clears the dragging flag and drop target. Each step stands on its own, so a second call
        /// only repeats the resets.
        /// </summary>
        private void EndDrag()
        {
            this.DragPopup.IsOpen = false;
            this.InsertionIndicator.Data = null;
            this.InsertionIndicator.Visibility = Visibility.Collapsed;
            if (_mouseCapturedOnItem != null)
            {
                _mouseCapturedOnItem.LostMouseCapture -= ItemLostMouseCapture;
                _mouseCapturedOnItem.MouseMove -= ListBoxItemMouseMoveWhileDragging;
                _mouseCapturedOnItem = null;
            }
            EndElementsAndLayersDragTask.EndDrag -= EscEndDrag;
            this.LayersPanelListBox.IsDragging = false;
            this._dropTarget = null;
        }

        /// <summary>
        /// Rows without a node, or whose node fails a drag rule, never start a drag. The handlers
        /// are attached only after CaptureMouse succeeds.
        /// </summary>
        private void LayersPanelListBoxItemMouseLeftButtonDown(object sender, ItemMouseEnterEventArgs e)
        {
            if (e.LayersPanelListBoxItem == null)
            {
                return;
            }

            var item = (Infragistics.Prototypes.Documents.Services.DataObjectTreeNode) e.LayersPanelListBoxItem.DataContext;
            if (!CanDrag(LayersPanelListBox.Services, item))
            {
                return;
            }

            _mouseCapturedOnItem = e.LayersPanelListBoxItem;
            if (!_mouseCapturedOnItem.CaptureMouse())
            {
                return;
            }
            _mouseCapturedOnItem.MouseMove += ListBoxItemMouseMoveWhileDragging;
            _mouseCapturedOnItem.LostMouseCapture += ItemLostMouseCapture;
            EndElementsAndLayersDragTask.EndDrag += EscEndDrag;
        }

        /// <summary>
        /// Raised by the end-drag task and ends the drag the same way lost capture does.
        /// </summary>
        private void EscEndDrag(object sender, EventArgs e)
        {
            EndDrag();
        }

        /// <summary>
        /// The drag visuals are hidden first. Without a valid target, the method returns without
        /// dropping or calling EndDrag.
        /// </summary>
        private void LayersPanelListBoxItemMouseLeftButtonUp(object sender, ItemMouseEnterEventArgs e)
        {
            this.LayersPanelListBox.IsDragging = false;
            this.DragPopup.IsOpen = false;
            this.InsertionIndicator.Visibility = Visibility.Collapsed;

            if (this._dropTarget == null)
            {
                return;
            }

            // Drops into the target picked by the last DrawDropIndicators call. EndDrag then
            // clears it and detaches the handlers.
            DropItems(this._dropTarget);

            EndDrag();

            this._dropTarget = null;
        }

        /// <summary>
        /// The first move after a press sets IsDragging and draws as if the pointer sat at the
        /// row's vertical centre. For a container row that is the inside zone, and for other rows
        /// the lower half.
        /// </summary>
        private void ListBoxItemMouseMoveWhileDragging(object sender, MouseEventArgs args)
        {
            LayersPanelListBoxItem listBoxItem = (LayersPanelListBoxItem)sender;
            if (!this.LayersPanelListBox.IsDragging)
            {
                this.LayersPanelListBox.IsDragging = true;
                DrawDropIndicators(args.GetPosition(this), new Point(0, listBoxItem.ActualHeight / 2), listBoxItem);
            }
            var mousePositionOnRootVisual = args.GetPosition(Application.Current.RootVisual);
            //the droping over property doesn't really work, so do a hit test to find out the ListBoxItem container the user is grabbing
            var hitResults = VisualTreeHelper.FindElementsInHostCoordinates(mousePositionOnRootVisual, Application.Current.RootVisual);
            // The first LayersPanelListBoxItem in the hit results is taken as the row under the
            // pointer.
            var itemUnderDropTarget = hitResults.OfType<LayersPanelListBoxItem>().FirstOrDefault();
            if (_droppingInsideItem != itemUnderDropTarget)
            {
                if (_droppingInsideItem != null)
                {
                    _droppingInsideItem.OnMouseLeave();

                    //the mouse leaved completely 
                    if (itemUnderDropTarget == null)
                    {
                        // When the pointer leaves all rows, one last draw pins it to the old row's
                        // edge: Y 0 if it left above, giving a "before" drop, or the full row
                        // height if it left below. For a collapsed 24-pixel row, that height falls
                        // in the "after" zone.
                        Point positionOnPreviousItem = args.GetPosition(_droppingInsideItem);
                        DrawDropIndicators(args.GetPosition(this), positionOnPreviousItem.Y < 0 ? new Point(0, 0) : new Point(0, _droppingInsideItem.ActualHeight), _droppingInsideItem);
                        _droppingInsideItem = null;
                    }
                }
                if (itemUnderDropTarget != null)
                {
                    _droppingInsideItem = itemUnderDropTarget;
                    _droppingInsideItem.OnMouseEnter();
                    // Entering a new row redraws straight away using the pointer position relative
                    // to that row.
                    DrawDropIndicators(args.GetPosition(this), args.GetPosition(_droppingInsideItem), _droppingInsideItem);
                }
            }
            else
            {
                // Same row as before: the drop zone is re-evaluated on every move. When no row was
                // or is under the pointer, DrawDropIndicators gets a null row and returns at once.
                DrawDropIndicators(args.GetPosition(this), args.GetPosition(_droppingInsideItem), _droppingInsideItem);
            }
        }

        #endregion

        #region DragDropRules

        /// <summary>
        /// Drag permission test for a single node, passed the designer services.
        /// </summary>
        private interface ICanDragRule
        {
            bool CanDrag(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item);
        }

        /// <summary>
        /// Drop permission test for one selected node against a target. The full selection is
        /// passed for rules that must look at the other nodes.
        /// </summary>
        private interface ICanDropRule
        {
            bool CanDrop(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes);
        }

        private class ItemsControlOnlyAdmitsItems : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode node, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                var targetItemsControl = target.Model as IItemsControl;
                var item = node.Model as IItem;
                // Accepts a non-item going into a target that is not an items control, or an item
                // whose target items control accepts it. Each mixed case is refused.
                return (item == null && targetItemsControl == null || (item != null && targetItemsControl != null && targetItemsControl.AcceptsChild(node.Model)));
            }
        }

        private class ParentCannotBeDroppedToChildOrSelf : ICanDropRule
        {
            /// <summary>
            /// Refuses the item itself and every node inside its subtree, by walking up from the
            /// target's parent and looking for the item.
            /// </summary>
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                if (item == target)
                {
                    return false;
                }

                Infragistics.Prototypes.Documents.Services.DataObjectTreeNode node = target.Parent;
                while (node != item && node != null)
                {
                    node = node.Parent;
                }
                return node != item;
            }
        }

        private class ItemCannotBeDroppedOnTemplateOrLayerWhenEditingTemplate : ICanDropRule
        {
            /// <summary>
            /// Refuses a Template target, and a Layer whose only child is a Template.
            /// </summary>
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                var viewElement = target.Model as ViewElement;
                if (viewElement != null)
                {
                    if (viewElement is Template)
                    {
                        return false;
                    }

                    var layer = viewElement as Layer;
                    if (layer != null)
                    {
                        if (layer.Children.Count == 1 && layer.Children[0] is Template)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        private class SharedPartItemCanOnlyBeMovedInsideTheSameSharedPart : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                // If the item is inside a shared part, the target must be inside that same shared
                // part. Items outside any shared part are not restricted by this rule.
                var sp1 = ((ViewElement) item.Model).GetFirstAncestor<SharedPart>(false);
                var sp2 = ((ViewElement) target.Model).GetFirstAncestor<SharedPart>(false);
                if (sp1 != null && sp1 != sp2)
                {
                    return false;
                }

                return true;
            }
        }

        private class SharedPartOnlyAcceptsNewlyCreatedItems : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                // A content item is judged by its Content. If that lies within a shared part, only
                // items added in the current key frame may be dropped there.
                var viewElement = (ViewElement) target.Model;
                var contentItem = viewElement as IContentItem;
                if (contentItem != null)
                {
                    viewElement = contentItem.Content;
                }
                var sharedPart = viewElement.GetFirstAncestor<SharedPart>(false);
                return sharedPart == null || services.SceneEditorServices.WasAddedInCurrentKeyFrame(item.Model);
            }
        }

        private class ItemTypeParentCanOnlyBeAddedToCurrentParent : ICanDropRule
        {
            private readonly HashSet<DataType> _excludedTypes;

            /// <summary>
            /// A null argument becomes an empty set, so Contains can always be called.
            /// </summary>
            public ItemTypeParentCanOnlyBeAddedToCurrentParent(HashSet<DataType> excludedTypes = null)
            {
                _excludedTypes = excludedTypes ?? new HashSet<DataType>();
            }

            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                // For a container target whose item type is not excluded: if no container resolves
                // from the target, only the item's current parent element may receive it.
                if (target.Model is IContainer && !_excludedTypes.Contains(item.Model.GetDataType()))
                {
                    var result = GetContainer(target);
                    if (result == null)
                    {
                        var viewElement = (ViewElement) item.Model;
                        return viewElement.ParentElement == target.Model;
                    }
                }
                return true;
            }
        }

        private class DraggingEnabled : ICanDragRule
        {
            #region ICanDragRule Members

            public bool CanDrag(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item)
            {
                // Reads a per-model metadata flag, so dragging is enabled or disabled by control
                // type metadata.
                return services.ControlDesignServices.GetMetadata(item.Model).CanDragInElementsAndLayers;
            }

            #endregion
        }

        private class AnnotationsCantBemovedToContentLayerAndContentCantBeMovedToAnnotationLayer : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                // Annotations may not go onto a target whose data type is exactly Layer's, nor
                // into a Group. Everything else may not go into an AnnotationsLayer.
                if (services.ControlDesignServices.GetMetadata(item.Model).IsAnnotation)
                {
                    return target.Model.GetDataType() != Layer.DataTypeInstance && !(target.Model is Group);
                }
                return !(target.Model is AnnotationsLayer);
            }
        }

        private class ItemCannotBeDroppedInAnotherParent : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                // If the metadata forbids a change of parent, the target must be the item's
                // current parent element, which still allows reordering there.
                if (
                    !services.ControlDesignServices.GetMetadata(item.Model).CanDropInAnotherParentInElementsAndLayers)
                {
                    var viewElement = (ViewElement) item.Model;
                    return viewElement.ParentElement == target.Model;
                }
                return true;
            }
        }

        private class CompositeControlsCanOnlyBeMovedTogether : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                // A composite part may move only if its other parts are present in the selection.
                // The selection passed in includes the item itself.
                var part = item.Model as ICompositeControlPart;
                if (part != null)
                {
                    return
                        part.OtherPartsPresentIn(
                            otherSelectedNodes.Select(node => node.Model).OfType<ICompositeControlPart>());
                }
                return true;
            }
        }

        private class ItemsCannotBeDroppedInsideScreenPartInstance : ICanDropRule
        {
            public bool CanDrop(ViewDesignerServices services, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode item, Infragistics.Prototypes.Documents.Services.DataObjectTreeNode target, IList<Infragistics.Prototypes.Documents.Services.DataObjectTreeNode> otherSelectedNodes)
            {
                // Any ScreenPartInstance target is refused, whatever is being dropped.
                return !(target.Model is ScreenPartInstance);
            }
        }

        #endregion

        #endregion
    }
}
