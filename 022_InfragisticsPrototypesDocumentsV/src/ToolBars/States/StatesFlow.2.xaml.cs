/*
 * Shows a diagram of states as items of a list box whose template holds a zoomable element, and
 * handles selecting, zooming, panning and a context menu over those states. The nested
 * FlowElementSurface decides how each zoom is shown. At or below 100 it scales the rendered
 * diagram and divides stroke sizes by the scale. Above 100 it asks the IFlowLayout to relay the
 * diagram out at the larger size, and stroke sizes go back to their resource values. In the
 * multiple modes, selection is held both in the list box and in a private hash set, and
 * OnSelectionChanged copies it onto each view model's IsSelected flag. UpdateFlowLayout and
 * UpdateZoomSurface must run again whenever the layout, size, thumbnail mode or load state
 * changes, so that zoom limits and viewport follow.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using Infragistics.Controls.Menus;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Documents.Controls;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.Services.Analytics;
    using Infragistics.Prototypes.Documents.Views.Controls;

    public partial class StatesFlow : UserControl
    {
        /// <summary>
        /// Context menu item names. OnDocumentContextMenuItemClicked compares these against the
        /// lower-cased XamMenuItem.Name, and OnDocumentContextMenuOpening looks items up with them,
        /// so they must stay lower case.
        /// </summary>
        private const string RenameItem = "rename";
        private const string DeleteItem = "delete";
        private const string ExportItem = "export";
        private const string AddToSbItem = "addtosb";
        private const string OpenItem = "open";
        private const string RunItem = "run";

        /// <summary>
        /// Mirror of FlowListBox.SelectedItems, used in the multiple selection modes for fast
        /// lookups and to avoid adding the same state twice. It stays empty in Single mode, where
        /// only FlowListBox.SelectedItem counts.
        /// </summary>
        private readonly HashSet<TargetViewModel> _selectedItems;
        private readonly FrameworkElement _elementHost;
        private readonly FrameworkElement _zoomableElement;
        /// <summary>
        /// Owns the zoom and pan state. Its ZoomAt override decides between scaling and relayout,
        /// and it calls back into UpdateLayoutParameters on this control.
        /// </summary>
        private readonly FlowElementSurface _surface;
        private readonly int _selectedThickness;
        private readonly int _targetThickness;
        private readonly int _connectorThickness;
        private readonly int _sharedConnectorPointerWidth;
        /// <summary>
        /// Viewport center recorded on every ViewportChanged, so UpdateZoomSurface can put it back
        /// after changing the zoom bounds moves the center.
        /// </summary>
        private Point _lastViewportCenter;
        /// <summary>
        /// Anchor for Alt+click chain selection. It is set by plain and Ctrl/Shift clicks and
        /// cleared by clicks outside any state.
        /// </summary>
        private TargetViewModel _lastSelectionModel;
        /// <summary>
        /// Whether the last anchor click selected (true) or unselected (false) a state, which
        /// decides whether an Alt+click chain is added to or removed from the selection.
        /// </summary>
        private bool _lastWasSelect;

        public StatesFlow()
        {
            this.InitializeComponent();

            this.SizeChanged += this.OnSizeChanged;
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;

            // prevent visuals from being reorganized internally by the control
            this.FlowListBox.ApplyTemplate();
            // List box selection is the source of truth; OnSelectionChanged pushes it to the view
            // models, the SelectedCount and SelectedItem properties, and the public
            // SelectionChanged event.
            this.FlowListBox.SelectionChanged += this.OnSelectionChanged;
            this.FlowListBox.DataContext = null; // this ensures that states' templates are rebuilt

            // get the container used for zooming & panning
            this._elementHost = this.FlowListBox.FindVisualChildByType<FrameworkElement>(e => e.Name == "ZoomableElementHost");
            this._elementHost.MouseLeftButtonUp += this.OnButtonUp;
            this._elementHost.MouseLeftButtonDown += this.OnButtonDown;
            this._zoomableElement = this.FlowListBox.FindVisualChildByType<FrameworkElement>(e => e.Name == "ZoomableElement");

            // The surface starts with no bounded element. UpdateFlowLayout later supplies the
            // IFlowLayout as BoundedElement.
            this._surface = new FlowElementSurface(this, null, this._zoomableElement, this._elementHost);
            // The built-in zoom handler stays off; zoom limits and enabling are driven by
            // UpdateZoomSurface according to ShowThumbnails.
            this._surface.ZoomHandlerEnabled = false;
            this._surface.ViewportChanged += this.OnViewportChanged;
            this._surface.ZoomAt(100, this._surface.ViewportCenter);
            this._lastViewportCenter = this._surface.ViewportCenter;

            this.ZoomControl.Surface = this._surface;
            this._surface.EnableKeyBindings = false; // avoid raising key down events twice since we want to handle them at document level

            // get dimensions limits from resources
            this._selectedThickness = this.GetResource<int>("SelectedThickness");
            this._targetThickness = this.GetResource<int>("TargetThickness");
            this._connectorThickness = this.GetResource<int>("ConnectorThickness");
            this._sharedConnectorPointerWidth = this.GetResource<int>("SharedConnectorPointerWidth");

            this._selectedItems = new HashSet<TargetViewModel>();

            // init state
            this.UpdateShowInfobox();
        }

        // Using a DependencyProperty as the backing store for DesignerServices.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DesignerServicesProperty =
            DependencyProperty.Register("DesignerServices", typeof(ViewDesignerServices), typeof(StatesFlow), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for FlowLayout.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FlowLayoutProperty =
            DependencyProperty.Register("FlowLayout", typeof(IFlowLayout), typeof(StatesFlow), new PropertyMetadata(null, OnFlowLayoutChanged));

        // Using a DependencyProperty as the backing store for EnableDragAndDrop.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty EnableDragAndDropProperty =
            DependencyProperty.Register("EnableDragAndDrop", typeof(bool), typeof(StatesFlow), new PropertyMetadata(false));

        // Using a DependencyProperty as the backing store for CurrentZoom.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurrentZoomProperty =
            DependencyProperty.Register("CurrentZoom", typeof(int), typeof(StatesFlow), new PropertyMetadata(100));

        // Using a DependencyProperty as the backing store for CurrentViewport.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurrentViewportProperty =
            DependencyProperty.Register("CurrentViewport", typeof(Rect), typeof(StatesFlow), new PropertyMetadata(Rect.Empty));

        // Using a DependencyProperty as the backing store for SelectionMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(FlowSelectionMode), typeof(StatesFlow), new PropertyMetadata(FlowSelectionMode.Multiple));

        // Using a DependencyProperty as the backing store for SelectedItem.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(StatesFlow), new PropertyMetadata(null, OnSelectedItemChanged));

        // Using a DependencyProperty as the backing store for SelectedCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedCountProperty =
            DependencyProperty.Register("SelectedCount", typeof(int), typeof(StatesFlow), new PropertyMetadata(0));

        // Using a DependencyProperty as the backing store for ShowZoomPanBox.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ShowZoomPanBoxProperty =
            DependencyProperty.Register("ShowZoomPanBox", typeof(bool), typeof(StatesFlow), new PropertyMetadata(true, OnShowZoomPanBoxChanged));

        // Using a DependencyProperty as the backing store for ShowInfobox.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ShowInfoboxProperty =
            DependencyProperty.Register("ShowInfobox", typeof(bool), typeof(StatesFlow), new PropertyMetadata(false, OnShowInfoboxChanged));

        // Using a DependencyProperty as the backing store for ShowThumbnails.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ShowThumbnailsProperty =
            DependencyProperty.Register("ShowThumbnails", typeof(bool), typeof(StatesFlow), new PropertyMetadata(false, OnShowThumbnailsChanged));

        public int SelectedCount
        {
            get { return (int)this.GetValue(SelectedCountProperty); }
            set { this.SetValue(SelectedCountProperty, value); }
        }

        public bool ShowThumbnails
        {
            get { return (bool)this.GetValue(ShowThumbnailsProperty); }
            set { this.SetValue(ShowThumbnailsProperty, value); }
        }

        public bool ShowInfobox
        {
            get { return (bool)this.GetValue(ShowInfoboxProperty); }
            set { this.SetValue(ShowInfoboxProperty, value); }
        }

        public FlowSelectionMode SelectionMode
        {
            get { return (FlowSelectionMode)this.GetValue(SelectionModeProperty); }
            set { this.SetValue(SelectionModeProperty, value); }
        }

        public ViewDesignerServices DesignerServices
        {
            get { return (ViewDesignerServices)this.GetValue(DesignerServicesProperty); }
            set { this.SetValue(DesignerServicesProperty, value); }
        }

        public bool ShowZoomPanBox
        {
            get { return (bool)this.GetValue(ShowZoomPanBoxProperty); }
            set { this.SetValue(ShowZoomPanBoxProperty, value); }
        }

        public object SelectedItem
        {
            get { return this.GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }

        public bool EnableDragAndDrop
        {
            get { return (bool)this.GetValue(EnableDragAndDropProperty); }
            set { this.SetValue(EnableDragAndDropProperty, value); }
        }

        /// <summary>
        /// Returns the list box's own collection, not a copy, so callers that change it change the
        /// list box selection without touching the private hash set.
        /// </summary>
        public IList SelectedItems
        {
            get { return this.FlowListBox.SelectedItems; }
        }

        public IList Items
        {
            get { return this.FlowListBox.Items; }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<EventArgs> StateClicked;

        public event EventHandler<EventArgs> StateDoubleClicked;

        public event EventHandler<EventArgs> StatesToExport;
        public event EventHandler<EventArgs> StatesToNewStoryboard;

        public IFlowLayout FlowLayout
        {
            get { return (IFlowLayout)this.GetValue(FlowLayoutProperty); }
            set { this.SetValue(FlowLayoutProperty, value); }
        }

        public int CurrentZoom
        {
            get { return (int)this.GetValue(CurrentZoomProperty); }
            set { this.SetValue(CurrentZoomProperty, value); }
        }

        public Rect CurrentViewport
        {
            get { return (Rect)this.GetValue(CurrentViewportProperty); }
            set { this.SetValue(CurrentViewportProperty, value); }
        }

        /// <summary>
        /// Resource value read once in the constructor. UpdateLayoutParameters divides it by the
        /// zoom scale and caps it before handing it to the layout.
        /// </summary>
        private int SharedConnectorPointerWidth
        {
            get { return this._sharedConnectorPointerWidth; }
        }

        private int ConnectorThickness
        {
            get { return this._connectorThickness; }
        }

        private int TargetThickness
        {
            get { return this._targetThickness; }
        }

        private int SelectedThickness
        {
            get { return this._selectedThickness; }
        }

        /// <summary>
        /// In Single mode a state counts as selected if it is the list box's SelectedItem. In any
        /// mode it also counts if the hash set holds it, which can still be true after a switch
        /// from a multiple mode until UnselectAll runs.
        /// </summary>
        public bool IsSelected(TargetViewModel state)
        {
            return (this.SelectionMode == FlowSelectionMode.Single && this.FlowListBox.SelectedItem == state) ||
                this._selectedItems.Contains(state);
        }

        /// <summary>
        /// In the multiple modes the list box is updated only when the hash set did not already
        /// hold the state, so repeated calls never add duplicates to SelectedItems.
        /// </summary>
        public void Select(TargetViewModel state)
        {
            if (this.SelectionMode == FlowSelectionMode.Single)
            {
                this.FlowListBox.SelectedItem = state;
            }
            else
            {
                if (this._selectedItems.Add(state))
                {
                    this.FlowListBox.SelectedItems.Add(state);
                }
            }
        }

        /// <summary>
        /// In Single mode the argument is ignored and whatever is selected is cleared.
        /// </summary>
        public void Unselect(TargetViewModel state)
        {
            if (this.SelectionMode == FlowSelectionMode.Single)
            {
                this.FlowListBox.SelectedItem = null;
            }
            else
            {
                if (this._selectedItems.Remove(state))
                {
                    this.FlowListBox.SelectedItems.Remove(state);
                }
            }
        }

        /// <summary>
        /// Clears the hash set, the list box's multi-selection and its single item, so no selection
        /// state is left in either mode.
        /// </summary>
        public void UnselectAll()
        {
            this._selectedItems.Clear();
            this.FlowListBox.SelectedItems.Clear();

            this.FlowListBox.SelectedItem = null;
        }

        /// <summary>
        /// Resets stroke sizes to scale 1.0 before binding, then returns to 100% zoom and the
        /// layout's default center, so a new or changed layout always opens unscaled. When
        /// FlowLayout is null the list box is cleared and zoom is left as it is.
        /// </summary>
        public void UpdateFlowLayout()
        {
            // update internal parameters
            this.UpdateLayoutParameters(1.0);

            // set the layout as the source data
            this.FlowListBox.DataContext = this.FlowLayout;
            this._surface.BoundedElement = this.FlowLayout;

            if (this.FlowLayout != null)
            {
                this._surface.ZoomAt(100, this._surface.ViewportCenter);

                // if we set the center vector to an empty vector it means we need to apply the default
                this._surface.ViewportCenter = new Point(0.0, 0.0);
                this._surface.ViewportCenter = this.FlowLayout.DefaultCenter;
            }

            // update zoom surface
            this.UpdateZoomSurface();
        }

        /// <summary>
        /// These static callbacks only cast the sender and forward to the matching instance update
        /// method.
        /// </summary>
        private static void OnShowThumbnailsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            StatesFlow statesView = (StatesFlow)sender;
            statesView.UpdateShowThumbnails();
        }

        private static void OnShowInfoboxChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            StatesFlow statesView = (StatesFlow)sender;
            statesView.UpdateShowInfobox();
        }

        /// <summary>
        /// Copies the new value into the list box and closes any open context menu, whose enabled
        /// items were computed for the old selection.
        /// </summary>
        private static void OnSelectedItemChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            StatesFlow statesView = (StatesFlow)sender;
            statesView.UpdateSelectedItem();
            ContextMenuService.CloseActiveContextMenu();
        }

        private static void OnFlowLayoutChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            StatesFlow statesView = (StatesFlow)sender;
            statesView.UpdateFlowLayout();
        }

        private static void OnShowZoomPanBoxChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            StatesFlow statesView = (StatesFlow)sender;
            statesView.UpdateShowZoomPanBox();
        }

        /// <summary>
        /// Thumbnail mode changes the allowed zoom range, so the whole layout is rebound and reset
        /// to 100% rather than only the zoom limits being changed.
        /// </summary>
        private void UpdateShowThumbnails()
        {
            this.UpdateFlowLayout();
        }

        /// <summary>
        /// Reads from this control's own Resources only. For a missing key or a value of another
        /// type it throws instead of returning a default.
        /// </summary>
        private T GetResource<T>(string name)
        {
            object resource = this.Resources[name];
            if (resource is T)
            {
                return (T)resource;
            }

            throw DataContract.RaiseArgumentException("name", "No such resource: {0}", name);
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            // Keyboard zoom and pan are active only while loaded and while the zoom/pan box is
            // shown, and are switched off again on unload.
            this._surface.EnableKeyBindings = this.ShowZoomPanBox;
            this.UpdateZoomSurface();
        }

        private void OnUnloaded(object sender, EventArgs e)
        {
            this._surface.EnableKeyBindings = false;
        }

        /// <summary>
        /// Keeps each TargetViewModel.IsSelected in step with the list box. Items that are not
        /// TargetViewModel are skipped by OfType. Setting SelectedItem here raises
        /// OnSelectedItemChanged, which writes the same value back to the list box and closes the
        /// context menu.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null)
            {
                foreach (TargetViewModel addedItem in e.AddedItems.OfType<TargetViewModel>())
                {
                    addedItem.IsSelected = true;
                }
            }

            if (e.RemovedItems != null)
            {
                foreach (TargetViewModel removedItem in e.RemovedItems.OfType<TargetViewModel>())
                {
                    removedItem.IsSelected = false;
                }
            }

            this.SelectedCount = this.FlowListBox.SelectedItems.Count;
            this.SelectedItem = this.FlowListBox.SelectedItem;

            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Handles clicks on the diagram host. Clicks inside the text box being edited, and the end
        /// of a pan, are ignored. Clicks on a state that is not selectable, or on empty space, fall
        /// to the final branch and clear the selection and the chain anchor.
        /// </summary>
        private void OnButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            if (fe == null)
            {
                return; // skip if we can't find the visual under the mouse
            }

            // if the mouse up occurred while text editing is in progress ignore the click
            TextBox focusedTextBox = FocusManager.GetFocusedElement() as TextBox;
            if (focusedTextBox != null && fe.GetVisualAncestors().Contains(focusedTextBox))
            {
                return;
            }

            // skip if we were panning
            if (this._surface.IsPanning)
            {
                return;
            }

            // The clicked visual's DataContext gives the state under the mouse, because each
            // state's template inherits its TargetViewModel as DataContext.
            TargetViewModel vm = fe.DataContext as TargetViewModel;
            if (vm != null && vm.IsSelectable)
            {
                if (this.SelectionMode == FlowSelectionMode.Single)
                {
                    // Single mode drops any multi-selection left over from a multiple mode before
                    // selecting the clicked state.
                    if (this.FlowListBox.SelectedItems.Count > 1)
                    {
                        this.FlowListBox.SelectedItems.Clear();
                    }

                    this.FlowListBox.SelectedItem = vm;
                }
                else
                {
                    // Ctrl or Shift adds to the selection. Without them the selection is cleared
                    // first, so a plain click (or a plain Alt+click) starts fresh.
                    bool isMulti = Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
                    if (!isMulti)
                    {
                        this.UnselectAll();
                    }

                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                    {
                        // then we need to select or unselect a full chain of states
                        if (this._lastSelectionModel == null)
                        {
                            // With no anchor yet, the first state in Items becomes the anchor and
                            // the chain is a selecting one. For example, Alt+click on the third
                            // state after a click on empty space selects the path from the first
                            // state to the third.
                            this._lastSelectionModel = (from item in this.FlowListBox.Items.OfType<TargetViewModel>()
                                                        select item).FirstOrDefault();
                            this._lastWasSelect = true;
                        }

                        if (this._lastWasSelect)
                        {
                            this.IncreaseSelection(this._lastSelectionModel, vm);
                        }
                        else
                        {
                            this.DecreaseSelection(this._lastSelectionModel, vm);
                        }
                    }
                    else
                    {
                        // A Ctrl/Shift or plain click moves the anchor to the clicked state, so a
                        // following Alt+click runs the chain from here.
                        this._lastSelectionModel = vm;
                        if (isMulti)
                        {
                            // Ctrl/Shift toggles the clicked state. The outcome is stored in
                            // _lastWasSelect so a following Alt+click either selects or unselects
                            // a whole chain.
                            if (this.IsSelected(vm))
                            {
                                this.Unselect(vm);
                                this._lastWasSelect = false;
                            }
                            else
                            {
                                this.Select(vm);
                                this._lastWasSelect = true;
                            }
                        }
                        else
                        {
                            if (this.SelectionMode == FlowSelectionMode.MultipleWithChildren)
                            {
                                // MultipleWithChildren selects the clicked state together with
                                // every state GetReachableStates returns for it. Select skips
                                // states already held, so shared descendants are added only once.
                                foreach (TargetViewModel current in vm.GetReachableStates().Prefix(vm))
                                {
                                    this.Select(current);
                                }
                            }
                            else
                            {
                                this.Select(vm);
                            }

                            this._lastWasSelect = true;
                        }
                    }
                }

                if (e.ClickCount % 1 == 0)
                {
                    if (this.StateClicked != null)
                    {
                        this.StateClicked(this, EventArgs.Empty);
                    }
                }
                else if (e.ClickCount % 2 == 0)
                {
                    if (this.StateDoubleClicked != null)
                    {
                        this.StateDoubleClicked(this, EventArgs.Empty);
                    }
                }
            }
            else
            {
                // clicked outside of a state, so deselect everything
                this._lastSelectionModel = null;
                this._lastWasSelect = false;
                this.UnselectAll();
            }
        }

        /// <summary>
        /// On mouse down, a selectable state with an even click count becomes the only selection
        /// before StateDoubleClicked is raised. Other clicks are left to OnButtonUp.
        /// </summary>
        private void OnButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            if (fe == null)
            {
                return; // skip if we can't find the visual under the mouse
            }

            // if the mouse down occurred while text editing is in progress ignore the click
            TextBox focusedTextBox = FocusManager.GetFocusedElement() as TextBox;
            if (focusedTextBox != null && fe.GetVisualAncestors().Contains(focusedTextBox))
            {
                return;
            }

            // skip if we were panning
            if (this._surface.IsPanning)
            {
                return;
            }

            TargetViewModel vm = fe.DataContext as TargetViewModel;

            // if the item clicked wasn't selected, we select it and will open the editor
            if (vm != null && vm.IsSelectable && e.ClickCount % 2 == 0)
            {
                this.UnselectAll();
                this.Select(vm);

                if (e.ClickCount % 2 != 0)
                {
                    if (this.StateClicked != null)
                    {
                        this.StateClicked(this, EventArgs.Empty);
                    }
                }
                else
                {
                    if (this.StateDoubleClicked != null)
                    {
                        this.StateDoubleClicked(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// A size change can change the fit-to-contents and maximum zoom, so the zoom limits are
        /// worked out again.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateZoomSurface();
        }

        /// <summary>
        /// Mirrors the surface's zoom and viewport into the CurrentZoom and CurrentViewport
        /// dependency properties, and records the center for UpdateZoomSurface.
        /// </summary>
        private void OnViewportChanged(object sender, EventArgs e)
        {
            this._lastViewportCenter = this._surface.ViewportCenter;
            this.CurrentZoom = this._surface.Zoom;
            this.CurrentViewport = this._surface.Viewport;
        }

        private void UpdateShowInfobox()
        {
            this.InfoBox.Visibility = this.ShowInfobox ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UpdateSelectedItem()
        {
            this.FlowListBox.SelectedItem = this.SelectedItem;
        }

        /// <summary>
        /// The zoom/pan box and keyboard zoom/pan are switched together, so hidden controls leave
        /// no active key bindings.
        /// </summary>
        private void UpdateShowZoomPanBox()
        {
            this.ZoomControl.Visibility = this.ShowZoomPanBox ? Visibility.Visible : Visibility.Collapsed;
            this._surface.EnableKeyBindings = this.ShowZoomPanBox;
        }

        /// <summary>
        /// Does nothing until a layout is bound and the control has a nonzero size, because both
        /// zoom limits depend on the actual size. Each later call on load, resize or layout change
        /// redoes the limits.
        /// </summary>
        private void UpdateZoomSurface()
        {
            if (this.FlowLayout != null && this.ActualWidth > 0 && this.ActualHeight > 0)
            {
                // keep reference to the old viewport center, since applying bounds sometimes changes it unexpectedly
                Point lastViewportCenter = this._lastViewportCenter;

                int zoom = this._surface.Zoom;

                // restore viewport center after updating the zoom bounds
                this._surface.ViewportCenter = lastViewportCenter;

                if (this.ShowThumbnails)
                {
                    // temporarily set zoom to 100% in order to be able to use the viewport to scale
                    this._surface.ZoomAt(100, this._surface.ViewportCenter);

                    this._surface.IsZoomEnabled = true;
                    this.ZoomControl.IsZoomControlsEnabled = true;

                    // we need to compute the minimum zoom based on thumbnails mode
                    int fitToContents = this._surface.GetFitToContentsZoom(10);
                    this._surface.ZoomMinimum = Math.Min(fitToContents, 100);
                    this._surface.ZoomMaximum = this.FlowLayout.GetMaximumZoom(this.ActualWidth, this.ActualHeight);

                    // we'll use the current zoom, but restore viewport center accordingly
                    this._surface.ZoomAt(Math.Max(this._surface.ZoomMinimum, Math.Min(zoom, this._surface.ZoomMaximum)), this._surface.ViewportCenter);

                    // if the previous zoom was kept we restore the previous viewport center
                    if (zoom == this._surface.Zoom)
                    {
                        this._surface.ViewportCenter = lastViewportCenter;
                    }
                }
                else
                {
                    // Without thumbnails the diagram is fixed at 100%: min and max are both 100
                    // and zoom controls are off.
                    this.ZoomControl.IsZoomControlsEnabled = false;
                    this._surface.IsZoomEnabled = false;
                    this._surface.ZoomAt(100, this._surface.ViewportCenter);
                    this._surface.ZoomMinimum = 100;
                    this._surface.ZoomMaximum = 100;
                }
            }
        }

        /// <summary>
        /// Selects each selectable state on GetPath from the anchor to the clicked state. States
        /// that are not selectable on the path are skipped, not treated as the end of the path.
        /// </summary>
        private void IncreaseSelection(TargetViewModel fromState, TargetViewModel toState)
        {
            foreach (TargetViewModel currentState in fromState.GetPath(toState))
            {
                if (currentState.IsSelectable)
                {
                    this.Select(currentState);
                }
            }
        }

        /// <summary>
        /// Counterpart of IncreaseSelection that unselects each selectable state along the same
        /// path.
        /// </summary>
        private void DecreaseSelection(TargetViewModel fromState, TargetViewModel toState)
        {
            foreach (TargetViewModel currentState in fromState.GetPath(toState))
            {
                if (currentState.IsSelectable)
                {
                    this.Unselect(currentState);
                }
            }
        }

        /// <summary>
        /// Stroke and pointer sizes are divided by the scale the diagram will be drawn at, so after
        /// scaling they keep about the same size on screen. For example, a thickness of 2 at scale
        /// 0.5 becomes 4, drawn as 2. The int cast truncates, so 3 / 0.8 = 3.75 becomes 3.
        /// </summary>
        private void UpdateLayoutParameters(double scale)
        {
            IFlowLayout layout = this.FlowLayout;
            if (layout != null)
            {
                // The pointer width is capped at 50 minus the arrow width minus 4. For example,
                // with an arrow width of 10 and a resource width of 20 at scale 0.5, min(36, 40)
                // gives 36.
                layout.SharedConnectorPointerWidth = Math.Min(50 - layout.ArrowWidth - 4, (int)(this.SharedConnectorPointerWidth / scale));

                layout.ConnectorThickness = (int)(this.ConnectorThickness / scale);
                layout.SelectedThickness = (int)(this.SelectedThickness / scale);
                layout.TargetThickness = (int)(this.TargetThickness / scale);

                // we requested to render the diagram with new parameters
                layout.ReapplyParameters();
            }
        }

        /// <summary>
        /// Panning is turned off for as long as an item drag lasts, so a drag does not also move
        /// the viewport. OnDragFinished turns it back on.
        /// </summary>
        private void OnDragBegun(object sender, MouseEventArgs e)
        {
            this._surface.IsPanEnabled = false;
        }

        private void OnDragFinished(object sender, EventArgs e)
        {
            this._surface.IsPanEnabled = true;
        }

        /// <summary>
        /// Opens the help document through HyperlinkLoader.
        /// </summary>
        private void OpenHelp(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new Uri(SR.UnderstandingHelpDocUrl));
        }

        /// <summary>
        /// Runs a context menu command on the list box selection. Nothing happens unless the
        /// clicked item belongs to a XamContextMenu, DataContext is a StatesFlowBoundViewModel, and
        /// at least one state is selected.
        /// </summary>
        private void OnDocumentContextMenuItemClicked(object sender, ItemClickedEventArgs e)
        {
            XamContextMenu contextMenu = ((FrameworkElement)e.Item).Parent as XamContextMenu;
            if (contextMenu == null)
            {
                return;
            }

            StatesFlowBoundViewModel viewModel = this.DataContext as StatesFlowBoundViewModel;
            if (viewModel == null)
            {
                return;
            }

            // The cast assumes every selected item is a TargetViewModel; any other item type would
            // throw here.
            TargetViewModel[] states = this.FlowListBox.SelectedItems.Cast<TargetViewModel>().ToArray();
            if (states.Any())
            {
                switch (e.Item.Name.ToLowerInvariant())
                {
                    case OpenItem:
                        // Open, Run and Rename act only when exactly one state is selected. With
                        // more, the click is ignored, matching the items disabled in
                        // OnDocumentContextMenuOpening.
                        if (states.Count() == 1)
                        {
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AOpenScreen, "IX Explorer");
                            viewModel.SelectState.Execute(new StateSelectedEventArgs(states[0]));
                        }

                        break;

                    case RunItem:
                        if (states.Count() == 1)
                        {
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ARunPrototype, "IX Explorer");
                            ((StateBoundViewModel)states[0]).RunState();
                        }

                        break;

                    case RenameItem:
                        if (states.Count() == 1)
                        {
                            // The text box is found under the point where the menu was opened, so
                            // the state that was right-clicked is the one renamed.
                            EditInPlaceWatermarkedTextBox editInPlace = this.FindEditInPlace(contextMenu.MouseClickLocation);
                            if (editInPlace != null)
                            {
                                // Normally the rename box cannot be hit; it is made hit-testable
                                // only for this edit, and OnDisabledRenameLostFocus undoes that
                                // once focus leaves.
                                if (!editInPlace.IsHitTestVisible)
                                {
                                    editInPlace.IsHitTestVisible = true;
                                    editInPlace.LostFocus += this.OnDisabledRenameLostFocus;
                                }

                                AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ARenameState, "IX Explorer");
                                editInPlace.Focus();
                            }
                        }

                        break;

                    case DeleteItem:
                        AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ADelete, "IX Explorer");
                        viewModel.DeleteState.Execute(new StatesDeletedEventArgs(this.FlowListBox.SelectedItems));
                        break;

                    case ExportItem:
                        AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AExportCall, "IX Explorer");
                        if (this.StatesToExport != null)
                        {
                            // The selected states array is passed as the sender, so handlers must
                            // cast the sender to read the states.
                            this.StatesToExport(states, EventArgs.Empty);
                        }

                        break;

                    case AddToSbItem:
                        AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AddToStoryboard, "IX Explorer");
                        if (this.StatesToNewStoryboard != null)
                        {
                            this.StatesToNewStoryboard(states, EventArgs.Empty);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Detaches itself first so it runs once per rename, then makes the box unclickable again.
        /// </summary>
        private void OnDisabledRenameLostFocus(object sender, EventArgs e)
        {
            Control fe = (Control)sender;
            fe.LostFocus -= this.OnDisabledRenameLostFocus;
            fe.IsHitTestVisible = false;
        }

        /// <summary>
        /// Prepares the menu before it opens. Without DesignerServices the menu is hidden. A
        /// right-click on a state outside the current selection first makes that state the only
        /// selection, and then each item is enabled according to the selection and the project
        /// kind.
        /// </summary>
        private void OnDocumentContextMenuOpening(object sender, OpeningEventArgs e)
        {
            if (this.DesignerServices == null)
            {
                XamContextMenu contextMenu = (XamContextMenu)sender;
                contextMenu.Visibility = Visibility.Collapsed;
                return;
            }

            TargetViewModel clickedItem = this.GetSelectedItem(e.MouseClickLocation);
            bool isLooseFiles = this.DesignerServices.EnvironmentServices.ActiveProject.IsForLooseFiles;

            // keep reference to current selection in a hash set for faster lookups
            var selected = new HashSet<TargetViewModel>(this.FlowListBox.SelectedItems.Cast<TargetViewModel>());

            if (clickedItem != null)
            {
                // Counts as a multiple selection only when the right-clicked state is already part
                // of a selection of more than one state.
                bool isMultipleSelection = this.FlowListBox.SelectedItem != null && selected.Contains(clickedItem) && selected.Count > 1;

                // determine which item was selected
                if (!selected.Contains(clickedItem) || this.FlowListBox.SelectedItem == null)
                {
                    // Sets the list box selection and resets the hash set directly; in multiple
                    // modes the set is seeded with the clicked state, so IsSelected agrees with
                    // the list box.
                    this.FlowListBox.SelectedItem = clickedItem;
                    this._selectedItems.Clear();
                    if (this.SelectionMode != FlowSelectionMode.Single)
                    {
                        this._selectedItems.Add(clickedItem);
                    }
                }

                XamContextMenu contextMenu = sender as XamContextMenu;
                if (contextMenu != null)
                {
                    XamMenuItem openItem = contextMenu.GetContextMenuItem(OpenItem);
                    if (openItem != null)
                    {
                        openItem.IsEnabled = !isMultipleSelection;
                    }

                    XamMenuItem runItem = contextMenu.GetContextMenuItem(RunItem);
                    if (runItem != null)
                    {
                        runItem.IsEnabled = !isMultipleSelection && clickedItem is StateBoundViewModel;
                    }

                    XamMenuItem renameItem = contextMenu.GetContextMenuItem(RenameItem);
                    if (renameItem != null)
                    {
                        // Rename is limited to a single StateBoundViewModel that is not a
                        // switch-to state.
                        renameItem.IsEnabled = !isMultipleSelection && clickedItem is StateBoundViewModel && !clickedItem.IsSwitchTo;
                    }

                    XamMenuItem addToSbItem = contextMenu.GetContextMenuItem(AddToSbItem);
                    if (addToSbItem != null)
                    {
                        addToSbItem.IsEnabled = !isLooseFiles;
                    }

                    XamMenuItem exportItem = contextMenu.GetContextMenuItem(ExportItem);
                    if (exportItem != null)
                    {
                        // Export needs a project that is not for loose files and a right-clicked
                        // StateBoundViewModel. With several selected, every selected state must
                        // also be a StateBoundViewModel.
                        exportItem.IsEnabled = !isLooseFiles &&
                            ((isMultipleSelection && selected.All(s => s is StateBoundViewModel) && clickedItem is StateBoundViewModel) ||
                            (!isMultipleSelection && clickedItem is StateBoundViewModel));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the content of the first ListBoxItem under the point that holds a
        /// TargetViewModel, or null over empty space.
        /// </summary>
        private TargetViewModel GetSelectedItem(Point location)
        {
            var hits = VisualTreeHelper.FindElementsInHostCoordinates(location, this).OfType<ListBoxItem>();
            var item = (from listBoxItem in hits
                        select listBoxItem.Content).OfType<TargetViewModel>().FirstOrDefault();

            return item;
        }

        /// <summary>
        /// Takes only the first ListBoxItem hit and searches its subtree, so a rename box belonging
        /// to another state is never returned.
        /// </summary>
        private EditInPlaceWatermarkedTextBox FindEditInPlace(Point location)
        {
            var hits = VisualTreeHelper.FindElementsInHostCoordinates(location, this).OfType<ListBoxItem>();
            ListBoxItem listBoxItem = hits.FirstOrDefault();
            if (listBoxItem != null)
            {
                // search for edit in place belonging to the clicked state only!
                return this.FindEditInPlace(listBoxItem);
            }

            return null;
        }

        /// <summary>
        /// Depth-first search that returns the first EditInPlaceWatermarkedTextBox found, checking
        /// the element itself before its children in child order.
        /// </summary>
        private EditInPlaceWatermarkedTextBox FindEditInPlace(DependencyObject obj)
        {
            EditInPlaceWatermarkedTextBox result = obj as EditInPlaceWatermarkedTextBox;
            if (result != null)
            {
                return result;
            }

            // recursive search
            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childrenCount; i++)
            {
                result = this.FindEditInPlace(VisualTreeHelper.GetChild(obj, i));
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Zoom/pan surface that replaces plain scaling with a mix of scaling and relayout, keyed
        /// on 100%.
        /// </summary>
        private class FlowElementSurface : ZoomPanElementSurface
        {
            private readonly StatesFlow _statesFlow;

            public FlowElementSurface(StatesFlow statesFlow, IContentElement boundedElement, FrameworkElement zoomableElement, FrameworkElement elementHost)
                : base(boundedElement, zoomableElement, elementHost)
            {
                this._statesFlow = statesFlow;
            }

            /// <summary>
            /// The relayout to 100% runs before the base fit, so the fit is measured on the
            /// unscaled layout and not on one laid out for a larger zoom.
            /// </summary>
            public override void FitToContents(int margin = 10, bool zoomInIfSmallerThanViewport = false)
            {
                // make sure automatic relayout occurs at zoom 100%
                Point position = new Point(0, 0);
                this.ApplyRelayout(100, ref position);

                // apply base behavior
                base.FitToContents(margin, zoomInIfSmallerThanViewport);
            }

            /// <summary>
            /// The base ZoomAt is not called; every zoom change goes through UpdateLayout. Asking
            /// for the current zoom does nothing, including any relayout.
            /// </summary>
            public override void ZoomAt(int newZoom, Point position)
            {
                // create an automatic re-layout for the flow when we zoom in over 100%
                int oldZoom = this.Zoom;

                // optimization
                if (newZoom == oldZoom)
                {
                    return;
                }

                this.UpdateLayout(oldZoom, newZoom, position);
            }

            protected override ZoomPanSurfaceInteractions CreateInteractions()
            {
                return new Interactions(this, this.ZoomableElement, this.ElementHost);
            }

            /// <summary>
            /// Zooms up to 100 scale the rendered diagram, and zooms above 100 relayout it at the
            /// larger size. Crossing 100 first undoes the other method. For example, 150 to 80
            /// relayouts back to 100, then scales to 80 and divides strokes by 0.8. Going from 80
            /// to 150 resets the scale to 100, then relayouts at 1.5.
            /// </summary>
            private void UpdateLayout(int oldZoom, int newZoom, Point position)
            {
                if (newZoom <= 100)
                {
                    if (oldZoom > 100)
                    {
                        // we should relayout the element back from scaled layout
                        this.ApplyRelayout(100, ref position);
                    }

                    // first always apply zoom
                    this.ApplyZoom(newZoom, ref position);

                    if (this._statesFlow.FlowLayout != null)
                    {
                        // update the state layouts
                        double zoomScale = newZoom / 100.0;
                        this._statesFlow.UpdateLayoutParameters(zoomScale);
                    }
                }
                else
                {
                    if (oldZoom <= 100)
                    {
                        // let's first remove scale before we relayout
                        this.ApplyZoom(100, ref position);
                    }

                    // apply relayout
                    this.ApplyRelayout(newZoom, ref position);

                    if (this._statesFlow.FlowLayout != null)
                    {
                        // we rendered with a new layout, so we need to reset all constants
                        this._statesFlow.UpdateLayoutParameters(1.0);
                    }
                }
            }

            /// <summary>
            /// Changes the render scale while keeping the given point fixed on screen. The point is
            /// mapped into host coordinates before scaling and back afterwards, and the viewport
            /// center is shifted by the difference. When the host is not in the visual tree, or a
            /// transform throws, the position stays unchanged.
            /// </summary>
            private void ApplyZoom(int newZoom, ref Point position)
            {
                bool inVisualTree = this.ElementHost.IsInVisualTree(true);

                // we need to keep the position up-to-date while applying zooming without layout, in case visual tree isn't created yet
                Point origin = position;
                if (inVisualTree)
                {
                    try
                    {
                        position = this.ZoomableElement.TransformToVisual(this.ElementHost).Transform(position);
                    }
                    catch
                    {
                        // visual tree wasn't created yet, we'll have to keep same position
                    }
                }

                // apply requested zoom, but without relayout
                this.Zoom = newZoom;
                this.ApplyScale(this.Scale);

                // restore position relative to new location in the zoomable element
                if (inVisualTree)
                {
                    try
                    {
                        Point newOffset = this.ElementHost.TransformToVisual(this.ZoomableElement).Transform(position);

                        // update viewport center
                        double deltaX = newOffset.X - origin.X;
                        double deltaY = newOffset.Y - origin.Y;
                        Point viewportCenter = this.ViewportCenter;
                        this.ViewportCenter = new Point(viewportCenter.X - deltaX, viewportCenter.Y - deltaY);

                        // keep track of final position
                        position = newOffset;
                    }
                    catch
                    {
                        // visual tree wasn't created yet
                    }
                }
            }

            /// <summary>
            /// Asks the layout to relayout at the new scale and to move the anchor point with it.
            /// The viewport center is then shifted by the same amount, so the content under that
            /// point stays in view. With no layout the target stays put and only Zoom changes.
            /// </summary>
            private void ApplyRelayout(int newZoom, ref Point position)
            {
                // relayout the state flow
                double zoomScale = newZoom / 100.0;
                Point origin = position, target = origin;
                if (this._statesFlow.FlowLayout != null)
                {
                    this._statesFlow.FlowLayout.Relayout(zoomScale, ref target);
                }

                this.Zoom = newZoom;

                // update viewport center
                double deltaX = target.X - origin.X;
                double deltaY = target.Y - origin.Y;
                Point viewportCenter = this.ViewportCenter;
                this.ViewportCenter = new Point(viewportCenter.X + deltaX, viewportCenter.Y + deltaY);

                // keep track of final position
                position = target;
            }

            private class Interactions : ZoomPanSurfaceInteractions
            {
                public Interactions(ZoomPanElementSurface surface, FrameworkElement zoomableElement, FrameworkElement elementHost)
                    : base(surface, zoomableElement, elementHost)
                {
                }

                /// <summary>
                /// Mouse movement in host pixels is turned into content units by dividing by the
                /// applied scale. For example, at scale 0.5 a 100 pixel drag moves the center 200
                /// units the other way from where the pan began.
                /// </summary>
                protected override void ExecutePan()
                {
                    FlowElementSurface surface = (FlowElementSurface)this.Surface;
                    double inverseScale = 1.0 / surface.AppliedScale;
                    Point viewportCenter = surface.ViewportCenter;
                    Point delta = this.CurrentDelta;
                    Point origin = this.InitialPanCenter;
                    viewportCenter.X = origin.X - (delta.X * inverseScale);
                    viewportCenter.Y = origin.Y - (delta.Y * inverseScale);
                    surface.ViewportCenter = viewportCenter;
                }

                /// <summary>
                /// Zoom step size grows with the zoom level: 10 below 100, 20 from 100 up to 199,
                /// and 30 from 200 up.
                /// </summary>
                protected override int GetZoomIncrease()
                {
                    if (this.Surface.Zoom < 100)
                    {
                        return 10;
                    }
                    else if (this.Surface.Zoom < 200)
                    {
                        return 20;
                    }
                    else
                    {
                        return 30;
                    }
                }
            }
        }
    }
}
