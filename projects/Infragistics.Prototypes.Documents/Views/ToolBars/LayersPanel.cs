/*
 * Shows the active layer's part of the designer model tree as a flat, indented list of rows that
 * drives a virtualizing tree control, and keeps that list in step with the model, the designer
 * selection and horizontal scrolling. Bind subscribes to the designer services and loads the list,
 * and Unbind removes those subscriptions. Attached properties on each DataObjectTreeNode hold its
 * level, expanded state, displayed children, expander visibility and name view model. Node
 * additions and removals are buffered in two sets and applied when an undoable transaction ends or
 * from a queued UI callback. Selection flows both ways, and two flags stop each direction from
 * echoing the other.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Model.Views;
    using System.Collections.Specialized;
    using System.Windows.Data;
    using System;
    using Infragistics.Prototypes.Documents.Views.Tasks;
    using Infragistics.Models.Data.Transactions;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Control = Infragistics.Prototypes.Model.Views.Control;
    using DataObject = Infragistics.Models.Data.DataObject;
    using Type = System.Type;

    public partial class LayersPanel : UserControl, IDisposable
    {
        /// <summary>
        /// Tree nodes added to the model but not yet placed in the list. If a node is added and
        /// then removed before processing, the two events cancel and neither set keeps it.
        /// </summary>
        private readonly HashSet<DataObjectTreeNode> _nodesToAdd = new HashSet<DataObjectTreeNode>();
        /// <summary>
        /// Tree nodes removed from the model but not yet taken out of the list. These are applied
        /// before the pending additions in ProcessAddedRemovedNodes.
        /// </summary>
        private readonly HashSet<DataObjectTreeNode> _nodesToRemove = new HashSet<DataObjectTreeNode>();
        /// <summary>
        /// InitNode still lists nodes whose model has one of these exact runtime types, but gives
        /// them an empty displayed-children collection, so nothing below them appears in the panel.
        /// </summary>
        internal static readonly List<Type> PruneTypes = new List<Type>() {typeof(ScreenPartInstance), typeof(Infragistics.Prototypes.Model.Views.Controls.Menu), typeof(Infragistics.Prototypes.Model.Views.Controls.ButtonBar)};
        public const int LevelOffset = 15;
        /// <summary>
        /// Expand all and Collapse all start from listed nodes at this level, and their buttons
        /// only consider nodes at this level or deeper.
        /// </summary>
        private const int MinCollapsibleLevel = 2;
        private ViewDesignerServices _services;
        /// <summary>
        /// Resolved lazily from the visual tree on first access and then cached. See the properties
        /// below.
        /// </summary>
        private ScrollViewer _elementsTreeScrollViewer;
        private ScrollBar _elementsTreeScollViewerHorizontalScrollBar;
        private ScrollBar _elementsTreeHorizontalScrollBar;
        /// <summary>
        /// Makes sure the scroll-bar wiring in LayersPanelLoaded runs only once, although Loaded
        /// can fire each time the control re-enters the visual tree.
        /// </summary>
        private bool _registeredScrolls;
        /// <summary>
        /// True between BeforeEditedStateChange and EditedStateChanged. Node add and remove events
        /// are ignored during that span because EditedStateChanged rebuilds the whole list
        /// afterwards.
        /// </summary>
        private bool _isChangingContext;
        /// <summary>
        /// True while a ProcessAddedRemovedNodes callback is queued, so at most one is pending.
        /// Clearing it turns a queued callback into a no-op.
        /// </summary>
        private bool _updatesNodesQueued;
        /// <summary>
        /// Set while tree-originated selection is pushed to the selection services, so
        /// OnSelectionServicesSelectionChanged ignores the echo.
        /// </summary>
        private bool _selectionChangedFromTree;
        /// <summary>
        /// Set while this control changes the tree's SelectedItems itself, so
        /// TreeSelectedItemsCollectionChanged doesn't push those changes back to the selection
        /// services.
        /// </summary>
        private bool _selectionChangedFromOutside;
        /// <summary>
        /// Set around EditParentContainer, which can change the tree selection again while the tree
        /// selection handler is still running.
        /// </summary>
        private bool _editingParentContainer;
        private bool _isBound;
        private bool _isDisposed;

        /// <summary>
        /// The displayed rows in display order. The rows of an expanded node's displayed children
        /// follow it contiguously. The active layer node itself is not inserted by LoadTreeContent;
        /// only its displayed children and their descendants are.
        /// </summary>
        private ObservableCollection<DataObjectTreeNode> _elementsTreeItemSource = new ObservableCollection<DataObjectTreeNode>();
        /// <summary>
        /// Model ids the user collapsed with a row's toggle button. InitNode expands every other
        /// node, so these collapses survive rebuilds of the list.
        /// </summary>
        private List<string> _userCollapsedNodeIds = new List<string>();

        /// <summary>
        /// Any change to the row list re-evaluates the empty-panel placeholder and the Expand all
        /// and Collapse all buttons.
        /// </summary>
        public LayersPanel()
        {
            InitializeComponent();
            this.KeyDown += this.LayersPanelKeyDown;
            this.Loaded += this.LayersPanelLoaded;
            this.Unloaded += this.LayersPanelUnloaded;
            this.SizeChanged += this.LayersPanelSizeChanged;
            this._elementsTreeItemSource.CollectionChanged += this.ElementsTreeItemSourceCollectionChanged;
        }

        /// <summary>
        /// Set to the control's full actual size on every size change, starting at the origin.
        /// </summary>
        public Rect ScrollViewerClipping { get { return (Rect)this.GetValue(ScrollViewerClippingProperty); } set { this.SetValue(ScrollViewerClippingProperty, value); } }

        /// <summary>
        /// Holds the negative of the outer horizontal bar's value, truncated to int. For example, a
        /// value of 37.6 gives -37. It is subtracted from the inner bar's maximum when the outer
        /// bar's range is set.
        /// </summary>
        public int ScrollShift { get { return (int)this.GetValue(ScrollShiftProperty); } set { this.SetValue(ScrollShiftProperty, value); } }

        public ViewDesignerServices ViewDesignerServices { get { return this._services; } }

        /// <summary>
        /// Looks up the tree node for the layer manager's active content. The content is cast to
        /// DataObject, so it must be one or null.
        /// </summary>
        internal DataObjectTreeNode ActiveLayerTreeNode
        {
            get
            {
                return this.ViewDesignerServices.Tree.Find((DataObject)this.ViewDesignerServices.LayerManager.ActiveContent);
            }
        }
        /// <summary>
        /// Found by searching the tree's visual children for the first ScrollViewer, then cached.
        /// This can only succeed once the tree's template has been applied.
        /// </summary>
        private ScrollViewer ElementsTreeScrollViewer { get { return this._elementsTreeScrollViewer ?? (this._elementsTreeScrollViewer = this.ElementsTree.FindVisualChildByType<ScrollViewer>()); } }

        /// <summary>
        /// This is the tree's own horizontal bar inside its scroll viewer. Its range is copied to
        /// the outer bar, and its value is driven from the outer bar.
        /// </summary>
        private ScrollBar ElementsTreeScollViewerHorizontalScrollBar { get { return this._elementsTreeScollViewerHorizontalScrollBar ?? (this._elementsTreeScollViewerHorizontalScrollBar = this.ElementsTreeScrollViewer.FindVisualChildByType<ScrollBar>(d => d.Orientation == Orientation.Horizontal)); } }

        /// <summary>
        /// This is the separately named bar the user actually drags. Its ValueChanged handler moves
        /// the inner bar.
        /// </summary>
        private ScrollBar ElementsTreeHorizontalScrollBar { get { return this._elementsTreeHorizontalScrollBar ?? (this._elementsTreeHorizontalScrollBar = this.ElementsTree.FindVisualChildByType<ScrollBar>(sb => sb.Name == "ElementsTreeHorizontalScrollBar")); } }

        public static Visibility GetExpanderVisibility(DependencyObject node) { return (Visibility)node.GetValue(ExpanderVisibilityProperty); }
        public static void SetExpanderVisibility(DependencyObject node, Visibility value) { node.SetValue(ExpanderVisibilityProperty, value); }

        public static ControlNameViewModel GetNameViewModel(DependencyObject node) { return (ControlNameViewModel)node.GetValue(NameViewModelProperty); }
        public static void SetNameViewModel(DependencyObject node, ControlNameViewModel value) { node.SetValue(NameViewModelProperty, value); }

        /// <summary>
        /// The children shown under a node in this panel. This can differ from node.Children: it is
        /// the grandchildren for a two-child TabItem, empty for PruneTypes, or a hidden child's
        /// children when that child is its ancestor's only child.
        /// </summary>
        public static readonly DependencyProperty LayersPanelChildrenProperty = DependencyProperty.RegisterAttached("LayersPanelChildren", typeof(ObservableCollection<DataObjectTreeNode>), typeof(LayersPanel), new PropertyMetadata(null));

        public static ObservableCollection<DataObjectTreeNode> GetLayersPanelChildren(DependencyObject node) { return (ObservableCollection<DataObjectTreeNode>)node.GetValue(LayersPanelChildrenProperty); }
        /// <summary>
        /// For the model root node this returns the displayed children in their stored order. For
        /// any other node it sorts them by OrderElementAndLayers. A null collection gives an empty
        /// sequence in both cases.
        /// </summary>
        public IEnumerable<DataObjectTreeNode> GetOrderedLayersPanelChildren(DataObjectTreeNode node)
        {
            if (this._services.ModelRoot == node.Model)
            {
                return (IEnumerable<DataObjectTreeNode>)node.GetValue(LayersPanelChildrenProperty) ?? DataPool.Empty<DataObjectTreeNode>();
            }

            var children = (ObservableCollection<DataObjectTreeNode>)node.GetValue(LayersPanelChildrenProperty);
            if (children == null)
            {
                return DataPool.Empty<DataObjectTreeNode>();
            }
            return OrderElementAndLayers(children);
        }

        public static void SetLayersPanelChildren(DependencyObject node, ObservableCollection<DataObjectTreeNode> value) { node.SetValue(LayersPanelChildrenProperty, value); }

        /// <summary>
        /// Whether the node's displayed children are inserted into the row list after it. InitNode
        /// sets it to true unless the user collapsed the node.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.RegisterAttached("IsExpanded", typeof(bool), typeof(LayersPanel), null);
        /// <summary>
        /// Level is 0 when the parent node's model is null and the parent's level plus one
        /// otherwise. A hidden only-child takes its ancestor's level instead.
        /// </summary>
        public static readonly DependencyProperty LevelProperty = DependencyProperty.RegisterAttached("Level", typeof(int), typeof(LayersPanel), null);

        public static int GetLevel(DependencyObject node) { return (int)node.GetValue(LevelProperty); }
        public static void SetLevel(DependencyObject node, int value) { node.SetValue(LevelProperty, value); }
        public static bool GetIsExpanded(DependencyObject node) { return (bool)node.GetValue(IsExpandedProperty); }
        public static void SetIsExpanded(DependencyObject node, bool value) { node.SetValue(IsExpandedProperty, value); }

        public static readonly DependencyProperty NameViewModelProperty = DependencyProperty.RegisterAttached("NameViewModel", typeof(ControlNameViewModel), typeof(LayersPanel), null);
        public static readonly DependencyProperty ExpanderVisibilityProperty = DependencyProperty.RegisterAttached("ExpanderVisibility", typeof(Visibility), typeof(LayersPanel), null);
        public static readonly DependencyProperty ScrollShiftProperty = DependencyProperty.Register("ScrollShift", typeof(int), typeof(LayersPanel), null);
        public static readonly DependencyProperty ScrollViewerClippingProperty = DependencyProperty.Register("ScrollViewerClipping", typeof(Rect), typeof(LayersPanel), null);

        /// <summary>
        /// _isDisposed is set first so no new processing gets queued, and Unbind runs before the
        /// list is cleared. The root handler is removed with a new delegate for the same method,
        /// which matches the one added in LayersPanelLoaded.
        /// </summary>
        public void Dispose()
        {
            this._isDisposed = true;
            this.Unbind();
            this._elementsTreeItemSource.Clear();
            Application.Current.RootVisual.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.SurfaceMouseDown));
            this.ElementsTree.LastSelected = null;
            this.ElementsTree.Services = null;
        }

        /// <summary>
        /// Only the first call while unbound has any effect. LoadTreeContent runs before the
        /// selection subscriptions are made, so building the rows isn't routed through the
        /// selection handlers.
        /// </summary>
        public void Bind(ViewDesignerServices services)
        {
            DataContract.NotNull(services, "services");
            if (!this._isBound)
            {
                this._isBound = true;
                this._services = services;

                this.ElementsTree.Services = this._services;
                // The tree asks this predicate whether a row is selected. It answers from the
                // selection services, and is false for non-tree-node items or after Unbind has
                // cleared _services.
                this.ElementsTree.IsSelected = item =>
                    {
                        DataObjectTreeNode node = item as DataObjectTreeNode;
                        return node != null && this._services != null &&
                               this._services.SelectionServices.IsSelected(node.Model);
                    };

                this._services.LayerManager.ActiveLayerChanged += this.OnActiveLayerChanged;
                this._services.TreeServices.NodeAdded += this.TreeServicesNodeAdded;
                this._services.TreeServices.NodeRemoved += this.TreeServicesNodeRemoved;
                this._services.UndoRedoServices.Ended += this.TransactionEnded;

                this._services.SceneEditorServices.BeforeEditedStateChange += this.BeforeEditedStateChange;
                this._services.SceneEditorServices.EditedStateChanged += this.EditedStateChanged;

                this._services.TemplateEditorServices.EditEnded += this.TemplateEditorServicesEditEnded;

                this.LoadTreeContent();

                this._services.SelectionServices.SelectionChanged += this.OnSelectionServicesSelectionChanged;
                this._services.SelectionServices.SubSelectionChanged += this.OnSelectionServicesSubSelectionChanged;

                this.ElementsTree.SelectionChanged += this.TreeSelectedItemsCollectionChanged;
                this.ElementsTree.KeyDown += this.LayersPanelKeyDown;
                this.ElementsTree.ItemMouseEnter += this.ElementsTreeItemMouseEnter;
                this.ElementsTree.ItemMouseLeave += this.ElementsTreeItemMouseLeave;
                this.ElementsTree.ItemDobleClick += this.ElementsTreeItemDobleClick;
                this.ElementsTree.ItemSizeChanged += this.ItemSizeChanged;
            }
        }

        /// <summary>
        /// Empties the list while the services are still set, removes every subscription made in
        /// Bind, and resets the pending state so a later Bind starts fresh. A callback that is
        /// still queued finds _updatesNodesQueued false and does nothing.
        /// </summary>
        public void Unbind()
        {
            if (this._isBound)
            {
                this._isBound = false;

                this.ClearElementInTree();

                this._services.LayerManager.ActiveLayerChanged -= this.OnActiveLayerChanged;
                this._services.TreeServices.NodeAdded -= this.TreeServicesNodeAdded;
                this._services.TreeServices.NodeRemoved -= this.TreeServicesNodeRemoved;

                this._services.SelectionServices.SelectionChanged -= this.OnSelectionServicesSelectionChanged;
                this._services.SelectionServices.SubSelectionChanged -= this.OnSelectionServicesSubSelectionChanged;

                this.ElementsTree.SelectionChanged -= this.TreeSelectedItemsCollectionChanged;
                this.ElementsTree.KeyDown -= this.LayersPanelKeyDown;
                this.ElementsTree.ItemMouseEnter -= this.ElementsTreeItemMouseEnter;
                this.ElementsTree.ItemMouseLeave -= this.ElementsTreeItemMouseLeave;
                this.ElementsTree.ItemDobleClick -= this.ElementsTreeItemDobleClick;
                this.ElementsTree.ItemSizeChanged -= this.ItemSizeChanged;

                this._services.SceneEditorServices.BeforeEditedStateChange -= this.BeforeEditedStateChange;
                this._services.SceneEditorServices.EditedStateChanged -= this.EditedStateChanged;
                this._services.TemplateEditorServices.EditEnded -= this.TemplateEditorServicesEditEnded;
                this._services.UndoRedoServices.Ended -= this.TransactionEnded;
                this._services = null;

                this._nodesToAdd.Clear();
                this._nodesToRemove.Clear();
                this._updatesNodesQueued = false;
                this._isChangingContext = false;
            }
        }

        /// <summary>
        /// Searches the item's visual children for the row's name editor, which exists only once
        /// the row's template is applied.
        /// </summary>
        internal static ControlNameEdit GetItemDescriptionControl(ListBoxItem item)
        {
            return item.FindVisualChildByType<ControlNameEdit>();
        }

        /// <summary>
        /// Expects the item to contain a ControlNameEdit, since the editor's Text is read without a
        /// check.
        /// </summary>
        internal static string GetItemDescriptionText(ListBoxItem item)
        {
            ControlNameEdit edit = LayersPanel.GetItemDescriptionControl(item);
            return edit.Text;
        }

        /// <summary>
        /// A depth-first search through displayed children, starting at ancestor. It returns the
        /// node whose displayed children directly contain node, or null if node isn't found below
        /// ancestor.
        /// </summary>
        internal static DataObjectTreeNode GetLayersPanelParent(DataObjectTreeNode node, DataObjectTreeNode ancestor)
        {
            ObservableCollection<DataObjectTreeNode> children = GetLayersPanelChildren(ancestor);
            if (children == null)
            {
                return null;
            }
            foreach (DataObjectTreeNode child in children)
            {
                if (child == node)
                {
                    return ancestor;
                }

                DataObjectTreeNode parent = GetLayersPanelParent(node, child);
                if (parent != null)
                {
                    return parent;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the displayed parent by searching from the active layer node, so nodes outside the
        /// active layer give null.
        /// </summary>
        internal DataObjectTreeNode GetLayersPanelParent(DataObjectTreeNode node)
        {
            return GetLayersPanelParent(node, this.ActiveLayerTreeNode);
        }

        internal DataObjectTreeNode GetTreeNodeFromModel(DataObject model)
        {
            return this._services.TreeServices.Tree.Find(model);
        }

        /// <summary>
        /// Walks model-tree parents upward, marking each expanded and inserting its children. A
        /// nearer parent that is not yet listed is skipped at first. When a higher ancestor later
        /// adds its children, AddChildrenToTree recurses into the ones already flagged as expanded,
        /// so the whole path ends up listed.
        /// </summary>
        internal void ExpandPath(DataObjectTreeNode node)
        {
            for (DataObjectTreeNode current = node.Parent; current != null; current = current.Parent)
            {
                SetIsExpanded(current, true);
                this.NodeExpanded(current);
            }
        }

        /// <summary>
        /// Collapses in post-order over model-tree children, so descendants are flagged and their
        /// rows removed before the node itself.
        /// </summary>
        internal void CollapsePath(DataObjectTreeNode node)
        {
            foreach (DataObjectTreeNode child in node.Children)
            {
                this.CollapsePath(child);
            }
            SetIsExpanded(node, false);
            this.NodeCollapsed(node);
        }

        /// <summary>
        /// Expands in pre-order. Each node's children are inserted before recursing, and the
        /// recursive calls then find their children already listed and stop early.
        /// </summary>
        internal void ExpandSubTree(DataObjectTreeNode node)
        {
            SetIsExpanded(node, true);
            this.NodeExpanded(node);
            foreach (DataObjectTreeNode child in node.Children)
            {
                this.ExpandSubTree(child);
            }
        }

        private void ItemSizeChanged(object sender, EventArgs e)
        {
            this.UpdateHorizontalScrollProperties();
        }

        /// <summary>
        /// Any earlier highlight is cleared first. Models with empty bounds on the design surface
        /// get no highlight.
        /// </summary>
        private void ElementsTreeItemMouseEnter(object sender, EventArgs e)
        {
            this._services.HighlightServices.StopHighlighting();
            var node = (DataObjectTreeNode)((FrameworkElement)sender).DataContext;
            if (this._services.Tree.GetBounds(node.Model).IsEmpty)
            {
                return;
            }
            this._services.HighlightServices.HighlightOnlyItem(node.Model);
        }
        private void ElementsTreeItemMouseLeave(object sender, EventArgs e)
        {
            this._services.HighlightServices.StopHighlighting();
        }

        /// <summary>
        /// Recomputes the attached properties for the new active layer, then empties the displayed
        /// list.
        /// </summary>
        private void OnActiveLayerChanged(object sender, EventArgs e)
        {
            this.InitTree(this.ActiveLayerTreeNode);
            this.ClearElementInTree();
        }

        private void LayersPanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ScrollViewerClipping = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
        }
        /// <summary>
        /// The horizontal wheel helper is registered on every load. The scroll-bar wiring runs only
        /// once, and only if the named outer bar exists in the template. Passing true to AddHandler
        /// means SurfaceMouseDown also receives clicks that other elements have already handled.
        /// </summary>
        private void LayersPanelLoaded(object sender, RoutedEventArgs e)
        {
            HorizontalMouseWheelHelper.RegisterHorizontalMouseWheel(this.ElementsTree, this.OnHorizontalMouseWheel, true);

            if (!this._registeredScrolls && this.ElementsTreeHorizontalScrollBar != null)
            {
                this.UpdateHorizontalScrollProperties();
                this.ElementsTree.ItemLoaded += this.ElementsTreeVirtualizedItemsChanged;
                this.ElementsTree.ItemUnLoaded += this.ElementsTreeVirtualizedItemsChanged;
                // The outer bar's Visibility is bound to its own Maximum through the converter, so
                // its visibility follows the range copied from the inner bar.
                this.ElementsTreeHorizontalScrollBar.SetBinding(
                    VisibilityProperty,
                    new Binding
                        {
                            Source = this.ElementsTreeHorizontalScrollBar,
                            Path = new PropertyPath(RangeBase.MaximumProperty),
                            Converter = new ScrollBarVisibilityConverter()
                        });
                this.ElementsTreeHorizontalScrollBar.ValueChanged += this.HorizontalScrollBarValueChanged;
                this._registeredScrolls = true;
            }

            Application.Current.RootVisual.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.SurfaceMouseDown), true);
        }

        /// <summary>
        /// Shift plus wheel is marked handled so the list doesn't process it further as vertical
        /// scrolling.
        /// </summary>
        private void ScrollViewerContentMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Subtracts the wheel delta from the outer bar's value. For example, a delta of 120 moves
        /// the value 120 units left. The bar's ValueChanged handler then moves the inner bar.
        /// </summary>
        private void OnHorizontalMouseWheel(object sender, Infragistics.Prototypes.Extensions.MouseWheelEventArgs e)
        {
            var hScroll = this.ElementsTreeHorizontalScrollBar;
            hScroll.Value -= e.Delta;
        }

        private void ElementsTreeVirtualizedItemsChanged(object sender, EventArgs e)
        {
            this.UpdateHorizontalScrollProperties();
        }

        /// <summary>
        /// Copies the viewport and range from the inner bar to the outer bar, extending the maximum
        /// by the shift. For example, an inner maximum of 200 with ScrollShift -40 gives 240.
        /// </summary>
        private void UpdateHorizontalScrollProperties()
        {
            this.ElementsTreeHorizontalScrollBar.ViewportSize = this.ElementsTreeScollViewerHorizontalScrollBar.ViewportSize;
            this.ElementsTreeHorizontalScrollBar.Maximum = this.ElementsTreeScollViewerHorizontalScrollBar.Maximum - this.ScrollShift;
            this.ElementsTreeHorizontalScrollBar.Minimum = this.ElementsTreeScollViewerHorizontalScrollBar.Minimum;
        }

        /// <summary>
        /// Undoes the root-visual handler and wheel registration from LayersPanelLoaded. Both are
        /// added again on the next load.
        /// </summary>
        private void LayersPanelUnloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.RootVisual.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.SurfaceMouseDown));

            HorizontalMouseWheelHelper.UnregisterHorizontalMouseWheel(this.ElementsTree, this.OnHorizontalMouseWheel);
        }

        /// <summary>
        /// Only clicks outside the panel's bounds are handled. For each model selected only in this
        /// panel whose row is still selected: if it is now selectable and selected on the surface,
        /// it leaves the panel-only list; otherwise its row is deselected.
        /// </summary>
        private void SurfaceMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this._services == null)
            {
                return;
            }
            Point pt = e.GetPosition(this);
            if (pt.X < 0 || pt.Y < 0 || pt.X > this.ActualWidth || pt.Y > this.ActualHeight)
            {
                // Iterates backwards because entries can be removed from
                // SelectedOnlyOnElementsAndLayers inside the loop.
                for (var i = this._services.SelectedOnlyOnElementsAndLayers.Count - 1; i >= 0; i--)
                {
                    var o = this._services.SelectedOnlyOnElementsAndLayers[i];
                    var layersPanelItem = this.ElementsTree.SelectedItems.OfType<DataObjectTreeNode>().FirstOrDefault(node=>node.Model == o);
                    if (layersPanelItem != null)
                    {
                        if (this._services.IsSelectable(layersPanelItem.Model) && this._services.SelectionServices.IsSelected(layersPanelItem.Model))
                        {
                            this._services.SelectedOnlyOnElementsAndLayers.Remove(o);
                        }
                        else
                        {
                            this.ElementsTree.SelectedItems.Remove(layersPanelItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the shift, then moves the tree's inner bar to the same value so the list content
        /// scrolls with the outer bar.
        /// </summary>
        private void HorizontalScrollBarValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double shift = -e.NewValue;
            this.ScrollShift = (int)shift;
            this.ElementsTreeScollViewerHorizontalScrollBar.Value = e.NewValue;
        }

        /// <summary>
        /// This handler is attached both to the tree and to the panel. Marking the event handled on
        /// the tree keeps the bubbling panel handler from deleting a second time. The deletion runs
        /// as one undoable transaction.
        /// </summary>
        private void LayersPanelKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && this._services != null)
            {
                e.Handled = true;
                this._services.ExecuteInsideTransaction("Delete", () => this._services.DeleteSelectedElements());
            }
        }

        /// <summary>
        /// Ancestors are expanded first so the item has a row in the list before ScrollIntoView is
        /// called.
        /// </summary>
        private void ScrollToItem(DataObjectTreeNode item)
        {
            this.ExpandPath(item);
            this.ElementsTree.ScrollIntoView(item);
        }

        /// <summary>
        /// Mirrors a designer selection change into the tree's SelectedItems. Changes that this
        /// panel started are ignored. Nodes still waiting in _nodesToAdd are not selected here
        /// because they have no row yet.
        /// </summary>
        private void OnSelectionServicesSelectionChanged(object sender, Infragistics.Designers.Services.SelectionChangedEventArgs e)
        {
            if (this._selectionChangedFromTree)
            {
                return;
            }

            DataContract.Assert(!this._selectionChangedFromOutside);
            this._selectionChangedFromOutside = true;
            try
            {
                foreach (DataObject obj in e.AddedItems)
                {
                    DataObjectTreeNode treeNode = this._services.TreeServices.Tree.Find(obj);
                    if (treeNode != null && !this._nodesToAdd.Contains(treeNode) && !this.ElementsTree.SelectedItems.Contains(treeNode))
                    {
                        this.ElementsTree.SelectedItems.Add(treeNode);
                        this.ScrollToItem(treeNode);
                    }
                }
                foreach (DataObject obj in e.RemovedItems)
                {
                    DataObjectTreeNode treeNode = this._services.TreeServices.Tree.Find(obj);
                    if (treeNode != null)
                    {
                        this.ElementsTree.SelectedItems.Remove(treeNode);
                    }
                }
                // A final pass deselects rows whose model is neither in the selection nor the
                // sub-selection, which catches rows left selected by earlier changes.
                List<DataObjectTreeNode> selectedItemsNotContainedInSelection = this.ElementsTree.SelectedItems.OfType<DataObjectTreeNode>().Where(treeSelectedItem => !this._services.SelectionServices.Selection.Contains(treeSelectedItem.Model) && this._services.SelectionServices.SubSelection != treeSelectedItem.Model).ToList();
                foreach (DataObjectTreeNode treeNodePreviouslySelected in selectedItemsNotContainedInSelection)
                {
                    this.ElementsTree.SelectedItems.Remove(treeNodePreviouslySelected);
                }
            }
            finally
            {
                this._selectionChangedFromOutside = false;
            }
        }

        /// <summary>
        /// Wraps the old and new sub-selection as one-element arrays, or the empty array when null,
        /// and reuses the selection handler.
        /// </summary>
        private void OnSelectionServicesSubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
        {
            this.OnSelectionServicesSelectionChanged(sender, new Infragistics.Designers.Services.SelectionChangedEventArgs(e.OldSubSelection == null ? DataObject.EmptyDataObjects : new DataObject[]{e.OldSubSelection}, e.NewSubSelection == null ? DataObject.EmptyDataObjects : new DataObject[]{e.NewSubSelection}));
        }

        /// <summary>
        /// Only Control models qualify. The selectability check counts locked and hidden elements
        /// but ignores a selected parent.
        /// </summary>
        private bool CanSelect(DataObject obj)
        {
            Control c = obj as Control;
            return c != null && this._services.IsSelectable(obj, addingToSelection: true, ignoreLocked: false, ignoreParentSelected: true, ignoreHidden: false);
        }

        /// <summary>
        /// Pushes tree row selection to the designer. Ignored while the change came from outside,
        /// during parent-container editing, or while the tree is configuring an element.
        /// </summary>
        private void TreeSelectedItemsCollectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this._selectionChangedFromOutside || this._editingParentContainer || this.ElementsTree.IsConfiguringElement)
            {
                return;
            }

            DataContract.Assert(!this._selectionChangedFromTree);
            this._selectionChangedFromTree = true;
            try
            {
                foreach (DataObjectTreeNode node in e.AddedItems)
                {
                    DataObject modelToSelect = node.Model;
                    if (modelToSelect != null)
                    {
                        bool selectedContainer = false;
                        Rect nodeBounds = this._services.Tree.GetBounds(node.Model);
                        // A node is acted on if it has bounds on the surface, or if it is
                        // sub-selectable and its parent node has bounds.
                        if (!nodeBounds.IsEmpty || (this._services.IsSubSelectable(node.Model) && !this._services.Tree.GetBounds(node.Parent.Model).IsEmpty))
                        {
                            DataObject subSelection = (this._services.IsSubSelectable(modelToSelect) ? modelToSelect : null);

                            if (subSelection != null)
                            {
                                // For a sub-selectable node, the model to select becomes the
                                // nearest ancestor whose metadata is not sub-selectable and is in
                                // the visual tree, or null if there is none.
                                DataObjectTreeNode selectableParent = this._services.Tree.GetFirstAncestor(node, m => m.Model != null && !this._services.ControlDesignServices.GetMetadata(m.Model).IsSubSelectable && this._services.ControlDesignServices.GetMetadata(m.Model).InVisualTree);
                                modelToSelect = (selectableParent != null) ? selectableParent.Model : null;
                            }
                            if (modelToSelect != null && this.CanSelect(modelToSelect))
                            {
                                Control control = (Control)node.Model;
                                // With one selected row, the parent container is opened for
                                // editing and the selection counts only if the control has a
                                // parent control. With several rows, it counts only if every
                                // selected row's container equals this control's container.
                                if (this.ElementsTree.SelectedItems.Count == 1)
                                {
                                    this._editingParentContainer = true;                                   
                                    this._services.ContainerEditServices.EditParentContainer(control, Services.ControlContentsEditServices.ContainerEditSource.ElementsAndLayers);
                                    this._editingParentContainer = false;
                                    selectedContainer = control.ParentControl != null;
                                }
                                else
                                {
                                    ViewElement parentControlContainer = this._services.ContainerEditServices.GetContainer(control);
                                    if (this.GetSelectedItemsContainers().All(c => c == parentControlContainer))
                                    {
                                        selectedContainer = true;
                                    }
                                }
                            }

                            if (selectedContainer)
                            {
                                // A sub-selected item is reached by beginning edit on its
                                // selectable ancestor and moving to the item inside a transaction.
                                // Otherwise the model is selected normally.
                                if (subSelection != null)
                                {
                                    if (this._services.ControlDesignServices.TryBeginEdit(modelToSelect, false))
                                    {
                                        this._services.ExecuteInsideTransaction(Views.SR.TransactionSwitchCell, () => this._services.ControlDesignServices.MoveTo(subSelection));
                                    }
                                }
                                else
                                {
                                    this._services.SelectionServices.Select(modelToSelect);
                                }
                            }
                        }

                        // A row the surface didn't take is remembered as selected only in this
                        // panel, so SurfaceMouseDown can deselect it later.
                        if (!selectedContainer && !this._services.SelectedOnlyOnElementsAndLayers.Contains(node.Model) && !this._services.SelectionServices.IsSelectedOrSubselected(node.Model))
                        {
                            this._services.SelectedOnlyOnElementsAndLayers.Add(node.Model);
                        }
                    }
                }

                if (e.RemovedItems.Count > 0)
                {
                    foreach (DataObjectTreeNode node in e.RemovedItems)
                    {
                        DataObjectTreeNode currentInTree = this._services.TreeServices.Tree.Find(node.Model);

                        // Only a removed row that is still the tree's current node for its model
                        // unselects that model, so a stale node for the same model doesn't clear
                        // the selection.
                        if (currentInTree == node)
                        {
                            DataObject modelToUnselect = node.Model;
                            this._services.SelectionServices.Unselect(modelToUnselect);
                            this._services.SelectedOnlyOnElementsAndLayers.Remove(modelToUnselect);

                            IItem item = node.Model as IItem;
                            // When the removed row was the sub-selection, the parent chosen for
                            // selection while editing is also unselected.
                            if (item != null && this._services.SelectionServices.SubSelection == item)
                            {
                                var parentToBeSelectedWhileEditing = this._services.ControlDesignServices.GetParentToBeSelectedWhileEditing(item as DataObject);
                                this._services.SelectionServices.Unselect(parentToBeSelectedWhileEditing);
                            }
                        }
                    }
                }

                this._services.Surface.FocusDesignSurface();
            }
            finally
            {
                this._selectionChangedFromTree = false;
            }
        }

        /// <summary>
        /// Returns the container of each selected row's model, skipping models that are not
        /// ViewElements.
        /// </summary>
        private IEnumerable<ViewElement> GetSelectedItemsContainers()
        {
            return
                this.ElementsTree.SelectedItems.OfType<DataObjectTreeNode>().Select(
                    node => node.Model).OfType<ViewElement>().Select(
                        this._services.ContainerEditServices.GetContainer);
        }

        /// <summary>
        /// A double-click enables renaming only when the model type's design metadata allows it.
        /// Rows without a name view model are ignored.
        /// </summary>
        private void ElementsTreeItemDobleClick(object sender, MouseButtonEventArgs e)
        {
            var item = (ListBoxItem)sender;
            var node = (DataObjectTreeNode)((FrameworkElement)item).DataContext;
            var nameViewModel = GetNameViewModel(node);
            if (nameViewModel == null)
            {
                return;
            }
            nameViewModel.EditEnabled = node.Model.GetDataType().GetMetadata<DesignMetadata>(true).CanBeRenamed;
        }

        /// <summary>
        /// Every undoable transaction end applies the buffered node changes, including those
        /// collected while the transaction was in progress.
        /// </summary>
        private void TransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            this.ProcessAddedRemovedNodes();
        }

        /// <summary>
        /// Clears the queued flag first so a queued callback finds nothing left to do. Removals are
        /// applied before additions, and the list edits are marked as coming from outside so the
        /// tree doesn't push them back as selection changes.
        /// </summary>
        private void ProcessAddedRemovedNodes()
        {
            this._updatesNodesQueued = false;

            if (this._nodesToAdd.Count == 0 && this._nodesToRemove.Count == 0)
            {
                return;
            }
            try
            {
                this._selectionChangedFromOutside = true;
                foreach (DataObjectTreeNode nodeToRemove in this._nodesToRemove)
                {
                    this.RemoveElementInTree(nodeToRemove);
                }
                this._nodesToRemove.Clear();

                if (this._nodesToAdd.Count > 0)
                {
                    // Additions are sorted into display order so that, when each one is
                    // positioned, the parent and earlier siblings it depends on have already been
                    // placed.
                    List<DataObjectTreeNode> sortedAdded = this.OrderElementAndLayers(this._nodesToAdd).ToList();
                    foreach (DataObjectTreeNode treeNode in sortedAdded)
                    {
                        bool shouldDisplayNodeInLeftPanel;
                        this.InitNode(treeNode, out shouldDisplayNodeInLeftPanel);
                        if (!shouldDisplayNodeInLeftPanel || this._elementsTreeItemSource.Contains(treeNode))
                        {
                            continue;
                        }
                        // A node that isn't a direct child of the active layer is inserted only if
                        // every displayed ancestor, from the active layer down to its displayed
                        // parent, is expanded. The last ancestor yielded is that direct displayed
                        // parent.
                        bool isChildOfActiveLayer = treeNode.Parent == this.ActiveLayerTreeNode;
                        DataObjectTreeNode referenceParent;
                        if (isChildOfActiveLayer)
                        {
                            referenceParent = this.ActiveLayerTreeNode;
                        }
                        else
                        {
                            DataObjectTreeNode lastExpandedAncestor = null;
                            foreach (DataObjectTreeNode ancestor in this.GetAncestorsInLayersPanel(treeNode, this.ActiveLayerTreeNode))
                            {
                                if (!GetIsExpanded(ancestor))
                                {
                                    lastExpandedAncestor = null;
                                    break;
                                }
                                lastExpandedAncestor = ancestor;
                            }

                            if (lastExpandedAncestor == null)
                            {
                                continue;
                            }
                            referenceParent = lastExpandedAncestor;
                        }
                        // The insertion index is the reference parent's index plus one, plus the
                        // rows of each earlier displayed sibling. The active layer isn't listed,
                        // so its IndexOf is -1 and the count starts at 0. For example, a parent at
                        // index 4 with earlier siblings taking 3 rows and 1 row gives 4+3+1+1 = 9,
                        // clamped to the list's count.
                        int index = this._elementsTreeItemSource.IndexOf(referenceParent);
                        var children = this.GetOrderedLayersPanelChildren(referenceParent).ToList();
                        if (children != null)
                        {
                            for (int j = 0; j < children.Count; j++)
                            {
                                DataObjectTreeNode currentChild = children[j];
                                if (currentChild == treeNode)
                                {
                                    break;
                                }
                                index += this.DisplayedDescendants(currentChild);
                            }
                        }
                        index++;
                        index = Math.Min(index, this._elementsTreeItemSource.Count);
                        this.InsertElementInTree(index, treeNode);
                    }
                    this._nodesToAdd.Clear();
                }

                this.UpdateExpandersVisibility(this.ActiveLayerTreeNode);
                this.UpdateExpandCollapseButtonsVisibility();
            }
            finally
            {
                this._selectionChangedFromOutside = false;
            }
        }

        /// <summary>
        /// Sorts by a computed display rank. The cache is created per call and shared across the
        /// recursive rank computations.
        /// </summary>
        private IEnumerable<DataObjectTreeNode> OrderElementAndLayers(IEnumerable<DataObjectTreeNode> nodes)
        {
            Dictionary<DataObjectTreeNode, int> cache = new Dictionary<DataObjectTreeNode, int>();
            return nodes.OrderBy(x => this.ElementsAndLayersOrder(x, cache));
        }

        /// <summary>
        /// Ranks nodes in display order using model-tree subtree sizes. The active layer or a
        /// parentless node ranks -1. In a bottom-to-top list, the first child follows its parent
        /// and each later child follows its previous sibling's subtree. Otherwise the order is
        /// reversed: the last child follows the parent. For example, with a parent at rank 0 and
        /// leaf children A, B, C in default order, C is 1, B is 2 and A is 3.
        /// </summary>
        private int ElementsAndLayersOrder(DataObjectTreeNode node, Dictionary<DataObjectTreeNode, int> cache)
        {
            int result;
            if (cache.TryGetValue(node, out result))
            {
                return result;
            }
            if (node.Model == this.ActiveLayerTreeNode.Model || node.Parent == null)
            {
                result = -1;
            }
            else if (ListBottomToTop(node.Model))
            {
                int i = node.Parent.Children.IndexOf(node);
                if (i == 0)
                {
                    result = ElementsAndLayersOrder(node.Parent, cache) + 1;
                }
                else
                {
                    DataObjectTreeNode previous = node.Parent.Children[i - 1];
                    result = ElementsAndLayersOrder(previous, cache) + SubtreeItemsAmount(previous);
                }
            }
            else
            {
                int i = node.Parent.Children.IndexOf(node);
                if (i == node.Parent.Children.Count - 1)
                {
                    result = ElementsAndLayersOrder(node.Parent, cache) + 1;
                }
                else
                {
                    DataObjectTreeNode next = node.Parent.Children[i + 1];
                    result = ElementsAndLayersOrder(next, cache) + SubtreeItemsAmount(next);
                }
            }
            cache.Add(node, result);
            return result;
        }

        /// <summary>
        /// A control inside a container whose design peer implements the elements-and-layers
        /// interface uses that peer's flag. Other controls are bottom-to-top only when they are
        /// IItems, and non-controls never are.
        /// </summary>
        private bool ListBottomToTop(DataObject child)
        {
            var control = child as Control;
            if (control == null)
            {
                return false;
            }
            IContainer container = control.ParentContainer;
            if (container != null)
            {
                var designPeer = this._services.ControlDesignServices.GetDesignPeer<Infragistics.Prototypes.Controls.Design.IElementsAndLayersPeer>(container.Control);
                if (designPeer != null)
                {
                    return designPeer.ListBottomToTop;
                }
            }
            return child is IItem;
        }

        /// <summary>
        /// Counts the node plus all its model-tree descendants. For example, a leaf is 1, and a
        /// node with two leaf children is 3.
        /// </summary>
        private int SubtreeItemsAmount(DataObjectTreeNode node)
        {
            var result = 0;
            ObservableCollection<DataObjectTreeNode> children = node.Children;
            for (var i = 0; i < children.Count; i++)
            {
                DataObjectTreeNode child = children[i];
                result += this.SubtreeItemsAmount(child);
            }
            return result + 1;
        }

        /// <summary>
        /// Adds listed rows whose model is the sub-selection, or, when there is no sub-selection,
        /// is in the selection. It never removes rows.
        /// </summary>
        private void UpdateSelectedItemsInTree()
        {
            HashSet<DataObject> selection = this._services.SelectionServices.Selection;
            DataObject subSelection = this._services.SelectionServices.SubSelection;
            foreach (DataObjectTreeNode item in this._elementsTreeItemSource)
            {
                if (subSelection == item.Model || (subSelection == null && selection.Contains(item.Model)))
                {
                    this.ElementsTree.SelectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Counts the rows a node occupies: 1 when collapsed, otherwise 1 plus its displayed
        /// children's rows. For example, an expanded node with two collapsed children takes 3.
        /// </summary>
        private int DisplayedDescendants(DataObjectTreeNode node)
        {
            if (GetIsExpanded(node))
            {
                return 1 + LayersPanel.GetLayersPanelChildren(node).Sum(child => this.DisplayedDescendants(child));
            }
            return 1;
        }

        /// <summary>
        /// Yields the displayed path from fromAncestor down to child's direct displayed parent, top
        /// first. For example, layer L containing G containing X yields L and then G. It yields
        /// nothing if child isn't below fromAncestor.
        /// </summary>
        private IEnumerable<DataObjectTreeNode> GetAncestorsInLayersPanel(DataObjectTreeNode child, DataObjectTreeNode fromAncestor)
        {
            ObservableCollection<DataObjectTreeNode> children = GetLayersPanelChildren(fromAncestor);
            if (children == null)
            {
                yield break;
            }

            if (children.Contains(child))
            {
                yield return fromAncestor;
            }

            foreach (DataObjectTreeNode parent in children)
            {
                bool ancestorReturned = false;
                foreach (DataObjectTreeNode node in this.GetAncestorsInLayersPanel(child, parent))
                {
                    if (!ancestorReturned)
                    {
                        yield return fromAncestor;
                        ancestorReturned = true;
                    }
                    yield return node;
                }
            }
        }

        private void BeforeEditedStateChange(object sender, EventArgs e)
        {
            this._isChangingContext = true;
        }
        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            this._isChangingContext = false;
            // The edit context has finished switching, so the list is rebuilt for the new content.
            this.LoadTreeContent();
        }
        private void TemplateEditorServicesEditEnded(object sender, EventArgs e)
        {
            this.LoadTreeContent();
        }

        /// <summary>
        /// Attached properties must be initialised across the active layer's subtree before the
        /// list is built, because building reads each node's displayed children and expanded state.
        /// </summary>
        private void LoadTreeContent()
        {
            this.InitTree(this.ActiveLayerTreeNode);
            this.InitializeVirtualizingTree(this.GetOrderedLayersPanelChildren(this.ActiveLayerTreeNode));
        }

        /// <summary>
        /// Top-level rows are appended. Each expanded row's children are inserted directly after
        /// it, which is also the end of the list, so the display order holds. The ItemsSource and
        /// drag-drop target are reassigned on every rebuild.
        /// </summary>
        private void InitializeVirtualizingTree(IEnumerable<DataObjectTreeNode> nodes)
        {
            this.ClearElementInTree();
            foreach (DataObjectTreeNode node in nodes)
            {
                this.InsertElementInTree(node);
                if (GetIsExpanded(node))
                {
                   this.AddChildrenToTree(node);
                }
            }

            this.ElementsTree.ItemsSource = this._elementsTreeItemSource;

            this.dragDropTarget.Items = this._elementsTreeItemSource;
            this.dragDropTarget.LayersPanel = this;
            this.dragDropTarget.EndElementsAndLayersDragTask = this.ViewDesignerServices.Surface.Container.GetExportedValue<EndElementsAndLayersDragTask>();
        }

        /// <summary>
        /// Removing the id means later rebuilds keep this node expanded.
        /// </summary>
        private void NodeExpanded(object sender, RoutedEventArgs e)
        {
            var node = (DataObjectTreeNode)((ToggleButton)sender).DataContext;
            if (node != null)
            {
                this._userCollapsedNodeIds.Remove(((ViewElement)node.Model).Id);
                this.NodeExpanded(node);
            }
        }

        /// <summary>
        /// Rows inserted for the children start unselected, so the designer selection is re-applied
        /// to the list.
        /// </summary>
        private void NodeExpanded(DataObjectTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            SetIsExpanded(node, true);
            this.AddChildrenToTree(node);
            this.UpdateSelectedItemsInTree();
        }

        /// <summary>
        /// Does nothing when the node isn't listed or has no displayed children. Children are
        /// inserted right after the node, then expanded children are processed. Each recursive call
        /// looks up its index again, so the grandchildren go directly under their own parent and
        /// push later siblings down.
        /// </summary>
        private void AddChildrenToTree(DataObjectTreeNode node)
        {
            int offset = this._elementsTreeItemSource.IndexOf(node);
            if (offset < 0)
            {
                return;
            }

            List<DataObjectTreeNode> children = this.GetOrderedLayersPanelChildren(node).ToList();

            if (children == null)
            {
                return;
            }
            if (!children.Any())
            {
                return;
            }

            // The check relies on the first child being present only if all of them are.
            if (this._elementsTreeItemSource.Contains(children.First()))
            {
                //Means children were already added in the tree
                return;
            }

            int index = offset + 1;
            foreach (DataObjectTreeNode child in children)
            {
                this.InsertElementInTree(index, child);
                index++;
            }

            foreach (DataObjectTreeNode child in children)
            {
                if (GetIsExpanded(child))
                {
                    this.AddChildrenToTree(child);
                }
            }
        }

        /// <summary>
        /// The rows are copied before Clear so each removed node can still have its name view model
        /// released.
        /// </summary>
        private void ClearElementInTree()
        {
            DataObjectTreeNode[] oldList = this._elementsTreeItemSource.ToArray();
            this._elementsTreeItemSource.Clear();
            foreach (DataObjectTreeNode staleItem in oldList)
            {
                this.DisposeElementInTree(staleItem);
            }
        }

        private void RemoveElementInTree(DataObjectTreeNode node)
        {
            this._elementsTreeItemSource.Remove(node);
            this.DisposeElementInTree(node);
        }

        private void InsertElementInTree(DataObjectTreeNode node)
        {
            this.InsertElementInTree(this._elementsTreeItemSource.Count, node);
        }

        /// <summary>
        /// Each displayed node gets a name view model that is bound, with editing off until a
        /// double-click enables it. The view model is attached to the node before the node is
        /// inserted into the list.
        /// </summary>
        private void InsertElementInTree(int index, DataObjectTreeNode node)
        {
            var viewModel = this._services.ControlInitializingServices.GetControlNameViewModel((Control)node.Model);
            viewModel.Services = this._services;
            viewModel.EditEnabled = false;
            viewModel.Bind();
            SetNameViewModel(node, viewModel);
            this._elementsTreeItemSource.Insert(index, node);
        }

        /// <summary>
        /// Unbinds the row's view model, if any, and clears the attached value from the node.
        /// </summary>
        private void DisposeElementInTree(DataObjectTreeNode node)
        {
            var viewModel = GetNameViewModel(node);
            if (viewModel != null)
            {
                viewModel.Unbind();
            }
            node.ClearValue(NameViewModelProperty);
        }

        /// <summary>
        /// Recording the id keeps this node collapsed when InitNode runs again on a rebuild.
        /// </summary>
        private void NodeCollapsed(object sender, RoutedEventArgs e)
        {
            var node = (DataObjectTreeNode)((ToggleButton)sender).DataContext;
            if (node != null)
            {
                this._userCollapsedNodeIds.Add(((ViewElement)node.Model).Id);
                this.NodeCollapsed(node);
            }
        }

        /// <summary>
        /// Clears the flag and removes every listed descendant of the node's displayed children.
        /// Removing a row that isn't listed leaves the list unchanged.
        /// </summary>
        private void NodeCollapsed(DataObjectTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            SetIsExpanded(node, false);
            ObservableCollection<DataObjectTreeNode> children = GetLayersPanelChildren(node);
            if (children == null)
            {
                return;
            }

            foreach (DataObjectTreeNode childNode in children)
            {
                this.RemoveChildFromTree(childNode);
            }
        }

        /// <summary>
        /// Expand all is shown when some listed node at level 2 or deeper with a visible expander
        /// is collapsed. Collapse all is shown when some such node is expanded.
        /// </summary>
        private void UpdateExpandCollapseButtonsVisibility()
        {
            var hasCollapsed = false;
            var hasExpanded = false;
            foreach (DataObjectTreeNode item in this._elementsTreeItemSource)
            {
                if (LayersPanel.GetLevel(item) >= MinCollapsibleLevel && LayersPanel.GetExpanderVisibility(item) == Visibility.Visible)
                {
                    if (LayersPanel.GetIsExpanded(item))
                    {
                        hasExpanded = true;
                    }
                    else
                    {
                        hasCollapsed = true;
                    }
                }
            }
            this.ExpandAllButton.Visibility = hasCollapsed ? Visibility.Visible : Visibility.Collapsed;
            this.CollapseAllButton.Visibility = hasExpanded ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Removes rows in post-order. The outside flag is saved and restored rather than reset,
        /// because the caller may already have it set, as ProcessAddedRemovedNodes does.
        /// </summary>
        private void RemoveChildFromTree(DataObjectTreeNode node)
        {
            if (LayersPanel.GetLayersPanelChildren(node) != null)
            {
                foreach (DataObjectTreeNode child in LayersPanel.GetLayersPanelChildren(node))
                {
                    this.RemoveChildFromTree(child);
                }
            }

            bool selectionChangedFromOutside = this._selectionChangedFromOutside;
            this._selectionChangedFromOutside = true;

            this.RemoveElementInTree(node);
            this._selectionChangedFromOutside = selectionChangedFromOutside;
        }

        private void ElementsTreeItemSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isEmpty = this.IsTreeEmpty();
            this.NoElementsInLayersPanel.Visibility = isEmpty ? Visibility.Visible : Visibility.Collapsed;
            this.ElementsTree.Visibility = isEmpty ? Visibility.Collapsed : Visibility.Visible;
            this.UpdateExpandCollapseButtonsVisibility();
        }

        /// <summary>
        /// Only a list of exactly two rows, both reporting IsChildless, counts as empty. An
        /// entirely empty list returns false, so the tree stays visible.
        /// </summary>
        private bool IsTreeEmpty()
        {
            if (this._elementsTreeItemSource.Count != 2)
            {
                return false;
            }
            return this._elementsTreeItemSource[0].IsChildless && this._elementsTreeItemSource[1].IsChildless;
        }

        /// <summary>
        /// Initialises in pre-order over a copy of the children, since InitNode on a child can
        /// remove that child from its parent's Children.
        /// </summary>
        private void InitTree(DataObjectTreeNode dataObjectTreeNode)
        {
            bool shouldDisplayNodeInLeftPanel;
            this.InitNode(dataObjectTreeNode, out shouldDisplayNodeInLeftPanel);

            foreach (DataObjectTreeNode node in dataObjectTreeNode.Children.ToList())
            {
                this.InitTree(node);
            }
        }

        /// <summary>
        /// An addition cancels a pending removal of the same node. Otherwise it is buffered: inside
        /// a transaction TransactionEnded applies it, and outside one a UI callback is queued.
        /// </summary>
        private void TreeServicesNodeAdded(object sender, NodeEventArgs e)
        {
            if (this._isChangingContext)
            {
                return;
            }

            if (!this._nodesToRemove.Remove(e.Node))
            {
                this._nodesToAdd.Add(e.Node);

                if (!this._services.UndoRedoServices.IsTransactionInProgress)
                {
                    this.QueueProcessAddedRemovedNodes();
                }
            }
        }

        /// <summary>
        /// Mirrors TreeServicesNodeAdded: a removal cancels a pending addition of the same node,
        /// and is otherwise buffered.
        /// </summary>
        private void TreeServicesNodeRemoved(object sender, NodeEventArgs e)
        {
            if (this._isChangingContext)
            {
                return;
            }

            if (!this._nodesToAdd.Remove(e.Node))
            {
                this._nodesToRemove.Add(e.Node);

                if (!this._services.UndoRedoServices.IsTransactionInProgress)
                {
                    this.QueueProcessAddedRemovedNodes();
                }
            }
        }

        private void QueueProcessAddedRemovedNodes()
        {
            // Nothing is queued while a callback is already pending, or once this control or the
            // design surface has been disposed.
            if (this._updatesNodesQueued || this._isDisposed || this._services.Surface.IsDisposed)
            {
                return;
            }

            this._updatesNodesQueued = true;
            UIElementExtensions.RunOnUi(() =>
                {
                    // The flag is checked again because a transaction end or Unbind can clear it
                    // before the callback runs.
                    if (this._updatesNodesQueued)
                    {
                        this.ProcessAddedRemovedNodes();
                    }
                }, true);
        }

        /// <summary>
        /// Sets the node's level, default expansion and displayed children, and reports whether it
        /// gets a row. A parentless node is never displayed.
        /// </summary>
        private void InitNode(DataObjectTreeNode node, out bool displaysInTree)
        {
            displaysInTree = false;
            if (node.Parent == null)
            {
                return;
            }
            LayersPanel.SetLevel(node, node.Parent.Model == null ? 0 : GetLevel(node.Parent) + 1);
            string nodeModelId = ((ViewElement)node.Model).Id;
            if (!this._userCollapsedNodeIds.Contains(nodeModelId))
            {
                LayersPanel.SetIsExpanded(node, true);
            }
            // A node outside the model's visual tree gets no row. Its nearest ancestor that is in
            // the visual tree (stopping at a null model) takes over its children when this node is
            // that ancestor's only child. Otherwise the node is removed from that ancestor's
            // Children.
            if (!this._services.TreeServices.InModelVisualTree(node.Model))
            {
                DataObjectTreeNode ancestor = node.Parent;
                while (ancestor != null && ancestor.Model != null && !this._services.TreeServices.InModelVisualTree(ancestor.Model))
                {
                    ancestor = ancestor.Parent;
                }
                if (ancestor != null && ancestor.Model != null)
                {
                    if (ancestor.Children.Count == 1)
                    {
                        LayersPanel.SetLayersPanelChildren(ancestor, node.Children);
                        LayersPanel.SetLevel(node, GetLevel(ancestor));
                    }
                    else
                    {
                        ancestor.Children.Remove(node);
                    }
                }

                this.UpdateExpanderVisibility(ancestor);
                return;
            }
            if (PruneTypes.Contains(node.Model.GetType()))
            {
                displaysInTree = true;
                LayersPanel.SetLayersPanelChildren(node, new ObservableCollection<DataObjectTreeNode>());
                this.UpdateExpanderVisibility(node);
                return;
            }

            displaysInTree = true;
            ObservableCollection<DataObjectTreeNode> treeNodeChildren;
            // A TabItem with exactly two children shows its second child's children directly,
            // skipping that intermediate node.
            if (node.Model.GetType() == typeof(Infragistics.Prototypes.Model.Views.Controls.TabItem) && node.Children.Count == 2)
            {
                treeNodeChildren = node.Children[1].Children;
            }
            else
            {
                treeNodeChildren = node.Children;
            }

            LayersPanel.SetLayersPanelChildren(node, treeNodeChildren);
            this.UpdateExpanderVisibility(node);
            // The displayed parent's expander is refreshed too, since it may have just gained its
            // first displayed child.
            DataObjectTreeNode treeNodeParent = this.GetLayersPanelParent(node);
            if (treeNodeParent != null)
            {
                this.UpdateExpanderVisibility(treeNodeParent);
            }
        }

        /// <summary>
        /// Refreshes expander visibility for the node and, recursively, for every node below it in
        /// the displayed tree.
        /// </summary>
        private void UpdateExpandersVisibility(DataObjectTreeNode node)
        {
            this.UpdateExpanderVisibility(node);
            ObservableCollection<DataObjectTreeNode> children = GetLayersPanelChildren(node);
            if (children == null)
            {
                return;
            }

            foreach (DataObjectTreeNode child in children)
            {
                this.UpdateExpandersVisibility(child);
            }
        }

        /// <summary>
        /// The expander is visible only when the displayed children collection exists and is
        /// non-empty.
        /// </summary>
        private void UpdateExpanderVisibility(DataObjectTreeNode node)
        {
            SetExpanderVisibility(node, GetLayersPanelChildren(node) == null || GetLayersPanelChildren(node).Count == 0 ? Visibility.Collapsed : Visibility.Visible);
        }

        /// <summary>
        /// Each row's toggle button is hooked up when it loads and unhooked when it unloads, so it
        /// has the expand and collapse handlers only while loaded.
        /// </summary>
        private void TreeExpandButtonLoaded(object sender, RoutedEventArgs e)
        {
            var button = (ToggleButton)sender;
            button.Checked += this.NodeExpanded;
            button.Unchecked += this.NodeCollapsed;
        }

        private void TreeExpandButtonUnloaded(object sender, RoutedEventArgs e)
        {
            var button = (ToggleButton)sender;
            button.Checked -= this.NodeExpanded;
            button.Unchecked -= this.NodeCollapsed;
        }

        /// <summary>
        /// Takes a snapshot first because expanding inserts rows into the list being scanned.
        /// </summary>
        private void ExpandAll(object sender, RoutedEventArgs e)
        {
            List<DataObjectTreeNode> nodesInMinCollapsibleLevel = this._elementsTreeItemSource.Where(node => GetLevel(node) == MinCollapsibleLevel).ToList();
            foreach (DataObjectTreeNode node in nodesInMinCollapsibleLevel)
            {
                this.ExpandSubTree(node);
            }
        }

        /// <summary>
        /// Takes a snapshot first because collapsing removes rows from the list being scanned.
        /// </summary>
        private void CollapseAll(object sender, RoutedEventArgs e)
        {
            List<DataObjectTreeNode> nodesInMinCollapsibleLevel = this._elementsTreeItemSource.Where(node => GetLevel(node) == MinCollapsibleLevel).ToList();
            foreach (DataObjectTreeNode node in nodesInMinCollapsibleLevel)
            {
                this.CollapsePath(node);
            }
        }

        /// <summary>
        /// All four arrow keys are marked handled, so the scroll viewer doesn't act on them. Left
        /// and right move the outer bar by the inner bar's SmallChange, which the ValueChanged
        /// handler passes on to the list.
        /// </summary>
        private void LayersPanelScrollViewerKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Right || e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Down)
            {
                e.Handled = true; 
                if (e.Key == Key.Right) 
                { 
                    this.ElementsTreeHorizontalScrollBar.Value += this.ElementsTreeScollViewerHorizontalScrollBar.SmallChange;
                } 
                else if (e.Key == Key.Left) 
                { 
                    this.ElementsTreeHorizontalScrollBar.Value -= this.ElementsTreeScollViewerHorizontalScrollBar.SmallChange;
                }
            }
        }
    }
}
