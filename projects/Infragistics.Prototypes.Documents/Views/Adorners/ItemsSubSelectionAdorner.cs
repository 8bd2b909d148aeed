/*
 * Draws an overlay of ItemSubSelectionAdorner controls over a container control. Each overlay
 * control stands for one nested item, sits on the template's "Items" canvas and is kept in
 * _adorners under its model Control. On creation the adorner subscribes to model, selection,
 * gesture, tree-bounds and viewport events, and it unsubscribes on disposal. Loading walks the
 * adorned model's hierarchical children depth-first through LoadAdorner and ConfigureAdorner: it
 * creates each overlay control once and re-positions it in adorner-layer coordinates on every
 * pass. Mouse moves set hover by hit-testing, sub-selection changes set IsSelected, and changes to
 * the adorned control's own selection reach the root overlay controls as a parent-selected state.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Designers;
    using Infragistics.Designers.Services;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Adorners;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Control = Infragistics.Prototypes.Model.Views.Control;
    using DataObject = Infragistics.Models.Data.DataObject;

    /// <summary>
    /// Adorner that displays a fake UI for sub-selecting items.
    /// </summary>
    public class ItemsSubSelectionAdorner : BaseControlAdorner
    {
        #region Static Fields

        /// <summary>
        /// Style for <see cref="ItemSubSelectionAdorner"/>.
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty = DependencyProperty.Register(
            "ItemStyle",
            typeof(Style),
            typeof(ItemsSubSelectionAdorner),
            new PropertyMetadata(null));

        /// <summary>
        /// Style for <see cref="ItemsControlSubSelectionAdorner"/>.
        /// </summary>
        public static readonly DependencyProperty ItemsControlStyleProperty = DependencyProperty.Register(
            "ItemsControlStyle",
            typeof(Style),
            typeof(ItemsSubSelectionAdorner),
            new PropertyMetadata(null));

        #endregion

        #region Fields

        /// <summary>
        /// Holds at most one overlay control per model control, for roots and nested items alike;
        /// lookups from events all go through this map.
        /// </summary>
        private readonly Dictionary<Control, ItemSubSelectionAdorner> _adorners;
        /// <summary>
        /// Last known selection of the adorned model, used to detect real changes and handed to
        /// root overlay controls as their parent state.
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// Null until the template is applied; while it is null, LoadTopLevelAdorners does nothing.
        /// </summary>
        private Canvas _canvas;
        /// <summary>
        /// Replaced by a new set on each mouse move so the next move can find which items stopped
        /// being hovered.
        /// </summary>
        private HashSet<ItemSubSelectionAdorner> _hoveredItems;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsSubSelectionAdorner"/> class.
        /// </summary>
        /// <param name="provider">Adorner provider.</param>
        /// <param name="services">Designer services.</param>
        public ItemsSubSelectionAdorner(IReusableAdornerProvider provider, ViewDesignerServices services)
            : base(provider, false)
        {
            this.DefaultStyleKey = typeof (ItemsSubSelectionAdorner);
            _adorners = new Dictionary<Control, ItemSubSelectionAdorner>();
            _hoveredItems = new HashSet<ItemSubSelectionAdorner>();
            this.SetZIndex(AdornerIndex.SubSelection);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Style for <see cref="ItemSubSelectionAdorner"/>.
        /// </summary>
        public Style ItemStyle
        {
            get { return (Style)this.GetValue(ItemStyleProperty); }
            set { this.SetValue(ItemStyleProperty, value); }
        }

        /// <summary>
        /// Style for <see cref="ItemsControlSubSelectionAdorner"/>.
        /// </summary>
        public Style ItemsControlStyle
        {
            get { return (Style)this.GetValue(ItemsControlStyleProperty); }
            set { this.SetValue(ItemsControlStyleProperty, value); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called at the end of the adorner template application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template has no Canvas named "Items", the field stays null and no overlay
            // controls are loaded.
            _canvas = this.GetTemplateChild("Items") as Canvas;
        }

        /// <summary>
        /// Updates the zoomed out mode of the specified control.
        /// </summary>
        /// <param name="model">The model found in this adorner.</param>
        /// <param name="visual">The actual visual used to represent the model in the view.</param>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when the service is created.
        /// </summary>
        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            // Every handler added here is removed in OnAdornerDisposed; adding one here without
            // removing it there keeps this adorner subscribed after disposal.
            this.Services.ModelServices.ModelAttached += this.OnModelAttached;
            this.Services.ModelServices.ModelDetached += this.OnModelDetached;
            this.Services.ModelServices.ModelPropertyChanged += this.OnPropertyChanged;
            this.Services.SelectionServices.SelectionChanged += this.OnSelectionChanged;
            this.Services.SelectionServices.SubSelectionChanged += this.OnSubSelectionChanged;
            this.Services.GestureDispatchServices.BeforeGestureProcessed += this.OnBeforeGestureProcessed;
            this.Services.Tree.NodeBoundsChanged += this.OnNodeBoundsChanged;
            this.Services.ViewportServices.ViewportChanged += this.OnViewportChanged;
        }

        /// <summary>
        /// Called when the adorner is loaded on the screen.
        /// </summary>
        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();
            // Seeded before loading so ConfigureAdorner hands root overlay controls the correct
            // parent-selected state.
            _isSelected = this.Services.SelectionServices.IsSelected(this.AdornedModel);
            this.LoadTopLevelAdorners();
        }

        /// <summary>
        /// Called when the service is disposed.
        /// </summary>
        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            // Drops every overlay control from the map and the canvas before the event handlers
            // are detached.
            _adorners.Clear();
            if (_canvas != null)
            {
                _canvas.Children.Clear();
            }

            this.Services.ModelServices.ModelAttached -= this.OnModelAttached;
            this.Services.ModelServices.ModelDetached -= this.OnModelDetached;
            this.Services.ModelServices.ModelPropertyChanged -= this.OnPropertyChanged;
            this.Services.SelectionServices.SelectionChanged -= this.OnSelectionChanged;
            this.Services.SelectionServices.SubSelectionChanged -= this.OnSubSelectionChanged;
            this.Services.GestureDispatchServices.BeforeGestureProcessed -= this.OnBeforeGestureProcessed;
            this.Services.Tree.NodeBoundsChanged -= this.OnNodeBoundsChanged;
            this.Services.ViewportServices.ViewportChanged -= this.OnViewportChanged;
        }

        private void OnViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // A reload re-runs ConfigureAdorner on existing overlay controls, so they are
            // repositioned with the new transformation rather than recreated.
            this.LoadTopLevelAdorners();
        }

        private void OnBeforeGestureProcessed(object sender, GestureDispatchEventArgs e)
        {
            // Update hover state
            var mouseGesture = e.Gesture.InputGesture as Infragistics.Designers.Input.MouseGesture;
            // Only mouse move gestures update hover; other gestures pass through untouched.
            if (mouseGesture != null)
            {
                var gestureAction = mouseGesture.Action;
                if (gestureAction == Infragistics.Designers.Input.GestureAction.Move)
                {
                    var newItems = new HashSet<ItemSubSelectionAdorner>();
                    // Every hit control that has an overlay control becomes hovered, so a nested
                    // item and the containers around it can be hovered together.
                    foreach (var control in this.Services.GetUnfilteredHitModel(mouseGesture.MouseHostPosition).OfType<Control>())
                    {
                        ItemSubSelectionAdorner subSelection;
                        if (_adorners.TryGetValue(control, out subSelection))
                        {
                            subSelection.IsHovered = true;
                            newItems.Add(subSelection);
                        }
                    }

                    // With {A, B} hovered before and {B, C} now, A is set false, while B and C
                    // were already set true above.
                    foreach (var subSelection in _hoveredItems)
                    {
                        if (newItems.Contains(subSelection) == false)
                        {
                            subSelection.IsHovered = false;
                        }
                    }

                    _hoveredItems = newItems;
                }
            }
        }

        private void OnSelectionChanged(object sender, Infragistics.Designers.Services.SelectionChangedEventArgs e)
        {
            // SelectionChanged fires for any selection change; the work is done only when the
            // adorned model's own state flips, and only root overlay controls are told.
            var selected = this.Services.SelectionServices.IsSelected(this.AdornedModel);
            if (selected != _isSelected)
            {
                _isSelected = selected;
                foreach (var subSelection in _adorners.Values)
                {
                    if (subSelection.ItemParent == null)
                    {
                        subSelection.OnParentSelectedChanged(_isSelected);
                    }
                }
            }
        }

        private void OnSubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
        {
            // Clears the old item before marking the new one, so if both are the same object it
            // ends selected; objects without an overlay control are ignored.
            this.TrySetSelected(e.OldSubSelection, false);
            this.TrySetSelected(e.NewSubSelection, true);
        }

        private void OnModelDetached(object sender, DataObjectDetachedEventArgs e)
        {
            // Removes the detached item's overlay control from the map, its parent's Children and
            // the canvas, then reloads so the remaining ones are reconfigured.
            var reloadTopLevel = false;
            var item = e.Object as IItem;
            if (item != null)
            {
                ItemSubSelectionAdorner subSelection;
                if (_adorners.TryGetValue(item.Control, out subSelection))
                {
                    reloadTopLevel = true;
                    _adorners.Remove(item.Control);
                    var parent = subSelection.ItemParent;
                    if (parent != null)
                    {
                        parent.Children.Remove(subSelection);
                    }

                    if (_canvas != null)
                    {
                        _canvas.Children.Remove(subSelection);
                    }
                }
            }

            if (reloadTopLevel)
            {
                this.LoadTopLevelAdorners();
            }
        }

        private void OnModelAttached(object sender, DataObjectAttachedEventArgs e)
        {
            var reloadTopLevel = false;
            var item = e.Object as IItem;
            if (item != null && item.ParentContainer != null)
            {
                ItemSubSelectionAdorner subSelection;
                // Accepted when the parent container has an overlay control or is the adorned
                // model itself. In the latter case TryGetValue leaves subSelection null, so the
                // new overlay control becomes a root.
                if (_adorners.TryGetValue(item.ParentContainer.Control, out subSelection)
                    || item.ParentContainer.Control == this.AdornedModel)
                {
                    // The as cast yields null when the parent's overlay control is a plain item
                    // control, which also makes the new one a root.
                    var parentPar = subSelection as ItemsControlSubSelectionAdorner;
                    reloadTopLevel = true;
                    this.LoadAdorner(item, parentPar);
                }
            }

            if (reloadTopLevel)
            {
                this.LoadTopLevelAdorners();
            }
        }

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            var reloadTopLevel = false;
            // A change on the adorned model reloads everything; a change on an item with an
            // overlay control reconfigures that item first and then reloads.
            if (sender == this.AdornedModel)
            {
                reloadTopLevel = true;
            }
            else
            {
                var item = sender as IItem;
                if (item != null)
                {
                    ItemSubSelectionAdorner subSelection;
                    if (_adorners.TryGetValue(item.Control, out subSelection))
                    {
                        reloadTopLevel = true;
                        this.ConfigureAdorner(item, subSelection);
                    }
                }
            }

            if (reloadTopLevel)
            {
                this.LoadTopLevelAdorners();
            }
        }

        private void OnNodeBoundsChanged(object sender, NodeBoundsChangedEventArgs e)
        {
            var reloadTopLevel = false;
            // Same pattern as property changes: bounds of the adorned model trigger a full reload,
            // and bounds of a known item reconfigure it first.
            if (e.Node.Model == this.AdornedModel)
            {
                reloadTopLevel = true;
            }
            else
            {
                var item = e.Node.Model as IItem;
                ItemSubSelectionAdorner subSelection;
                if (item != null && _adorners.TryGetValue(item.Control, out subSelection))
                {
                    reloadTopLevel = true;
                    this.ConfigureAdorner(item, subSelection);
                }
            }

            if (reloadTopLevel)
            {
                this.LoadTopLevelAdorners();
            }
        }

        /// <summary>
        /// Ignores objects that are not a Control or that have no overlay control.
        /// </summary>
        private void TrySetHovered(DataObject obj, bool isHovered)
        {
            var control = obj as Control;
            ItemSubSelectionAdorner subSelection;
            if (control != null && _adorners.TryGetValue(control, out subSelection))
            {
                subSelection.IsHovered = isHovered;
            }
        }

        /// <summary>
        /// Same lookup as TrySetHovered; the IsSelected change then runs the overlay control's own
        /// callbacks and informs its parent.
        /// </summary>
        private void TrySetSelected(DataObject obj, bool isSelected)
        {
            var control = obj as Control;
            ItemSubSelectionAdorner subSelection;
            if (control != null && _adorners.TryGetValue(control, out subSelection))
            {
                subSelection.IsSelected = isSelected;
            }
        }

        /// <summary>
        /// Only IHierarchicalItem children of an IItemsControl model become roots; other direct
        /// children get no overlay control here.
        /// </summary>
        private void LoadTopLevelAdorners()
        {
            if (_canvas != null)
            {
                var itemsControl = this.AdornedModel as IItemsControl;
                if (itemsControl != null)
                {
                    IItem topItem;
                    foreach (var childObject in itemsControl.Children)
                    {
                        topItem = childObject as IHierarchicalItem;
                        if (topItem != null)
                        {
                            this.LoadAdorner(topItem, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an overlay control only if the map lacks one for this control, but always
        /// reconfigures it. All depths share one flat canvas, and their stacking comes from each
        /// control's z-index.
        /// </summary>
        private ItemSubSelectionAdorner LoadAdorner(IItem item, ItemsControlSubSelectionAdorner parent)
        {
            var control = item.Control;
            ItemSubSelectionAdorner subSelection;
            if (!_adorners.TryGetValue(control, out subSelection))
            {
                subSelection = this.CreateAdorner(item, parent);

                _adorners[control] = subSelection;
                if (_canvas != null)
                {
                    _canvas.Children.Add(subSelection);
                }

                // The parent's Children grows only when the overlay control is new, so an existing
                // one keeps its first parent.
                if (parent != null)
                {
                    parent.Children.Add(subSelection);
                }
            }

            this.ConfigureAdorner(item, subSelection);

            return subSelection;
        }

        private void ConfigureAdorner(IItem item, ItemSubSelectionAdorner adorner)
        {
            var control = item.Control;
            // Bounds are in model-view coordinates and are transformed into adorner-layer
            // coordinates; when they are empty, position and size are left as they were.
            var bounds = this.Services.Tree.GetBounds(control);

            if (!bounds.IsEmpty)
            {
                var adornerBounds = this.Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(bounds);
                Canvas.SetLeft(adorner, adornerBounds.X);
                Canvas.SetTop(adorner, adornerBounds.Y);
                adorner.Width = adornerBounds.Width;
                adorner.Height = adornerBounds.Height;
            }

            // True only for the control that is the current sub-selection, so at most one overlay
            // control is selected by this line.
            adorner.IsSelected = this.Services.SelectionServices.SubSelection == control;

            var hierarchicalItem = item as IHierarchicalItem;
            if (hierarchicalItem != null)
            {
                // The cast holds because CreateAdorner builds an ItemsControlSubSelectionAdorner
                // for every IHierarchicalItem; recursion through LoadAdorner then covers the whole
                // subtree.
                var parentPar = (ItemsControlSubSelectionAdorner)adorner;
                // The foreach casts each child to IItem, so a child of another type throws
                // InvalidCastException.
                foreach (IItem childItem in hierarchicalItem.Children)
                {
                    this.LoadAdorner(childItem, parentPar);
                }
            }

            // Applies only to roots, and only when the cached state differs; a new root starts
            // false, so it is told only when the adorned model is selected.
            if (adorner.ItemParent == null && adorner.IsParentSelected != _isSelected)
            {
                adorner.OnParentSelectedChanged(_isSelected);
            }
        }

        /// <summary>
        /// Hierarchical items get the container overlay type; a style set on this adorner replaces
        /// the default style key only when it is not null.
        /// </summary>
        private ItemSubSelectionAdorner CreateAdorner(IItem item, ItemsControlSubSelectionAdorner parent)
        {
            var hitem = item as IHierarchicalItem;
            if (hitem != null)
            {
                var par = new ItemsControlSubSelectionAdorner(hitem, parent);
                if (this.ItemsControlStyle != null)
                {
                    par.Style = this.ItemsControlStyle;
                }

                return par;
            }
            else
            {
                var subSelection = new ItemSubSelectionAdorner(item, parent);
                if (this.ItemStyle != null)
                {
                    subSelection.Style = this.ItemStyle;
                }

                return subSelection;
            }
        }
        #endregion
    }
}
