/*
 * Builds a tree of sub-selection adorners on the template canvas named "Items", one for each item
 * under the adorned items control, keyed by the item's model `Control`. `LoadTopLevelAdorners`
 * walks the adorned model's direct hierarchical children. `LoadAdorner` creates, reuses or removes
 * an adorner based on whether its visual is shown, and `ConfigureAdorner` places it from tree-node
 * bounds, syncs selection and contour visibility, and recurses into child items. Handlers attached
 * in `OnAdornerCreated` and detached in `OnAdornerDisposed` keep the adorners in line with model,
 * selection, bounds, viewport and mouse-move events. A refresh that arrives during an undo
 * transaction or a scene state change is deferred through `_refreshPending` until a later
 * `FlushRefresh` call finds no transaction or state change in progress.
 */
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Control = Infragistics.Prototypes.Model.Views.Control;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class BootstrapBoxSelectionAdorner : BaseControlAdorner, IReusableAdorner
    {
        /// <summary>
        /// Identifies the ItemStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty =
            DependencyProperty.Register(
                "ItemStyle",
                typeof(Style),
                typeof(BootstrapBoxSelectionAdorner),
                new PropertyMetadata(null)
            );
        /// <summary>
        /// Identifies the ItemsControlStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsControlStyleProperty =
            DependencyProperty.Register(
                "ItemsControlStyle",
                typeof(Style),
                typeof(BootstrapBoxSelectionAdorner),
                new PropertyMetadata(null)
            );

        /// <summary>
        /// Maps each item's model control to its adorner, covering nested items too. Lookups for
        /// hover, selection, detach and property changes all go through it.
        /// </summary>
        private readonly Dictionary<Control, ItemSubSelectionAdorner> _adorners;
        private bool _isChildBeingEdited;
        private bool _isSelected;
        private Canvas _canvas;
        /// <summary>
        /// Adorners marked hovered by the last mouse-move gesture; the set is replaced on each
        /// move.
        /// </summary>
        private HashSet<ItemSubSelectionAdorner> _hoveredItems;
        /// <summary>
        /// Set when a refresh was requested while flushing was not allowed. `FlushRefresh` clears
        /// it and reloads once flushing is allowed again.
        /// </summary>
        private bool _refreshPending;

        public BootstrapBoxSelectionAdorner(BootstrapBoxSelectionAdornerProvider provider, ViewDesignerServices services) : base(provider, false)
        {
            DefaultStyleKey = typeof(BootstrapBoxSelectionAdorner);
            _adorners = new Dictionary<Control, ItemSubSelectionAdorner>();
            _hoveredItems = new HashSet<ItemSubSelectionAdorner>();
            // Places the whole adorner at the control-selection layer; the children order among
            // themselves through their own z-indexes.
            SetZIndex(AdornerIndex.ControlSelection);
        }

        public Style ItemStyle
        {
            get { return (Style)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }

        public Style ItemsControlStyle
        {
            get { return (Style)GetValue(ItemsControlStyleProperty); }
            set { SetValue(ItemsControlStyleProperty, value); }
        }

        /// <summary>
        /// `Services` is cast to `ViewDesignerServices` for access to model, tree, viewport,
        /// container edit and scene editor services.
        /// </summary>
        private ViewDesignerServices ViewServices
        {
            get { return (ViewDesignerServices)Services; }
        }

        /// <summary>
        /// Child contours are visible only while the adorned control is visible and at least one of
        /// these holds: a child is being edited, the control is selected, or a move is in progress.
        /// In every other case they are collapsed.
        /// </summary>
        private Visibility ChildrenContourVisibility
        {
            get
            {
                Control control = (Control)AdornedModel;
                return (!_isChildBeingEdited && !_isSelected && !IsMovingControl) || !control.IsVisible ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// True while the user drags a control around the surface (any of the move operations).
        /// </summary>
        private bool IsMovingControl
        {
            get
            {
                return Services.InteractiveOperationsServices.IsOperationInProgress(InteractiveOperation.Move, InteractiveOperation.MoveLeftRight, InteractiveOperation.MoveTopBottom);
            }
        }

        /// <summary>
        /// Reloading is allowed only when no undo transaction is open and the scene editor is not
        /// changing state; otherwise the reload is queued.
        /// </summary>
        private bool ShouldFlush
        {
            get 
            {
                return !Services.UndoRedoServices.IsTransactionInProgress && !ViewServices.SceneEditorServices.IsChangingState;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Without this canvas, `LoadTopLevelAdorners` does nothing and new adorners are not
            // added to the visual tree.
            _canvas = GetTemplateChild("Items") as Canvas;
        }
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
        }

        /// <summary>
        /// Every handler attached here is detached in `OnAdornerDisposed`.
        /// </summary>
        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            ViewDesignerServices services = ViewServices;
            services.ModelServices.ModelAttached += OnModelAttached;
            services.ModelServices.ModelDetached += OnModelDetached;
            services.ModelServices.ModelPropertyChanged += OnPropertyChanged;
            services.SelectionServices.SelectionChanged += OnSelectionChanged;
            services.SelectionServices.SubSelectionChanged += OnSubSelectionChanged;
            services.GestureDispatchServices.BeforeGestureProcessed += OnBeforeGestureProcessed;
            services.Tree.NodeBoundsChanged += OnNodeBoundsChanged;
            services.ViewportServices.ViewportChanged += OnViewportChanged;
            services.ContainerEditServices.RootContainerChanged += OnRootContainerChanged;
            services.UndoRedoServices.Ended += OnTransactionEnded;
            services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
            services.InteractiveOperationsServices.OperationBegan += OnInteractiveOperationBegan;
            services.InteractiveOperationsServices.OperationEnded += OnInteractiveOperationEnded;
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();
            // The selection flag is read before loading so that `ConfigureAdorner` pushes the
            // right parent-selected state to the top-level adorners.
            _isSelected = Services.SelectionServices.IsSelected(AdornedModel);
            LoadTopLevelAdorners();
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            // The dictionary and canvas are emptied before the handlers are detached.
            _adorners.Clear();
            if (_canvas != null)
            {
                _canvas.Children.Clear();
            }
            ViewDesignerServices services = ViewServices;
            services.ModelServices.ModelAttached -= OnModelAttached;
            services.ModelServices.ModelDetached -= OnModelDetached;
            services.ModelServices.ModelPropertyChanged -= OnPropertyChanged;
            services.SelectionServices.SelectionChanged -= OnSelectionChanged;
            services.SelectionServices.SubSelectionChanged -= OnSubSelectionChanged;
            services.GestureDispatchServices.BeforeGestureProcessed -= OnBeforeGestureProcessed;
            services.Tree.NodeBoundsChanged -= OnNodeBoundsChanged;
            services.ViewportServices.ViewportChanged -= OnViewportChanged;
            services.ContainerEditServices.RootContainerChanged -= OnRootContainerChanged;
            services.UndoRedoServices.Ended -= OnTransactionEnded;
            services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
            services.InteractiveOperationsServices.OperationBegan -= OnInteractiveOperationBegan;
            services.InteractiveOperationsServices.OperationEnded -= OnInteractiveOperationEnded;
        }

        private void OnViewportChanged(object sender, Designers.ViewportChangedEventArgs e)
        {
            // A viewport change moves the model-to-adorner transform, so every adorner is placed
            // again.
            LoadTopLevelAdorners();
        }

        /// <summary>
        /// Only mouse move gestures are handled. Every control under the pointer that has an
        /// adorner is marked hovered, so a container and its hit item can both be hovered.
        /// </summary>
        private void OnBeforeGestureProcessed(object sender, Designers.GestureDispatchEventArgs e)
        {
            MouseGesture gesture = e.Gesture.InputGesture as MouseGesture;
            if (gesture != null && gesture.Action == GestureAction.Move)
            {
                HashSet<ItemSubSelectionAdorner> adorners = new HashSet<ItemSubSelectionAdorner>();
                ItemSubSelectionAdorner adorner;
                foreach (Model.Views.Control control in Services.GetUnfilteredHitModel(gesture.MouseHostPosition).OfType<Model.Views.Control>())
                {
                    if(_adorners.TryGetValue(control, out adorner))
                    {
                        adorner.IsHovered = true;
                        adorners.Add(adorner);
                    }
                }

                // New hovers are set before old ones are cleared, so an adorner still under the
                // pointer keeps `IsHovered` true and doesn't toggle.
                foreach (ItemSubSelectionAdorner adorner2 in _hoveredItems)
                {
                    if (!adorners.Contains(adorner2))
                    {
                        adorner2.IsHovered = false;
                    }
                }

                _hoveredItems = adorners;
            }
        }


        /// <summary>
        /// Acts only when the adorned model's own selection flips. Contour visibility changes for
        /// every adorner, but the parent-selected state goes only to top-level adorners (no
        /// `ItemParent`).
        /// </summary>
        private void OnSelectionChanged(object sender, Designers.Services.SelectionChangedEventArgs e)
        {
            var selected = Services.SelectionServices.IsSelected(AdornedModel);
            if (_isSelected != selected)
            {
                _isSelected = selected;

                var var = ChildrenContourVisibility;
                foreach (ItemSubSelectionAdorner adorner in _adorners.Values)
                {
                    adorner.ContourVisibility = var;
                    if (adorner.ItemParent == null)
                    {
                        adorner.OnParentSelectedChanged(_isSelected);
                    }
                }
            }
        }

        private void OnRootContainerChanged(object sender, EventArgs e)
        {
            Control control = AdornedModel as Control;
            if (control != null)
            {
                ViewDesignerServices services = (ViewDesignerServices)Services;
                // A child counts as being edited when the container-edit target is the adorned
                // control or lies inside it. Contours are updated only when that flag changes.
                var isChildBeingEdited = control.IsAncestorOrSelf(services.ContainerEditServices.EditingObject);
                if (isChildBeingEdited != _isChildBeingEdited)
                {
                    _isChildBeingEdited = isChildBeingEdited;

                    var visibility = ChildrenContourVisibility;
                    foreach (ItemSubSelectionAdorner adorner in _adorners.Values)
                    {
                        adorner.ContourVisibility = visibility;
                    }
                }
            }
        }

        /// <summary>
        /// The old sub-selection is cleared before the new one is set, so reselecting the same
        /// control leaves it selected.
        /// </summary>
        private void OnSubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
        {
            TrySetSelected(e.OldSubSelection, false);
            TrySetSelected(e.NewSubSelection, true);
        }

        /// <summary>
        /// When an adorned item leaves the model, its adorner is dropped from the dictionary, its
        /// parent's child list and the canvas. The parent is told first that the child is no longer
        /// selected.
        /// </summary>
        private void OnModelDetached(object sender, DataObjectDetachedEventArgs e)
        {
            bool flush = false;
            IItem item = e.Object as IItem;
            ItemSubSelectionAdorner adorner;
            if (item != null && _adorners.TryGetValue(item.Control, out adorner))
            {
                flush = true;
                _adorners.Remove(item.Control);
                ItemsControlSubSelectionAdorner parent = adorner.ItemParent;

                if (parent != null)
                {
                    parent.OnChildUnSelected(adorner);
                    parent.Children.Remove(adorner);
                }

                if (_canvas != null)
                {
                    _canvas.Children.Remove(adorner);
                }
            }

            if (flush)
            {
                FlushRefresh();
            }
        }

        /// <summary>
        /// Takes only items held by a container whose owner is an items control. For a nested
        /// container, its adorner becomes the parent. For a container owned by the adorned model,
        /// the lookup misses, so `parent` is null and the new adorner is top-level.
        /// </summary>
        private void OnModelAttached(object sender, DataObjectAttachedEventArgs e)
        {
            bool flush = false;
            IItem item = e.Object as IItem;
            if(item != null && item.ParentContainer != null && item.ParentContainer.Owner is IItemsControl)
            {
                ItemSubSelectionAdorner adorner;
                if(_adorners.TryGetValue(item.ParentContainer.Control, out adorner) || item.ParentContainer.Owner == AdornedModel)
                {
                    ItemsControlSubSelectionAdorner parent = adorner as ItemsControlSubSelectionAdorner;
                    flush = true;
                    LoadAdorner(item, parent);
                }
            }

            if (flush)
            {
                FlushRefresh();
            }
        }

        /// <summary>
        /// A change on the adorned model only requests a flush. A change on an adorned item also
        /// reconfigures that item's adorner at once.
        /// </summary>
        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            bool flush = false;
            if (sender == AdornedModel)
            {
                flush = true;
            }
            else
            {
                IItem item = sender as IItem;
                ItemSubSelectionAdorner adorner;
                if (item != null && _adorners.TryGetValue(item.Control, out adorner))
                {
                    flush = true;
                    ConfigureAdorner(item, adorner);
                }
            }

            if (flush)
            {
                FlushRefresh();
            }
        }

        /// <summary>
        /// Same rule as property changes: the adorned model's bounds only request a flush, while an
        /// adorned item's bounds move its adorner right away.
        /// </summary>
        private void OnNodeBoundsChanged(object sender, NodeBoundsChangedEventArgs e)
        {
            bool flush = false;
            if (e.Node.Model == AdornedModel)
            {
                flush = true;
            }
            else
            {
                IItem item = e.Node.Model as IItem;
                ItemSubSelectionAdorner adorner;
                if (item != null && _adorners.TryGetValue(item.Control, out adorner))
                {
                    flush = true;
                    ConfigureAdorner(item, adorner);
                }
            }

            if (flush)
            {
                FlushRefresh();
            }
        }

        private void OnEditedStateChanged(object sender, Model.Views.Interactions.SceneEditorEventArgs e)
        {
            FlushRefresh();
        }

        private void OnTransactionEnded(object sender, Models.Data.Transactions.UndoableTransactionEndedEventArgs e)
        {
            FlushRefresh();
        }

        private void OnInteractiveOperationBegan(object sender, EventArgs e)
        {
            UpdateContourVisible();
        }

        private void OnInteractiveOperationEnded(object sender, EventArgs e)
        {
            UpdateContourVisible();
        }

        private void UpdateContourVisible()
        {
            var var = ChildrenContourVisibility;
            foreach (ItemSubSelectionAdorner adorner in _adorners.Values)
            {
                adorner.ContourVisibility = var;
            }
        }

        /// <summary>
        /// A reload happens only if an earlier call was deferred. When flushing is allowed and
        /// nothing is pending, this call does nothing. The pending reload runs at once and is then
        /// posted again through `UIElementExtensions.RunOnUi`.
        /// </summary>
        private void FlushRefresh()
        {
            if (ShouldFlush)
            {
                if (_refreshPending)
                {
                    _refreshPending = false;
                    LoadTopLevelAdorners();
                    UIElementExtensions.RunOnUi(LoadTopLevelAdorners, true);
                }
            }
            else
            {
                _refreshPending = true;
            }
        }

        private void TrySetHovered(DataObject obj, bool isHovered)
        {
            Control ctrl = obj as Control;
            ItemSubSelectionAdorner adorner;
            if (ctrl != null && _adorners.TryGetValue(ctrl, out adorner))
            {
                adorner.IsHovered = isHovered;
            }
        }

        private void TrySetSelected(DataObject obj, bool isSelected)
        {
            Control ctrl = obj as Control;
            ItemSubSelectionAdorner adorner;
            if (ctrl != null && _adorners.TryGetValue(ctrl, out adorner))
            {
                adorner.IsSelected = isSelected;
            }
        }

        /// <summary>
        /// Starts at the adorned model's direct children, and only those that are
        /// `IHierarchicalItem`. Deeper items are reached by the recursion in `ConfigureAdorner`.
        /// </summary>
        private void LoadTopLevelAdorners()
        {
            if (_canvas != null)
            {
                IItemsControl items = AdornedModel as IItemsControl;
                if (items != null)
                {
                    foreach (var child in items.Children)
                    {
                        IHierarchicalItem item = child as IHierarchicalItem;
                        if (item != null)
                        {
                            LoadAdorner(item, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There are three cases. An unknown, hidden item returns null and gets no adorner. An
        /// unknown, shown item gets a new adorner added to the dictionary, the canvas and its
        /// parent. A known, hidden item is unselected, removed and returns null. Every adorner that
        /// remains is then reconfigured.
        /// </summary>
        private ItemSubSelectionAdorner LoadAdorner(IItem item, ItemsControlSubSelectionAdorner parent)
        {
            Control control = item.Control;

            var collapsed = IsCollapsed(item);
            ItemSubSelectionAdorner adorner;
            if (!_adorners.TryGetValue(control, out adorner))
            {
                if (collapsed)
                {
                    return null;
                }
                adorner = CreateAdorner(item, parent);
                _adorners[control] = adorner;

                if (_canvas != null)
                {
                    _canvas.Children.Add(adorner);
                }

                if (parent != null)
                {
                    parent.Children.Add(adorner);
                }
            }
            else if (collapsed)
            {
                // Unselecting before removal runs the change callback, so the parent hears of the
                // unselection.
                adorner.IsSelected = false;
                _adorners.Remove(control);
                _canvas.Children.Remove(adorner);
                return null;
            }

            ConfigureAdorner(item, adorner);

            return adorner;
        }

        private bool IsCollapsed(IItem item)
        {
            // The check is made on the item's visual relative to the adorned visual, so an item
            // hidden by an ancestor also counts as collapsed.
            return !Services.ToVisual(item.Control).IsVisible(AdornedVisual);
        }

        private void ConfigureAdorner(IItem item, ItemSubSelectionAdorner adorner)
        {
            Control control = item.Control;
            // Bounds come from the designer tree in model-view coordinates and are moved into
            // adorner-layer coordinates. If there is no node or the bounds are empty, size and
            // position are left unchanged.
            DataObjectTreeNode node = Services.Tree.Find(control);
            if (node != null)
            {
                Rect bounds = node.Bounds;
                if (!bounds.IsEmpty)
                {
                    Rect bounds2 = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(bounds);
                    Canvas.SetLeft(adorner, bounds2.X);
                    Canvas.SetTop(adorner, bounds2.Y);
                    adorner.Width = bounds2.Width;
                    adorner.Height = bounds2.Height;
                    // The padding multiplier is the zoom percentage as a factor, so zoom 200 gives
                    // 2.0.
                    adorner.SetPadding(GetVisualPadding(node.Visual), Services.ViewportServices.Zoom / 100d);
                }
            }

            // Only the control that is exactly the current sub-selection is selected; every other
            // adorner is unselected here.
            adorner.IsSelected = Services.SelectionServices.SubSelection == control;

            if (node != null && !node.Visual.IsVisible())
            {
                adorner.ContourVisibility = Visibility.Collapsed;
            }
            else
            {
                adorner.ContourVisibility = ChildrenContourVisibility;
            }


            IHierarchicalItem hierarachical = item as IHierarchicalItem;
            if (hierarachical != null)
            {
                // `CreateAdorner` makes an `ItemsControlSubSelectionAdorner` for every
                // `IHierarchicalItem`, which this cast relies on. Children are loaded with it as
                // their parent, which also reconfigures them.
                ItemsControlSubSelectionAdorner itemsAdorner = (ItemsControlSubSelectionAdorner)adorner;
                foreach (IItem child in hierarachical.Children)
                {
                    LoadAdorner(child, itemsAdorner);
                }
            }

            // Only top-level adorners take the adorned control's selection as their parent state,
            // and only when the stored value differs.
            if (adorner.ItemParent == null && adorner.IsParentSelected != _isSelected)
            {
                adorner.OnParentSelectedChanged(_isSelected);
            }
        }

        /// <summary>
        /// Hidden elements give zero padding. WPF controls give their `Padding`, and
        /// `BootstrapRow`, which is handled separately, gives its own. Anything else gives zero.
        /// </summary>
        private Thickness GetVisualPadding(FrameworkElement element)
        {
            if (!element.IsVisible())
                return new Thickness();

            System.Windows.Controls.Control control = element as System.Windows.Controls.Control;
            if (control != null)
                return control.Padding;

            Infragistics.Prototypes.Controls.Bootstrap.BootstrapRow bsRow = element as Infragistics.Prototypes.Controls.Bootstrap.BootstrapRow;
            if (bsRow != null)
                return bsRow.Padding;

            return new Thickness();
        }

        /// <summary>
        /// Hierarchical items get an `ItemsControlSubSelectionAdorner` that can hold children, and
        /// other items get a plain `ItemSubSelectionAdorner`. In both branches, whether a style is
        /// assigned depends on `ItemStyle` being set.
        /// </summary>
        private ItemSubSelectionAdorner CreateAdorner(IItem item, ItemsControlSubSelectionAdorner parent)
        {
            IHierarchicalItem hierarachical = item as IHierarchicalItem;
            if (hierarachical != null)
            {
                ItemsControlSubSelectionAdorner adorner = new ItemsControlSubSelectionAdorner(hierarachical, parent);
                if (ItemStyle != null)
                {
                    adorner.Style = ItemsControlStyle;
                }

                return adorner;
            }
            else
            {
                ItemSubSelectionAdorner adorner = new ItemSubSelectionAdorner(item, parent);
                if (ItemStyle != null)
                {
                    adorner.Style = ItemStyle;
                }
                return adorner;
            }
        }
    }
}
