/*
 * Shows the elements of the designer's active layer as a flat, virtualized list that behaves like
 * a tree, and keeps that list and its selection in step with the designer services. Per-node panel
 * state (displayed children, expansion, indent level, name editor, expander visibility) lives in
 * attached properties on each DataObjectTreeNode, while _elementsTreeItemSource holds only the
 * rows that are currently visible, in display order. Bind subscribes to the services and builds
 * the rows. Node add and remove events are collected into two pending sets and applied together
 * when an undo transaction ends or on a later UI pass. Selection flows both ways between the tree
 * and SelectionServices, and two flags stop each side from echoing the other's changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.UX.Logging;
using Control = Infragistics.Prototypes.Model.Views.Control;
using Menu = Infragistics.Prototypes.Model.Views.Controls.Menu;
using TabItem = Infragistics.Prototypes.Model.Views.Controls.TabItem;
using SelectionChangedEventArgs = Infragistics.Designers.Services.SelectionChangedEventArgs;
using MouseWheelEventArgs = Infragistics.Prototypes.Extensions.MouseWheelEventArgs;


namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class LayersPanel : UserControl, IDisposable
    {
	    #region Constants

        public const int LevelOffset = 15;
	    /// <summary>
	    /// Nodes at this level are where Expand All and Collapse All start, and only rows at this
	    /// level or deeper decide whether those two buttons show.
	    /// </summary>
	    private const int MinCollapsibleLevel = 2;
    
    #endregion //Constants

        #region Fields

	    /// <summary>
	    /// Set by Bind and cleared by Unbind; handlers that can run while the panel is unbound
	    /// check it for null first.
	    /// </summary>
	    private ViewDesignerServices _services;

        /// <summary>
        /// Pending tree changes waiting for ProcessAddedRemovedNodes. If a node is removed and
        /// added again (or the reverse) before processing, it drops out of both sets, because that
        /// is a move rather than a real change.
        /// </summary>
        private readonly HashSet<DataObjectTreeNode> _nodesToAdd = new HashSet<DataObjectTreeNode>();
        private readonly HashSet<DataObjectTreeNode> _nodesToRemove = new HashSet<DataObjectTreeNode>();
        /// <summary>
        /// The rows bound to ElementsTree: each visible node appears once, and a parent is followed
        /// directly by the rows of its expanded descendants; collapsed subtrees have no rows.
        /// </summary>
        private readonly ObservableCollection<DataObjectTreeNode> _elementsTreeItemSource = new ObservableCollection<DataObjectTreeNode>();
        /// <summary>
        /// Ids of nodes collapsed with their toggle button. InitNode leaves these collapsed when
        /// the tree is rebuilt, and every other node starts expanded. Unbind does not clear this
        /// list, so it survives a rebind.
        /// </summary>
        private List<string> _userCollapsedNodeIds = new List<string>();

        /// <summary>
        /// Cached results of visual-tree searches made by the properties below.
        /// </summary>
        private ScrollViewer _elementsTreeScrollViewer;
        private ScrollBar _elementsTreeScollViewerHorizontalScrollBar;
        private ScrollBar _elementsTreeHorizontalScrollBar;
        /// <summary>
        /// Set once LayersPanelLoaded has wired the custom horizontal scroll bar, so later loads
        /// skip that setup.
        /// </summary>
        private bool _registeredScrolls;
        /// <summary>
        /// True between BeforeEditedStateChange and EditedStateChanged. Node events in that window
        /// are ignored because EditedStateChanged reloads the whole tree.
        /// </summary>
        private bool _isChangingEditedState;
        /// <summary>
        /// True while a ProcessAddedRemovedNodes call is posted to the UI thread, so at most one is
        /// pending; clearing it makes the posted call do nothing.
        /// </summary>
        private bool _updatesNodesQueued;
        private bool _selectionChangedFromTree;  //if true OnSelectionServicesSelectionChanged will skip 
        private bool _selectionChangedFromOutside;  //if true TreeSelectedItemsCollectionChanged will skip 
        /// <summary>
        /// True while ContainerEditServices.EditParentContainer runs from the tree's selection
        /// handler, so the tree selection changes that call causes are not handled a second time.
        /// </summary>
        private bool _editingParentContainer;
        /// <summary>
        /// Makes Bind run only once until Unbind resets it.
        /// </summary>
        private bool _isBound;
        private bool _isDisposed;
        #endregion //Fields

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="LayersPanel" /> class.
        /// </summary>
        public LayersPanel()
        {
            this.InitializeComponent();
            this.KeyDown += this.LayersPanelKeyDown;
            this.Loaded += this.LayersPanelLoaded;
            this.Unloaded += this.LayersPanelUnloaded;
            this.SizeChanged += this.LayersPanelSizeChanged;

            // Attached once for the panel's lifetime, so the empty label and the expand/collapse
            // buttons follow every row change.
            this._elementsTreeItemSource.CollectionChanged += this.ElementsTreeItemSourceCollectionChanged;
        }
        #endregion //Construction

	    #region DependencyProperties

        #region LayersPanelChildren property

        /// <summary>
        /// Identifies the LayersPanelChildren" attached dependency property
        /// </summary>
        public static readonly DependencyProperty LayersPanelChildrenProperty =
            DependencyProperty.RegisterAttached("LayersPanelChildren", typeof(ObservableCollection<DataObjectTreeNode>), typeof(LayersPanel), new PropertyMetadata(null));

        /// <summary>
        /// Gets value of the LayersPanelChildren" attached dependency property
        /// </summary>
        /// <param name="node">The DependencyObject from which to get the property.</param>
        /// <returns>The value of the LayersPanelChildren property</returns>
        public static ObservableCollection<DataObjectTreeNode> GetLayersPanelChildren(DependencyObject node)
        {
            // The nodes shown beneath this node in the panel. InitNode sets it, and it can differ
            // from node.Children: it is empty for PruneTypes, the second child's children for a
            // two-child TabItem, or a child's children when that child is not in the model visual
            // tree. It stays null until InitNode assigns it.
            return (ObservableCollection<DataObjectTreeNode>)node.GetValue(LayersPanelChildrenProperty);
        }

        /// <summary>
        /// Sets value of the LayersPanelChildren" attached dependency property.
        /// </summary>
        /// <param name="node">The DependencyObject on which to set the property.</param>
        /// <param name="value">The new value to set.</param>
        public static void SetLayersPanelChildren(DependencyObject node, ObservableCollection<DataObjectTreeNode> value)
        {
            node.SetValue(LayersPanelChildrenProperty, value);
        }

        #endregion //LayersPanelChildren property

        #region IsExpanded property

        /// <summary>
        /// Identifies the IsExpanded" attached dependency property
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.RegisterAttached("IsExpanded", typeof(bool), typeof(LayersPanel), null);

        /// <summary>
        /// Gets value of the IsExpanded" attached dependency property
        /// </summary>
        /// <param name="node">The DependencyObject from which to get the property.</param>
        /// <returns>The value of the IsExpanded property</returns>
        public static bool GetIsExpanded(DependencyObject node)
        {
            // Registered with no metadata, so a node reads as collapsed (false) until InitNode or
            // an expand call sets it.
            return (bool)node.GetValue(IsExpandedProperty);
        }

        /// <summary>
        /// Sets value of the IsExpanded" attached dependency property.
        /// </summary>
        /// <param name="node">The DependencyObject on which to set the property.</param>
        /// <param name="value">The new value to set.</param>
        public static void SetIsExpanded(DependencyObject node, bool value)
        {
            node.SetValue(IsExpandedProperty, value);
        }

        #endregion //IsExpanded property

        #region Level property

        /// <summary>
        /// Identifies the Level" attached dependency property
        /// </summary>
        public static readonly DependencyProperty LevelProperty =
            DependencyProperty.RegisterAttached("Level", typeof(int), typeof(LayersPanel), null);

        /// <summary>
        /// Gets value of the Level" attached dependency property
        /// </summary>
        /// <param name="node">The DependencyObject from which to get the property.</param>
        /// <returns>The value of the Level property</returns>
        public static int GetLevel(DependencyObject node)
        {
            // Indent depth. InitNode sets it to 0 under a node whose model is null and to the
            // parent's level plus one otherwise; a node hoisted past a child outside the model
            // visual tree takes its ancestor's level.
            return (int)node.GetValue(LevelProperty);
        }

        /// <summary>
        /// Sets value of the Level" attached dependency property.
        /// </summary>
        /// <param name="node">The DependencyObject on which to set the property.</param>
        /// <param name="value">The new value to set.</param>
        public static void SetLevel(DependencyObject node, int value)
        {
            node.SetValue(LevelProperty, value);
        }

        #endregion //Level property

        #region NameViewModel property

        /// <summary>
        /// Identifies the NameViewModel" attached dependency property
        /// </summary>
        public static readonly DependencyProperty NameViewModelProperty =
            DependencyProperty.RegisterAttached("NameViewModel", typeof(ControlNameViewModel), typeof(LayersPanel), null);

        /// <summary>
        /// Gets value of the NameViewModel" attached dependency property
        /// </summary>
        /// <param name="node">The DependencyObject from which to get the property.</param>
        /// <returns>The value of the NameViewModel property</returns>
        public static ControlNameViewModel GetNameViewModel(DependencyObject node)
        {
            // The name editor attached by InsertElementInTree while the node has a row and removed
            // by DisposeElementInTree; it is null for nodes without a row.
            return (ControlNameViewModel)node.GetValue(NameViewModelProperty);
        }

        /// <summary>
        /// Sets value of the NameViewModel" attached dependency property.
        /// </summary>
        /// <param name="node">The DependencyObject on which to set the property.</param>
        /// <param name="value">The new value to set.</param>
        public static void SetNameViewModel(DependencyObject node, ControlNameViewModel value)
        {
            node.SetValue(NameViewModelProperty, value);
        }

        #endregion //NameViewModel property

        #region ExpanderVisibilty property

        /// <summary>
        /// Identifies the ExpanderVisibilty" attached dependency property
        /// </summary>
        public static readonly DependencyProperty ExpanderVisibilityProperty =
            DependencyProperty.RegisterAttached("ExpanderVisibility", typeof(Visibility), typeof(LayersPanel), null);

        /// <summary>
        /// Gets value of the ExpanderVisibility" attached dependency property
        /// </summary>
        /// <param name="node">The DependencyObject from which to get the property.</param>
        /// <returns>The value of the ExpanderVisibilty property</returns>
        public static Visibility GetExpanderVisibility(DependencyObject node)
        {
            // With no metadata the default is Visibility.Visible, the enum's zero value, until
            // UpdateExpanderVisibility sets it from the node's panel children.
            return (Visibility)node.GetValue(ExpanderVisibilityProperty);
        }

        /// <summary>
        /// Sets value of the ExpanderVisibility" attached dependency property.
        /// </summary>
        /// <param name="node">The DependencyObject on which to set the property.</param>
        /// <param name="value">The new value to set.</param>
        public static void SetExpanderVisibility(DependencyObject node, Visibility value)
        {
            node.SetValue(ExpanderVisibilityProperty, value);
        }

        #endregion //ExpanderVisibilty property

	    #region ScrollShift property

        /// <summary>
        /// Identifies the ScrollShift dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollShiftProperty =
            DependencyProperty.Register("ScrollShift", typeof(int), typeof(LayersPanel), null);

        /// <summary>
        /// Gets or sets the ScrollShift.
        /// The value of the ScrollShiftProperty dependency property.
        /// </summary>
        public int ScrollShift
        {
            // Holds the negated value of the custom horizontal scroll bar;
            // UpdateHorizontalScrollProperties subtracts it from the inner bar's maximum.
            get { return (int)this.GetValue(ScrollShiftProperty); }
            set { this.SetValue(ScrollShiftProperty, value); }
        }

        #endregion //ScrollShift property

        #region ScrollViewerClipping property

        /// <summary>
        /// Identifies the ScrollViewerClipping dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollViewerClippingProperty =
            DependencyProperty.Register("ScrollViewerClipping", typeof(Rect), typeof(LayersPanel), null);

        /// <summary>
        /// Gets or sets the ScrollViewerClipping.
        /// The value of the ScrollViewerClippingProperty dependency property.
        /// </summary>
        public Rect ScrollViewerClipping
        {
            // Kept equal to the panel's own size by LayersPanelSizeChanged.
            get { return (Rect)this.GetValue(ScrollViewerClippingProperty); }
            set { this.SetValue(ScrollViewerClippingProperty, value); }
        }

        #endregion //ScrollViewerClipping property

	    #endregion //DependencyProperties

        #region Properties
        /// <summary>
        /// Gets the view designer services.
        /// </summary>
        /// <value>The view designer services.</value>
        public ViewDesignerServices ViewDesignerServices 
        {
            get { return _services; }
        }

        internal DataObjectTreeNode ActiveLayerTreeNode
        {
            get
            {
                // Looks up the tree node of the layer manager's active content. The layer node
                // itself never gets a row; only its panel children do. This needs bound services,
                // because ViewDesignerServices returns _services.
                return ViewDesignerServices.Tree.Find((DataObject) ViewDesignerServices.LayerManager.ActiveContent);
            }
        }

        #region ElementsTreeScrollViewer

        private ScrollViewer ElementsTreeScrollViewer
        {
            get
            {
                // Found on first use by searching ElementsTree's visual tree, then cached. A null
                // result is not kept, so the search repeats until the template exists.
                return _elementsTreeScrollViewer ??
                       (_elementsTreeScrollViewer =
                        this.ElementsTree.FindVisualChildByType<ScrollViewer>());
            }
        }

        #endregion //ElementsTreeScrollViewer

        #region ElementsTreeScollViewerHorizontalScrollBar

        private ScrollBar ElementsTreeScollViewerHorizontalScrollBar
        {
            get
            {
                // The horizontal bar inside the tree's own ScrollViewer. Its range is copied to
                // the separate bar, and its value is driven from that bar.
                return _elementsTreeScollViewerHorizontalScrollBar ??
                       (_elementsTreeScollViewerHorizontalScrollBar =
                        this.ElementsTreeScrollViewer.FindVisualChildByType<ScrollBar>(
                            d => d.Orientation == Orientation.Horizontal));
            }
        }

        #endregion //ElementsTreeScollViewerHorizontalScrollBar

        #region ElementsTreeHorizontalScrollBar

        private ScrollBar ElementsTreeHorizontalScrollBar
        {
            get
            {
                // A separate bar named ElementsTreeHorizontalScrollBar in the tree's template;
                // this is the bar the user drags and the horizontal wheel moves.
                return _elementsTreeHorizontalScrollBar ??
                       (_elementsTreeHorizontalScrollBar =
                        this.ElementsTree.FindVisualChildByType<ScrollBar>(
                            sb => sb.Name == "ElementsTreeHorizontalScrollBar"));
            }
        }

        #endregion //ElementsTreeHorizontalScrollBar

        #endregion //Properties

	    #region Public Methods

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Set before anything else, so a node event that arrives during teardown cannot post a
            // new ProcessAddedRemovedNodes.
            _isDisposed = true;
            this.Unbind();
            // Empties the rows even when Unbind had nothing to do because the panel was not bound.
            this._elementsTreeItemSource.Clear();
            // Matches the handler added in LayersPanelLoaded; delegates compare by target and
            // method, so a new delegate instance removes it.
            Application.Current.RootVisual.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.SurfaceMouseDown));
            this.ElementsTree.LastSelected = null;
            this.ElementsTree.Services = null;
        }

        #endregion //Public Methods

	    #region Methods

        #region Public Methods
        /// <summary>
        /// Sets the services.
        /// </summary>
        /// <param name="services">The services.</param>
        public void Bind(ViewDesignerServices services)
        {
            // A null argument throws here. A second Bind while already bound is ignored, so Unbind
            // must run before binding to other services.
            Infragistics.Models.Data.DataContract.NotNull(services, "services");

            if (_isBound)
                return;
            
            _isBound = true;

            _services = services;
            this.ElementsTree.Services = _services;
            // The tree asks this predicate whether an item counts as selected. It answers from
            // SelectionServices and returns false once Unbind has cleared _services.
            this.ElementsTree.IsSelected = item =>
            {
                var node = item as DataObjectTreeNode;
                return node != null && 
                       this._services != null && 
                       this._services.SelectionServices.IsSelected(node.Model);
            };

            ViewDesignerServices.LayerManager.ActiveLayerChanged += OnActiveLayerChanged;

            ViewDesignerServices.TreeServices.NodeAdded += TreeServicesNodeAdded;
            ViewDesignerServices.TreeServices.NodeRemoved += TreeServicesNodeRemoved;
            ViewDesignerServices.UndoRedoServices.Ended += this.TransactionEnded;
           
            ViewDesignerServices.SceneEditorServices.BeforeEditedStateChange += this.BeforeEditedStateChange;
            ViewDesignerServices.SceneEditorServices.EditedStateChanged += this.EditedStateChanged;

            // The rows are built before the selection handlers below are attached, so building
            // them runs no selection sync.
            this.LoadTreeContent();

            ViewDesignerServices.SelectionServices.SelectionChanged += this.OnSelectionServicesSelectionChanged;
            ViewDesignerServices.SelectionServices.SubSelectionChanged += this.OnSelectionServicesSubSelectionChanged;
            this.ElementsTree.SelectionChanged += TreeSelectedItemsCollectionChanged;
            this.ElementsTree.KeyDown += this.LayersPanelKeyDown;
            this.ElementsTree.ItemMouseEnter += this.ElementsTreeItemMouseEnter;
            this.ElementsTree.ItemMouseLeave += this.ElementsTreeItemMouseLeave;
            this.ElementsTree.ItemDobleClick += this.ElementsTreeItemDobleClick;
        }

        /// <summary>
        /// Unbinds this instance.
        /// </summary>
        public void Unbind()
        {
            // Does nothing when not bound, so a second call or a call before Bind changes nothing.
            if (_isBound)
            {
                _isBound = false;

                // Rows are cleared while the services are still set, and each row's name view
                // model is unbound.
                this.ClearElementInTree();

                ViewDesignerServices.LayerManager.ActiveLayerChanged -= OnActiveLayerChanged;

                ViewDesignerServices.TreeServices.NodeAdded -= TreeServicesNodeAdded;
                ViewDesignerServices.TreeServices.NodeRemoved -= TreeServicesNodeRemoved;

                ViewDesignerServices.SelectionServices.SelectionChanged -= this.OnSelectionServicesSelectionChanged;
                ViewDesignerServices.SelectionServices.SubSelectionChanged -= this.OnSelectionServicesSubSelectionChanged;

                this.ElementsTree.SelectionChanged -= TreeSelectedItemsCollectionChanged;
                this.ElementsTree.KeyDown -= this.LayersPanelKeyDown;
                this.ElementsTree.ItemMouseEnter -= this.ElementsTreeItemMouseEnter;
                this.ElementsTree.ItemMouseLeave -= this.ElementsTreeItemMouseLeave;

                this.ViewDesignerServices.SceneEditorServices.BeforeEditedStateChange -= this.BeforeEditedStateChange;
                this.ViewDesignerServices.SceneEditorServices.EditedStateChanged -= this.EditedStateChanged;
                this.ViewDesignerServices.UndoRedoServices.Ended -= this.TransactionEnded;

                // Pending node changes and flags are reset so a later Bind starts from a clean
                // state; _userCollapsedNodeIds is kept.
                _services = null;
                _nodesToAdd.Clear();
                _nodesToRemove.Clear();
                _updatesNodesQueued = false;
                _isChangingEditedState = false;
            }
        }

        internal static ControlNameEdit GetItemDescriptionControl(ListBoxItem item)
        {
            // Searches the item's visual tree for the name editor. The result is null if the
            // template holds none, in which case GetItemDescriptionText throws.
            return item.FindVisualChildByType<ControlNameEdit>();
        }

        internal static string GetItemDescriptionText(ListBoxItem item)
        {
            ControlNameEdit descriptionControl = GetItemDescriptionControl(item);
            return descriptionControl.Text;
        }

        internal static DataObjectTreeNode GetLayersPanelParent(DataObjectTreeNode node, DataObjectTreeNode ancestor)
        {
            // A depth-first search through panel children (not node.Children) for the node whose
            // panel children contain node; it returns null if no such node exists below ancestor.
            // Example: if ancestor A has panel children [B] and B has [C], then for C the loop
            // checks B, recurses into B, finds C there and returns B.
            foreach (DataObjectTreeNode child in GetLayersPanelChildren(ancestor))
            {
                if (child == node)
                    return ancestor;

                DataObjectTreeNode parent = GetLayersPanelParent(node, child);
                if (parent != null)
                    return parent;
            }
            return null;
        }

        internal DataObjectTreeNode GetLayersPanelParent(DataObjectTreeNode node)
        {
            // Searches from the active layer, so a node of another layer gives null.
            return GetLayersPanelParent(node, ActiveLayerTreeNode);
        }

        internal DataObjectTreeNode GetTreeNodeFromModel(DataObject model)
        {
            return _services.TreeServices.Tree.Find(model);
        }

        internal void ExpandPath(DataObjectTreeNode node)
        {
            // Walks model parents (node.Parent, not panel parents) from the nearest ancestor
            // upward, and AddChildrenToTree skips ancestors that have no row yet. Each lower
            // ancestor is already marked expanded when a higher one gains rows, so the recursion
            // in AddChildrenToTree inserts the whole path down to the node.
            for (DataObjectTreeNode ancestor = node.Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                SetIsExpanded(ancestor, true);
                NodeExpanded(ancestor);
            }
        }

        internal void CollapsePath(DataObjectTreeNode node)
        {
            // Collapses the children before the node itself (post-order), so every descendant ends
            // up collapsed. _userCollapsedNodeIds is not updated here, so a later full reload
            // expands these nodes again.
            foreach (DataObjectTreeNode child in node.Children)
            {
                CollapsePath(child);
            }
            SetIsExpanded(node, false);
            NodeCollapsed(node);
        }

        internal void ExpandSubTree(DataObjectTreeNode node)
        {
            // Pre-order: the node's children get rows before each child is expanded, because
            // AddChildrenToTree skips nodes that have no row yet.
            SetIsExpanded(node, true);
            NodeExpanded(node);
            foreach (DataObjectTreeNode child in node.Children)
            {
                ExpandSubTree(child);
            }
        }

        #endregion //Public Methods

        #region Private Members

        private void ElementsTreeItemMouseEnter(object sender, EventArgs e)
        {
            // Ends any current highlight first so only the hovered element stays highlighted.
            // Models with empty bounds draw nothing on the surface and are left unhighlighted.
            _services.HighlightServices.StopHighlighting();
            DataObjectTreeNode itemNode = (DataObjectTreeNode)((ListBoxItem)sender).DataContext;

            if (_services.Tree.GetBounds(itemNode.Model).IsEmpty)
            {
                return;
            }
            _services.HighlightServices.HighlightOnlyItem(itemNode.Model);
        }

        private void ElementsTreeItemMouseLeave(object sender, EventArgs e)
        {
            _services.HighlightServices.StopHighlighting();
        }

        private void OnActiveLayerChanged(object sender, EventArgs e)
        {
            // A new active layer means a different root, so the rows are rebuilt from scratch.
            LoadTreeContent();
        }

        private void LayersPanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ScrollViewerClipping = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
        }

        private void LayersPanelLoaded(object sender, RoutedEventArgs e)
        {
            ElementsTree.RegisterHorizontalMouseWheel(OnHorizontalMouseWheel);

            // The scroll bar is looked up in the template, so setup only runs once and only after
            // it exists. The mouse-wheel hook is registered on every load because Unloaded removes
            // it.
            // Unloaded and Dispose remove this same handler, so it is added again on each load.
            Application.Current.RootVisual.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.SurfaceMouseDown), true);
            if (_registeredScrolls || ElementsTreeHorizontalScrollBar == null)
                return;

            // Copies the inner bar's range now and again each time a virtualized row loads or
            // unloads, through the two handlers below.
            this.UpdateHorizontalScrollProperties();

            this.ElementsTree.ItemLoaded += this.ElementsTreeVirtualizedItemsChanged;
            this.ElementsTree.ItemUnLoaded += this.ElementsTreeVirtualizedItemsChanged;

            // The bar's Visibility is bound to its own Maximum through
            // ScrollBarVisibilityConverter, so it follows every change of the range.
            this.ElementsTreeHorizontalScrollBar.SetBinding(VisibilityProperty, new Binding
            {
                Source = this.ElementsTreeHorizontalScrollBar,
                Path = new PropertyPath(RangeBase.MaximumProperty),
                Converter = new ScrollBarVisibilityConverter()
            });

            this.ElementsTreeHorizontalScrollBar.ValueChanged += this.HorizontalScrollBarValueChanged;

            this._registeredScrolls = true;
        }

        private void ScrollViewerContentMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // With Ctrl held the wheel event is marked handled, so it goes no further; without
            // Ctrl it passes through untouched.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    e.Handled = true;
        }

        private void OnHorizontalMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var hBar = ElementsTreeHorizontalScrollBar;
            // Subtracts the delta, so a positive delta moves left. Example: Value 100 and Delta
            // 120 give -20, which RangeBase coerces up to Minimum.
            hBar.Value = hBar.Value - e.Delta;
        }

        private void ElementsTreeVirtualizedItemsChanged(object sender, EventArgs e)
        {
            UpdateHorizontalScrollProperties();
        }

        private void UpdateHorizontalScrollProperties()
        {
            // Copies the inner bar's viewport and range, with Maximum lowered by ScrollShift,
            // which holds the negated current value. Example: an inner Maximum of 200 and a custom
            // Value of 30 give ScrollShift -30 and Maximum 230.
            ElementsTreeHorizontalScrollBar.ViewportSize = ElementsTreeScollViewerHorizontalScrollBar.ViewportSize;
            ElementsTreeHorizontalScrollBar.Maximum = ElementsTreeScollViewerHorizontalScrollBar.Maximum - ScrollShift;
            ElementsTreeHorizontalScrollBar.Minimum = ElementsTreeScollViewerHorizontalScrollBar.Minimum;
        }

        private void LayersPanelUnloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.RootVisual.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.SurfaceMouseDown));
            ElementsTree.UnregisterHorizontalMouseWheel(OnHorizontalMouseWheel);
        }

        private void SurfaceMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The handler sits on the application root with handledEventsToo, so it sees every
            // left click. It acts only on clicks outside this panel's bounds, and only while
            // bound.
            if (this._services == null)
                return;
            
            var pos = e.GetPosition(this);

            if (pos.X >= 0 && pos.Y >= 0 && pos.X <= this.ActualWidth && pos.Y <= this.ActualHeight)
                return;
            
            // Walks backwards because entries leave the list during the loop, either directly or
            // through TreeSelectedItemsCollectionChanged when a row is deselected. An entry still
            // selected on the surface and selectable only leaves the list; any other matched entry
            // loses its row's selection; entries without a selected row are left as they are.
            for (int i = this._services.SelectedOnlyOnElementsAndLayers.Count - 1; i >= 0; i--)
            {
                var obj = this._services.SelectedOnlyOnElementsAndLayers[i];
                var node = ElementsTree.SelectedItems.OfType<DataObjectTreeNode>().FirstOrDefault(n => n.Model == obj);

                if (node == null)
                    continue;

                if (!_services.IsSelectable(node.Model) || !_services.SelectionServices.IsSelected(node.Model))
                {
                    this.ElementsTree.SelectedItems.Remove(node);
                }
                else
                {
                    this._services.SelectedOnlyOnElementsAndLayers.Remove(obj);
                }
            }
        }

        private void HorizontalScrollBarValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ScrollShift takes the negated value, and the inner ScrollViewer's bar takes the
            // value itself, so the content scrolls with the custom bar. Example: a value of 30
            // gives ScrollShift -30.
            var newValue = -e.NewValue;
            ScrollShift = (int)newValue;
            ElementsTreeScollViewerHorizontalScrollBar.Value = e.NewValue;
        }

        private void LayersPanelKeyDown(object sender, KeyEventArgs e)
        {
            // Attached to both the tree and the panel; marking the event handled keeps it from
            // reaching the panel's handler a second time. The delete runs as one undoable
            // transaction named Delete.
            if (e.Key == Key.Delete && this._services != null)
            {
                e.Handled = true;
                ViewDesignerServices.ExecuteInsideTransaction("Delete", () =>
                {
                   this._services.DeleteSelectedElements();
                });
            }
        }

        private void ScrollToItem(DataObjectTreeNode item)
        {
            // Expands the model ancestors first so the item has a row to scroll to.
            this.ExpandPath(item);
            this.ElementsTree.ScrollIntoView(item);
        }

        private void OnSelectionServicesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_selectionChangedFromTree)  //Skip events from TreeSelectedItemsCollectionChanged
                return;

            // Re-entry while the tree is already being updated from outside is treated as a
            // contract failure.
            Infragistics.Models.Data.DataContract.Assert(!_selectionChangedFromOutside);
            _selectionChangedFromOutside = true;

            try
            {
                // Nodes still waiting in _nodesToAdd have no row yet, so they are skipped here, as
                // are models without a tree node and rows already selected.
                foreach (var obj in e.AddedItems)
                {
                    var model = this._services.TreeServices.Tree.Find(obj);

                    if (model == null || _nodesToAdd.Contains(model))
                        continue;

                    if (this.ElementsTree.SelectedItems.Contains(model))
                        continue;

                    this.ElementsTree.SelectedItems.Add(model);
                    this.ScrollToItem(model);
                }

                foreach (var obj in e.RemovedItems)
                {
                    var model = this._services.TreeServices.Tree.Find(obj);

                    if (model == null)
                        continue;

                    this.ElementsTree.SelectedItems.Remove(model);
                }

                // This final sweep deselects every row whose model is neither in the selection nor
                // the subselection, which covers rows the added and removed lists do not name.
                var itemsToRemove = ElementsTree.SelectedItems.OfType<DataObjectTreeNode>()
                        .Where(treeSelectedItem => !_services.SelectionServices.Selection.Contains(treeSelectedItem.Model) && 
                                                   _services.SelectionServices.SubSelection != treeSelectedItem.Model)
                        .ToList();

                foreach (var treeItem in itemsToRemove)
                    ElementsTree.SelectedItems.Remove(treeItem);
            }
            finally
            {
                // Cleared in finally so a throwing service call cannot leave tree events
                // suppressed.
                _selectionChangedFromOutside = false;
            }
        }

        private void OnSelectionServicesSubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
        {
            // Replays a subselection change as a selection change whose two lists each hold the
            // old or new subselection, or EmptyDataObjects when that side is null.
            this.OnSelectionServicesSelectionChanged(sender,
                new SelectionChangedEventArgs(e.OldSubSelection == null ? DataObject.EmptyDataObjects : new[] { e.OldSubSelection },
                e.NewSubSelection == null ? DataObject.EmptyDataObjects : new[] { e.NewSubSelection }));
        }

        private bool CanSelect(DataObject obj)
        {
            // Accepts only Controls whose metadata allows selection or subselection, and only when
            // neither the control nor any ancestor is locked or hidden.
            var control = obj as Control;
            if (control == null)
                return false;
            
            var metadata = _services.ControlDesignServices.GetMetadata(obj);
            if (!metadata.IsSelectable && !metadata.IsSubSelectable)
                return false;

            if (_services.TreeServices.IsAnyAncestorOrSelfLocked(control) || _services.TreeServices.IsAnyAncestorOrSelfHidden(control))
                return false;

            return true;
        }

        private void TreeSelectedItemsCollectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this._selectionChangedFromOutside || this._editingParentContainer)   //Skip events from OnSelectionServicesSelectionChanged or editing parent container
                return;

            Infragistics.Models.Data.DataContract.Assert(!_selectionChangedFromTree);
            // Set for the whole pass so the SelectionServices events raised below are not mirrored
            // back into the tree.
            _selectionChangedFromTree = true;

            try
            {
                // Only rows whose model is not yet selected are handled. A row can go to the
                // surface if its model has bounds or is subselectable; otherwise it stays selected
                // in the tree only.
                foreach (DataObjectTreeNode item in e.AddedItems)
                {
                    var node = item.Model;
                    if (node != null && !this._services.SelectionServices.Selection.Contains(node))
                    {
                        bool added = false;

                        if (!_services.Tree.GetBounds(item.Model).IsEmpty || _services.IsSubSelectable(item.Model))
                        {
                            var subSelection = _services.IsSubSelectable(node) ? node : null;
                            var objectToSelect = node;
                            if (subSelection != null)
                            {
                                // For a subselectable node the surface selects the nearest
                                // ancestor whose model is not subselectable. If no such ancestor
                                // exists, nothing is selected and the row stays tree-only.
                                var ancestor = _services.Tree.GetFirstAncestor(item, m => m.Model != null && !_services.IsSubSelectable(m.Model));
                                objectToSelect = ancestor != null ? ancestor.Model : null;
                            }
                            if (objectToSelect != null && CanSelect(objectToSelect))
                            {
                                // The row's own model is cast to Control here, so it must be one
                                // whenever the owner passed CanSelect.
                                var control = (Control)item.Model;
                                // With a single selected row, the container around the control
                                // becomes the edited one, and the row counts as added only if the
                                // control has a parent control. With several rows, the new row
                                // counts only when every selected ViewElement shares its
                                // container.
                                if (ElementsTree.SelectedItems.Count == 1)
                                {
                                    // Guarded so the tree selection changes caused by switching
                                    // containers are ignored by this handler.
                                    _editingParentContainer = true;
                                    _services.ContainerEditServices.EditParentContainer(control);
                                    _editingParentContainer = false;

                                    added = control.ParentControl != null;
                                }
                                else
                                {
                                    ViewElement container = _services.ContainerEditServices.GetContainer(control);
                                    if (GetSelectedItemsContainers().All(c => c == container))
                                        added = true;
                                }
                            }

                            if (added)
                            {
                                if (subSelection != null)
                                {
                                    // For a subselection, the surface first selects only the
                                    // owning ancestor and then moves into the subselected item
                                    // inside an undoable transaction.
                                    _services.SelectionServices.SelectOnly(objectToSelect);
                                    this._services.ExecuteInsideTransaction(SR.TransactionSwitchCell, () => _services.ControlDesignServices.MoveTo(subSelection));
                                    
                                }
                                else
                                {
                                    _services.SelectionServices.Select(objectToSelect);

                                }
                            }
                        }

                        // Rows the surface could not take are recorded in
                        // SelectedOnlyOnElementsAndLayers so they stay selected in the tree;
                        // SurfaceMouseDown trims that list later.
                        if (!added)
                        {
                            if (!_services.SelectedOnlyOnElementsAndLayers.Contains(item.Model) &&
                                !_services.SelectionServices.IsSelectedOrSubselected(item.Model))
                            {
                                _services.SelectedOnlyOnElementsAndLayers.Add(item.Model);
                            }
                        }
                    }
                }
                if (e.RemovedItems.Count > 0)
                {
                    foreach (var item in e.RemovedItems)
                    {
                        var i = (DataObjectTreeNode)item;
                        var stillInTree = _services.TreeServices.Tree.Find(i.Model);

                        if (stillInTree == i)   //remove wasn't triggered by invalidating tree items
                        {
                            var obj = i.Model;
                            this._services.SelectionServices.Unselect(obj);
                            this._services.SelectedOnlyOnElementsAndLayers.Remove(obj);

                            // Deselecting the row of the current subselection also unselects the
                            // control of its parent container.
                            var item2 = i.Model as IItem;
                            if (item2 != null && this._services.SelectionServices.SubSelection == item2)
                                _services.SelectionServices.Unselect(item2.ParentContainer.Control);
                        }
                    }

                    // After removals, when all remaining rows share a container, the first
                    // remaining row's container becomes the edited one and all remaining
                    // ViewElements are selected there.
                    var selectedItem = ElementsTree.SelectedItems.OfType<DataObjectTreeNode>().FirstOrDefault();
                    if (selectedItem != null)
                    {
                        var currentViewElement = selectedItem.Model as ViewElement;
                        if (currentViewElement != null)
                        {
                            var container = _services.ContainerEditServices.GetContainer(currentViewElement);
                            if (GetSelectedItemsContainers().All(c => c == container))
                            {
                                _services.ContainerEditServices.EditContainer(currentViewElement);
                                _services.SelectionServices.Select(
                                    ElementsTree.SelectedItems.OfType<DataObjectTreeNode>().
                                        Select(n => n.Model).OfType<ViewElement>());
                            }
                        }
                    }
                }

                // Focus returns to the design surface after every handled tree selection change.
                this._services.Surface.FocusDesignSurface();
            }
            finally
            {
                _selectionChangedFromTree = false;
            }
        }

        private IEnumerable<ViewElement> GetSelectedItemsContainers()
        {
            // Yields one container per selected ViewElement row, duplicates included. Callers only
            // test whether all are equal, and that test is true for an empty sequence.
            return ElementsTree.SelectedItems.OfType<DataObjectTreeNode>().Select(n => n.Model).OfType<ViewElement>().Select(_services.ContainerEditServices.GetContainer);
        }

        private void ElementsTreeItemDobleClick(object sender, MouseButtonEventArgs e)
        {
            var item = (ListBoxItem)sender;
            var node = (DataObjectTreeNode)item.DataContext;
            var controlNameViewModel = GetNameViewModel(node);

            if (controlNameViewModel == null)
                return;

            // Renaming is enabled only after a double-click and only for types whose design
            // metadata allows it; InsertElementInTree starts every row with editing off.
            controlNameViewModel.EditEnabled = 
                    node.Model.GetDataType().GetMetadata<Infragistics.Prototypes.Model.Design.DesignMetadata>().CanBeRenamed;
        }

        private void TransactionEnded(object sender, Infragistics.Models.Data.Transactions.UndoableTransactionEndedEventArgs e)
        {
            // Changes collected during a transaction are applied once it ends. This also turns a
            // posted call into a no-op by clearing _updatesNodesQueued.
            this.ProcessAddedRemovedNodes();
        }

        private void ProcessAddedRemovedNodes()
        {
            // Cleared first so a posted call that runs later finds nothing to do.
            this._updatesNodesQueued = false;

            if (this._nodesToAdd.Count == 0 && this._nodesToRemove.Count == 0)
                return;

            try
            {
                // Set for the whole pass so the tree selection changes caused by removing and
                // inserting rows are not pushed to SelectionServices.
                this._selectionChangedFromOutside = true;

                foreach (var node in _nodesToRemove)
                {
                    RemoveElementInTree(node);
                }
                this._nodesToRemove.Clear();

                if (_nodesToAdd.Count > 0)
                {
                    // Sorted by depth-first position in the model tree, so parents are placed
                    // before their children and earlier siblings before later ones. The index math
                    // below depends on this order.
                    var nodes = _nodesToAdd.OrderBy(GetGeneralZOrderComparison).ToList();
                    foreach (DataObjectTreeNode node in nodes)
                    {
                        bool displaysInTree;
                        this.InitNode(node, out displaysInTree);
                        // InitNode sets the node's level, expansion and panel children. Nodes it
                        // hides, and nodes that already have a row, are skipped.
                        if (!displaysInTree || _elementsTreeItemSource.Contains(node))
                            continue;
                        bool directChildOfLayer = node.Parent == ActiveLayerTreeNode;
                        DataObjectTreeNode nodeParent;
                        if (directChildOfLayer)
                            nodeParent = ActiveLayerTreeNode;
                        else
                        {
                            nodeParent = null;
                            // Walks the panel ancestors from the layer downward. If any of them is
                            // collapsed, the node would be hidden, so it gets no row now and
                            // appears when that ancestor is expanded; otherwise nodeParent ends as
                            // the node's direct panel parent.
                            foreach (DataObjectTreeNode ancestor in GetAncestorsInLayersPanel(node, ActiveLayerTreeNode))
                            {
                                var ancestorExpanded = GetIsExpanded(ancestor);
                                if (!ancestorExpanded)
                                {
                                    nodeParent = null;
                                    break;
                                }
                                nodeParent = ancestor;
                            }

                            if (nodeParent == null)
                                continue;
                        }

                        // The row index is the parent's index plus the rows taken by every earlier
                        // sibling, plus one. The layer has no row, so IndexOf gives -1 and its
                        // first child lands at 0. Example: a parent at 3 with one earlier expanded
                        // sibling showing 3 rows gives 3 + 3 + 1 = 7. The result is clamped to the
                        // row count.
                        int index = _elementsTreeItemSource.IndexOf(nodeParent);
                        ObservableCollection<DataObjectTreeNode> siblings = GetLayersPanelChildren(nodeParent);
                        if (siblings != null)
                            for (var i = 0; i < siblings.Count; i++)
                            {
                                DataObjectTreeNode sibling = siblings[i];
                                if (sibling == node)
                                    break;
                                index += DisplayedDescendants(sibling);
                            }

                        index++;
                        index = Math.Min(index, _elementsTreeItemSource.Count);
                        InsertElementInTree(index, node);
                    }
                    this._nodesToAdd.Clear();
                }

                // Expander and button visibility are refreshed once for the whole batch.
                UpdateExpandersVisibility(ActiveLayerTreeNode);
                UpdateExpandCollapseButtonsVisibility();
            }
            finally
            {
                this._selectionChangedFromOutside = false;
            }
        }

        /// <summary>
        /// Returns the node's depth-first (pre-order) position below the active layer, which counts
        /// as -1. A first child sits one after its parent, and a later child sits right after the
        /// whole subtree of its previous sibling. Example: layer children A (with child A1) and B
        /// give A = 0, A1 = 1, B = 0 + 2 = 2. A chain that reaches a null parent first also starts
        /// from -1.
        /// </summary>
        private int GetGeneralZOrderComparison(DataObjectTreeNode node)
        {
            if (node.Model == ActiveLayerTreeNode.Model || node.Parent == null)
                return -1;

            var indexInParent = node.Parent.Children.IndexOf(node);
            if (indexInParent == 0)
                return this.GetGeneralZOrderComparison(node.Parent) + 1;

            var prevSibling = node.Parent.Children[indexInParent - 1];

            return this.GetGeneralZOrderComparison(prevSibling) + this.SubtreeItemsAmount(prevSibling);
        }

        private int SubtreeItemsAmount(DataObjectTreeNode node)
        {
            // Counts the node and all its model descendants, whether expanded or not.
            int itemsCount = 0;
            var children = node.Children;
            for (int i = 0; i < children.Count; i++)
            {
                var child = children[i];
                itemsCount += this.SubtreeItemsAmount(child);
            }
            return itemsCount + 1;
        }

        private void UpdateSelectedItemsInTree()
        {
            var selection = this._services.SelectionServices.Selection;
            var subSelection = _services.SelectionServices.SubSelection;

            // Selects rows whose model is the subselection or, when there is no subselection, any
            // row whose model is in the selection; rows already selected are not deselected.
            foreach (var node in _elementsTreeItemSource)
            {
                if (subSelection == node.Model || (subSelection == null && selection.Contains(node.Model)))
                    this.ElementsTree.SelectedItems.Add(node);
            }
        }

        private int DisplayedDescendants(DataObjectTreeNode node)
        {
            // Counts the rows a node occupies: one for itself plus, when expanded, the rows of
            // every panel child. Example: an expanded node with one collapsed child and one
            // expanded child holding 2 leaves gives 1 + 1 + 3 = 5.
            return GetIsExpanded(node) ? 1 + GetLayersPanelChildren(node).Sum((child => DisplayedDescendants(child))) : 1;
        }

        private IEnumerable<DataObjectTreeNode> GetAncestorsInLayersPanel(DataObjectTreeNode child, DataObjectTreeNode fromAncestor)
        {
            // Yields the panel ancestors of child from fromAncestor down to its direct panel
            // parent, top first, and nothing if child is not below fromAncestor. fromAncestor is
            // yielded only once a match is found. Example: layer L with [A], A with [B] and B with
            // [C] gives L, A, B for C.
            var children = GetLayersPanelChildren(fromAncestor);
            if (children == null)
                yield break;

            if (children.Contains(child))
                yield return fromAncestor;

            foreach (var node in children)
            {
                bool fromAncestorReturned = false;
                foreach (var ancestor in GetAncestorsInLayersPanel(child, node))
                {
                    if (!fromAncestorReturned)
                    {
                        yield return fromAncestor;
                        fromAncestorReturned = true;
                    }
                    yield return ancestor;
                }
            }
        }

        private void BeforeEditedStateChange(object sender, EventArgs e)
        {
            _isChangingEditedState = true;
        }

        private void EditedStateChanged(object sender, Infragistics.Prototypes.Model.Views.Interactions.SceneEditorEventArgs e)
        {
            _isChangingEditedState = false;
            // The full reload here covers the node events that were skipped while the flag was
            // set.
            this.LoadTreeContent();
        }

        private void LoadTreeContent()
        {
            // InitNode runs over the entire model subtree first, so every node has its panel
            // children and level before rows are built from the layer's panel children.
            this.InitTree(ActiveLayerTreeNode);
            this.InitializeVirtualizingTree(GetLayersPanelChildren(ActiveLayerTreeNode));
        }

        private void InitializeVirtualizingTree(IEnumerable<DataObjectTreeNode> nodes)
        {
            // Existing rows and their name view models are released before the new rows are built.
            this.ClearElementInTree();
            foreach (DataObjectTreeNode node in nodes)
            {
                InsertElementInTree(node);
                // An expanded node's descendant rows are inserted right after it, which keeps the
                // parent-then-children order.
                if (GetIsExpanded(node))
                    AddChildrenToTree(node);
            }
            // The tree and the drag-and-drop target share the same row collection; the drag task
            // comes from the surface container's exports.
            this.ElementsTree.ItemsSource = this._elementsTreeItemSource;
            
            this.dragDropTarget.Items = this._elementsTreeItemSource;
            this.dragDropTarget.LayersPanel = this;
            this.dragDropTarget.EndElementsAndLayersDragTask = ViewDesignerServices.Surface.Container.GetExportedValue<EndElementsAndLayersDragTask>();
        }

        private void NodeExpanded(object sender, RoutedEventArgs e)
        {
            var node = (DataObjectTreeNode)((ToggleButton)sender).DataContext;
            // Expanding with the toggle button forgets any earlier user collapse of this node. The
            // cast requires the model to be a ViewElement.
            this._userCollapsedNodeIds.Remove(((ViewElement) node.Model).Id);

            this.NodeExpanded(node);
        }

        private void NodeExpanded(DataObjectTreeNode node)
        {
            // A null node is ignored. After the rows are added, the selection is applied again so
            // newly shown rows of selected models appear selected.
            if (node == null)
                return;
            SetIsExpanded(node, true);
            AddChildrenToTree(node);
            this.UpdateSelectedItemsInTree();
        }

        private void AddChildrenToTree(DataObjectTreeNode node)
        {
            // Does nothing if the node has no row or no panel children, or if its first panel
            // child already has a row; the last check stops repeated expands from inserting
            // duplicates. Example: a node at 4 with children C1 (expanded, child G) and C2 puts C1
            // at 5 and C2 at 6, then the recursion puts G at 6 and C2 moves to 7.
            int nodeIndex = _elementsTreeItemSource.IndexOf(node);
            if (nodeIndex < 0)
                return;
            ObservableCollection<DataObjectTreeNode> children = GetLayersPanelChildren(node);
            if (children == null)
                return;
            if (!children.Any())
                return;
            if (_elementsTreeItemSource.Contains(children.First()))
                return;

            var index = nodeIndex + 1;
            foreach (DataObjectTreeNode child in children)
            {
                InsertElementInTree(index, child);
                index++;
            }

            foreach (DataObjectTreeNode child in children)
            {
                if (GetIsExpanded(child))
                    AddChildrenToTree(child);
            }
        }

        private void ClearElementInTree()
        {
            // The rows are copied before Clear so their name view models can be released
            // afterwards.
            var all = this._elementsTreeItemSource.ToArray();
            this._elementsTreeItemSource.Clear();
            foreach (var node in all)
            {
                DisposeElementInTree(node);
            }
        }

        private void RemoveElementInTree(DataObjectTreeNode node)
        {
            this._elementsTreeItemSource.Remove(node);
            DisposeElementInTree(node);
        }

        private void InsertElementInTree(DataObjectTreeNode node)
        {
            InsertElementInTree(_elementsTreeItemSource.Count, node);
        }

        private void InsertElementInTree(int index, DataObjectTreeNode node)
        {
            // Each row gets its own bound name view model, with editing off until a double-click.
            // The model is cast to Control, so every row's model must be one.
            var nameViewModel = ViewDesignerServices.ControlInitializingServices.GetControlNameViewModel((Control)node.Model);
            nameViewModel.Services = ViewDesignerServices;
            nameViewModel.EditEnabled = false;
            nameViewModel.Bind();
            SetNameViewModel(node, nameViewModel);

            this._elementsTreeItemSource.Insert(index, node);
        }

        private void DisposeElementInTree(DataObjectTreeNode node)
        {
            var nameViewModel = GetNameViewModel(node);
            if (nameViewModel != null)
                nameViewModel.Unbind();
            // Clearing the property makes GetNameViewModel return null for the node once it has no
            // row.
            node.ClearValue(LayersPanel.NameViewModelProperty);
        }

        private void NodeCollapsed(object sender, RoutedEventArgs e)
        {
            var node = (DataObjectTreeNode)((ToggleButton)sender).DataContext;
            // Recording the id keeps this node collapsed across tree rebuilds until the user
            // expands it again.
            this._userCollapsedNodeIds.Add(((ViewElement) node.Model).Id);
            this.NodeCollapsed(node);
        }

        private void NodeCollapsed(DataObjectTreeNode node)
        {
            if (node == null)
                return;

            // Only the rows of the panel children and their descendants are removed. The children
            // keep their own IsExpanded, so a later expand restores the same shape.
            SetIsExpanded(node, false);
            ObservableCollection<DataObjectTreeNode> children = GetLayersPanelChildren(node);
            if (children == null)
                return;
            foreach (DataObjectTreeNode child in children)
            {
                RemoveChildFromTree(child);
            }
        }

        private void UpdateExpandCollapseButtonsVisibility()
        {
            bool showExpandAll = false;
            bool showCollapseAll = false;
            foreach (DataObjectTreeNode node in this._elementsTreeItemSource)
            {
                // Expand All shows when some row at level 2 or deeper with a visible expander is
                // collapsed, and Collapse All shows when one is expanded.
                if (GetLevel(node) >= MinCollapsibleLevel &&
                    GetExpanderVisibility(node) == Visibility.Visible)
                {
                    if (GetIsExpanded(node))
                        showCollapseAll = true;
                    else
                        showExpandAll = true;
                }
            }
            ExpandAllButton.Visibility = showExpandAll ? Visibility.Visible : Visibility.Collapsed;
            CollapseAllButton.Visibility = showCollapseAll ? Visibility.Visible : Visibility.Collapsed;
        }

        private void RemoveChildFromTree(DataObjectTreeNode node)
        {
            // Removes descendants depth-first before the node itself; removing a node that has no
            // row leaves the collection unchanged.
            if (GetLayersPanelChildren(node) != null)
                foreach (DataObjectTreeNode child in GetLayersPanelChildren(node))
                {
                    RemoveChildFromTree(child);
                }

            var prev = _selectionChangedFromOutside;  //when indirectly deleting child elements it doesn't need to synchronize with SelectedItems
            _selectionChangedFromOutside = true;
            RemoveElementInTree(node);
            // The previous value is restored rather than cleared, because ProcessAddedRemovedNodes
            // may hold the flag for its whole pass.
            _selectionChangedFromOutside = prev;
        }

        private void ElementsTreeItemSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Show "No items" label if empty.
            bool empty = IsTreeEmpty();
            NoElementsInLayersPanel.Visibility = empty ? Visibility.Visible : Visibility.Collapsed;
            ElementsTree.Visibility = empty ? Visibility.Collapsed : Visibility.Visible;
            // The Expand All and Collapse All buttons are also refreshed after every row change.
            this.UpdateExpandCollapseButtonsVisibility();
        }

        private bool IsTreeEmpty()
        {
            // Counts as empty only with exactly two rows that both have no children; any other
            // count, including zero, is reported as not empty.
            if (_elementsTreeItemSource.Count != 2)
                return false;
            return _elementsTreeItemSource[0].IsChildless && _elementsTreeItemSource[1].IsChildless;
        }

        private void InitTree(DataObjectTreeNode dataObjectTreeNode)
        {
            bool displaysInTree;
            this.InitNode(dataObjectTreeNode, out displaysInTree);

            // The children are copied first because InitNode can remove a child from this node's
            // Children while the loop runs.
            foreach (DataObjectTreeNode childNode in dataObjectTreeNode.Children.ToList())
            {
                InitTree(childNode);
            }
        }

        private void TreeServicesNodeAdded(object sender, NodeEventArgs e)
        {
            if (this._isChangingEditedState) // we are bringing up or down a scene, don't bother.
                return;

            if (this._nodesToRemove.Remove(e.Node))  //that's relocation, do nothing
                return;

            this._nodesToAdd.Add(e.Node);
            // Inside an undo transaction, processing waits for TransactionEnded; otherwise a UI
            // pass is posted.
            if (!this._services.UndoRedoServices.IsTransactionInProgress)
                QueueProcessAddedRemovedNodes();
        }

        private void TreeServicesNodeRemoved(object sender, NodeEventArgs e)
        {
            if (this._isChangingEditedState) // we are bringing up or down a scene, don't bother.
                return;
            
            if (this._nodesToAdd.Remove(e.Node))  //that's relocation, do nothing
                return;
            
            this._nodesToRemove.Add(e.Node);
            if (!this._services.UndoRedoServices.IsTransactionInProgress)
                QueueProcessAddedRemovedNodes();
        }

        private void QueueProcessAddedRemovedNodes()
        {
            // Posts nothing if a call is already pending or if the panel or the surface has been
            // disposed.
            if (_updatesNodesQueued || _isDisposed || _services.Surface.IsDisposed)
                return;

            _updatesNodesQueued = true;
            
            // The posted callback checks the flag again, because TransactionEnded may already have
            // processed the sets and cleared it.
            UIElementExtensions.RunOnUi(() => {
                if (_updatesNodesQueued)
                    ProcessAddedRemovedNodes();
            }, true);
        }

        private void InitNode(DataObjectTreeNode node, out bool displaysInTree)
        {
            // Stays false for the root, for nodes outside the model visual tree, and for any node
            // whose path ends before a row would be made.
            displaysInTree = false;
            if (node.Parent == null)
                return;

            // Example: a parent at level 1 gives 2, and a parent whose model is null gives 0. The
            // parent's level must be set first, which InitTree's top-down walk and the pre-order
            // sort in ProcessAddedRemovedNodes both ensure.
            SetLevel(node, node.Parent.Model == null ? 0 : GetLevel(node.Parent) + 1);

            // Every node starts expanded unless the user collapsed it with its toggle button.
            var nodeId = ((ViewElement)(node.Model)).Id;
            if (!_userCollapsedNodeIds.Contains(nodeId))
                SetIsExpanded(node, true);

            // A node outside the model visual tree gets no row. If its nearest ancestor inside the
            // visual tree has this as its only child, the node's children are shown directly under
            // that ancestor at the ancestor's level; otherwise the node is removed from that
            // ancestor's Children.
            if (!_services.TreeServices.InModelVisualTree(node.Model))
            {
                var parent = node.Parent;
                while (parent != null && parent.Model != null && !_services.TreeServices.InModelVisualTree(parent.Model))
                {
                    parent = parent.Parent;
                }
                if (parent != null && parent.Model != null)
                {
                    if (parent.Children.Count == 1)
                    {
                        // The parent is the only element in a header collection
                        SetLayersPanelChildren(parent, node.Children);
                        SetLevel(node, GetLevel(parent));
                    }
                    else
                    {
                        parent.Children.Remove(node);
                    }
                }
                // The ancestor's expander is refreshed because its panel children may have
                // changed.
                UpdateExpanderVisibility(parent);
                return;
            }

            // Types in PruneTypes show as a single row with an empty panel children list, so their
            // inner elements are never listed.
            if (PruneTypes.Contains(node.Model.GetType()))
            {
                displaysInTree = true;
                SetLayersPanelChildren(node, new ObservableCollection<DataObjectTreeNode>());
                UpdateExpanderVisibility(node);
                return;
            }

            displaysInTree = true;
            ObservableCollection<DataObjectTreeNode> children;
            // A TabItem with exactly two children shows the children of its second child, skipping
            // one level; every other node shows its own Children. The collection is assigned
            // rather than copied, so later changes to it show through LayersPanelChildren.
            if (node.Model.GetType() == typeof(TabItem) && node.Children.Count == 2)
            {
                children = node.Children[1].Children;
            }
            else
            {
                children = node.Children;
            }
            SetLayersPanelChildren(node, children);
            UpdateExpanderVisibility(node);
        }

        private void UpdateExpandersVisibility(DataObjectTreeNode node)
        {
            // Applies the same rule recursively through panel children, starting with the given
            // node.
            UpdateExpanderVisibility(node);
            ObservableCollection<DataObjectTreeNode> children = GetLayersPanelChildren(node);
            if (children == null)
                return;
            foreach (DataObjectTreeNode child in children)
            {
                UpdateExpandersVisibility(child);
            }
        }

        private void UpdateExpanderVisibility(DataObjectTreeNode node)
        {
            // Collapsed when the panel children are missing or empty, visible otherwise.
            SetExpanderVisibility(node,
                                  GetLayersPanelChildren(node) == null ||
                                  GetLayersPanelChildren(node).Count == 0
                                      ? Visibility.Collapsed
                                      : Visibility.Visible);
        }
        
        private void TreeExpandButtonLoaded(object sender, RoutedEventArgs e)
        {
            // Each expander button is wired when its row loads and unwired when it unloads, so a
            // virtualized row that comes and goes keeps exactly one pair of handlers.
            var button = (ToggleButton)sender;
            button.Checked += NodeExpanded;
            button.Unchecked += NodeCollapsed;
        }

        private void TreeExpandButtonUnloaded(object sender, RoutedEventArgs e)
        {
            var button = (ToggleButton)sender;
            button.Checked -= NodeExpanded;
            button.Unchecked -= NodeCollapsed;
        }

        private void ExpandAll(object sender, RoutedEventArgs e)
        {
            // Starts from rows at MinCollapsibleLevel, and ExpandSubTree then expands all their
            // model descendants. The list is copied first because expanding inserts rows into the
            // collection being filtered.
            List<DataObjectTreeNode> nodesAtFirstAvailableLevel =
                _elementsTreeItemSource.Where(node => GetLevel(node) == MinCollapsibleLevel).ToList();
            foreach (DataObjectTreeNode node in nodesAtFirstAvailableLevel)
            {
                ExpandSubTree(node);
            }
        }

        private void CollapseAll(object sender, RoutedEventArgs e)
        {
            // Copied first because collapsing removes rows from the collection being filtered.
            List<DataObjectTreeNode> nodesAtFirstAvailableLevel =
                _elementsTreeItemSource.Where(node => GetLevel(node) == MinCollapsibleLevel).ToList();
            foreach (DataObjectTreeNode node in nodesAtFirstAvailableLevel)
            {
                CollapsePath(node);
            }
        }

        /// <summary>
        /// Element types whose inner content is never listed. InitNode compares exact runtime
        /// types, so subclasses of these are not pruned.
        /// </summary>
        internal static readonly List<Type> PruneTypes = new List<Type> {typeof(ScreenPartInstance), typeof(Menu), typeof(ButtonBar) };
        #endregion //Private Members

        #endregion //Methods

    }    
}
