/*
 * Shows a zoomable, pannable flow diagram of state view models inside a list box. It keeps its own
 * selection set in step with the list box and turns clicks, Ctrl/Shift clicks and double clicks
 * into selection changes and events. A nested surface class handles zoom. At or below 100 percent
 * it scales the rendered content; above 100 it asks the flow layout to relayout at a larger scale.
 * Either way it shifts the viewport center so the point under the zoom position stays put, and
 * layout thicknesses are divided by the zoom scale to look constant. A context menu, whose items
 * are enabled from the current selection when it opens, sends open, run, rename, delete, export,
 * extract and storyboard actions to the bound view model, designer services or events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Analytics;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public partial class StatesFlow
	{
		#region Constants

		/// <summary>
		/// Names matched against the lowercased Name of a clicked context menu item, and used to
		/// look items up when the menu opens; they must stay lowercase to match the
		/// ToLowerInvariant switch.
		/// </summary>
		private const string RenameItem = "rename";
		private const string DeleteItem = "delete";
		private const string ExportItem = "export";
		private const string AddToSbItem = "addtosb";
		private const string ExtractToScreenItem = "extracttoscreen";
		private const string AddToScreenPartItem = "addtoscreenpart";
		private const string OpenItem = "open";
		private const string RunItem = "run";

		#endregion

		#region Fields

		/// <summary>
		/// Selection set used by the multiple-selection modes alongside the list box's
		/// SelectedItems; Select and Unselect only touch the list box when this set actually
		/// changes, so repeated calls for the same state do nothing.
		/// </summary>
		private readonly HashSet<TargetViewModel> _selectedItems;
		private readonly FlowElementSurface _surface;

		/// <summary>
		/// Base sizes read from the control's resources in the constructor; UpdateLayoutParameters
		/// divides them by the zoom scale before giving them to the layout.
		/// </summary>
		private readonly int _selectedThickness;
		private readonly int _targetThickness;
		private readonly int _connectorThickness;
		private readonly int _sharedConnectorPointerWidth;

		/// <summary>
		/// Last viewport center reported by the surface, put back by UpdateZoomSurface after a
		/// resize or layout change so the view does not jump.
		/// </summary>
		private Point _lastViewportCenter;
		/// <summary>
		/// Anchor for Shift-click range selection, and whether the last plain or Ctrl click
		/// selected it (true) or unselected it (false); a Shift-click repeats that action along the
		/// path from the anchor.
		/// </summary>
		private TargetViewModel _lastSelectionModel;
		private bool _lastWasSelect;

		/// <summary>
		/// Target and tick count captured on mouse down; OnButtonUp treats a release as a click
		/// only when it lands on the same target within 1000 ms, then resets both.
		/// </summary>
		private TargetViewModel _mouseDownTarget;
		private long _mouseDownTime;

		#endregion

		#region Dependency Properties

		public static readonly DependencyProperty DesignerServicesProperty = DependencyProperty.Register(
			"DesignerServices",
			typeof(ViewDesignerServices),
			typeof(StatesFlow),
			new PropertyMetadata(null));

		/// <summary>
		/// A new FlowLayout rebinds the list box and surface and resets zoom and center through
		/// UpdateFlowLayout.
		/// </summary>
		public static readonly DependencyProperty FlowLayoutProperty = DependencyProperty.Register(
			"FlowLayout",
			typeof(IFlowLayout),
			typeof(StatesFlow),
			new PropertyMetadata(null, OnFlowLayoutChanged));

		public static readonly DependencyProperty EnableDragAndDropProperty = DependencyProperty.Register(
			"EnableDragAndDrop",
			typeof(bool),
			typeof(StatesFlow),
			new PropertyMetadata(false));

		public static readonly DependencyProperty CurrentZoomProperty = DependencyProperty.Register(
			"CurrentZoom",
			typeof(int),
			typeof(StatesFlow),
			new PropertyMetadata(100));

		public static readonly DependencyProperty CurrentViewportProperty = DependencyProperty.Register(
			"CurrentViewport",
			typeof(Rect),
			typeof(StatesFlow),
			new PropertyMetadata(Rect.Empty));

		/// <summary>
		/// Single routes selection through the list box's SelectedItem; None stops Select from
		/// adding anything but does not stop Unselect.
		/// </summary>
		public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
			"SelectionMode",
			typeof(FlowSelectionMode),
			typeof(StatesFlow),
			new PropertyMetadata(FlowSelectionMode.Multiple));

		/// <summary>
		/// Kept in step with the list box both ways: setting it pushes the value into the list box
		/// and closes any open context menu, and list box selection changes write back here.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
			"SelectedItem",
			typeof(object),
			typeof(StatesFlow),
			new PropertyMetadata(null, OnSelectedItemChanged));

		public static readonly DependencyProperty SelectedCountProperty = DependencyProperty.Register(
			"SelectedCount",
			typeof(int),
			typeof(StatesFlow),
			new PropertyMetadata(0));

		public static readonly DependencyProperty ShowZoomPanBoxProperty = DependencyProperty.Register(
			"ShowZoomPanBox",
			typeof(bool),
			typeof(StatesFlow),
			new PropertyMetadata(true, OnShowZoomPanBoxChanged));

		public static readonly DependencyProperty ShowInfoboxProperty = DependencyProperty.Register(
			"ShowInfobox",
			typeof(bool),
			typeof(StatesFlow),
			new PropertyMetadata(false, OnShowInfoboxChanged));

		public static readonly DependencyProperty ShowThumbnailsProperty = DependencyProperty.Register(
			"ShowThumbnails",
			typeof(bool),
			typeof(StatesFlow),
			new PropertyMetadata(false, OnShowThumbnailsChanged));

		#endregion

		#region Events

		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
		public event EventHandler<EventArgs> StateClicked;
		public event EventHandler<EventArgs> StateDoubleClicked;
		public event EventHandler<EventArgs> StatesToExport;
		public event EventHandler<EventArgs> StatesToNewStoryboard;
		#endregion

		#region Constructors

		public StatesFlow()
		{
			this.InitializeComponent();

			this.SizeChanged += this.OnSizeChanged;
			this.Loaded += this.OnLoaded;
			this.Unloaded += this.OnUnloaded;

			// The template is applied before the visual-tree lookups so the named parts
			// ZoomableElementHost and ZoomableElement exist when searched for.
			this.FlowListBox.ApplyTemplate();
			this.FlowListBox.SelectionChanged += this.OnSelectionChanged;

			// Cleared so the list box shows nothing until UpdateFlowLayout binds a FlowLayout.
			this.FlowListBox.DataContext = null;
			FrameworkElement zoomableElementHost = this.FlowListBox.FindVisualChildByType<FrameworkElement>(e => e.Name == "ZoomableElementHost", false);
			zoomableElementHost.MouseLeftButtonUp += this.OnButtonUp;
			zoomableElementHost.MouseLeftButtonDown += this.OnButtonDown;

			FrameworkElement zoomableElement = this.FlowListBox.FindVisualChildByType<FrameworkElement>(e => e.Name == "ZoomableElement", false);
			this._surface = new FlowElementSurface(this, null, zoomableElement, zoomableElementHost);
			// The surface's own zoom handler stays off, and its key bindings are turned on only by
			// OnLoaded or UpdateShowZoomPanBox when the zoom pan box is shown.
			this._surface.ZoomHandlerEnabled = false;
			this._surface.ViewportChanged += this.OnViewportChanged;
			// ZoomAt is overridden below to do nothing when the zoom already equals the requested
			// value.
			this._surface.ZoomAt(100, this._surface.ViewportCenter);
			this._lastViewportCenter = this._surface.ViewportCenter;

			this.ZoomControl.Surface = this._surface;
			this._surface.EnableKeyBindings = false;

			// GetResource throws if any of these four resources is missing or is not an int.
			this._selectedThickness = this.GetResource<int>("SelectedThickness");
			this._targetThickness = this.GetResource<int>("TargetThickness");
			this._connectorThickness = this.GetResource<int>("ConnectorThickness");
			this._sharedConnectorPointerWidth = this.GetResource<int>("SharedConnectorPointerWidth");

			this._selectedItems = new HashSet<TargetViewModel>();

			this.UpdateShowInfobox();
		}
		#endregion

		#region Properties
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

		public IList SelectedItems
		{
			get { return this.FlowListBox.SelectedItems; }
		}

        public IList Items
        {
            get { return this.FlowListBox.Items; }
        }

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
		#endregion

		#region Local Properties
		private int SharedConnectorPointerWidth { get { return this._sharedConnectorPointerWidth; } }
		private int ConnectorThickness { get { return this._connectorThickness; } }
		private int TargetThickness { get { return this._targetThickness; } }
		private int SelectedThickness { get { return this._selectedThickness; } }
		#endregion

		#region Methods
		/// <summary>
		/// In Single mode a state counts as selected when it is the list box's SelectedItem; in
		/// every mode it also counts when it is in the private set.
		/// </summary>
		public bool IsSelected(TargetViewModel state)
		{
			return (this.SelectionMode == FlowSelectionMode.Single && this.FlowListBox.SelectedItem == state) || this._selectedItems.Contains(state);
		}

		/// <summary>
		/// Single mode replaces the selection through SelectedItem; the multiple modes add the
		/// state to the list box only when it was new to the private set.
		/// </summary>
		public void Select(TargetViewModel state)
		{
			if (this.SelectionMode == FlowSelectionMode.Single)
			{
				this.FlowListBox.SelectedItem = state;
				this.SelectedItem = state;
			}
			else if (this.SelectionMode != FlowSelectionMode.None && this._selectedItems.Add(state))
			{
				this.FlowListBox.SelectedItems.Add(state);
			}
		}

		/// <summary>
		/// In Single mode this clears the selection whatever state is passed; otherwise the state
		/// is removed from the list box only if it was in the private set.
		/// </summary>
		public void Unselect(TargetViewModel state)
		{
			if (this.SelectionMode == FlowSelectionMode.Single)
			{
				this.FlowListBox.SelectedItem = null;
				this.SelectedItem = null;
			}
			else if (this._selectedItems.Remove(state))
			{
				this.FlowListBox.SelectedItems.Remove(state);
			}
		}

		/// <summary>
		/// Clears the private set, the multi-selection and the single SelectedItem; the list box's
		/// SelectionChanged then sets IsSelected to false on each removed item.
		/// </summary>
		public void UnselectAll()
		{
			this._selectedItems.Clear();
			this.FlowListBox.SelectedItems.Clear();
			this.FlowListBox.SelectedItem = null;
		}

		/// <summary>
		/// Layout parameters are reset to scale 1 before rebinding. Then, if a layout exists, zoom
		/// goes to 100 and the center is set to the origin and then to the layout's DefaultCenter.
		/// UpdateZoomSurface then applies the zoom limits that depend on thumbnails.
		/// </summary>
		public void UpdateFlowLayout()
		{
			this.UpdateLayoutParameters(1);

			this.FlowListBox.DataContext = this.FlowLayout;
			this._surface.BoundedElement = this.FlowLayout;

			if (this.FlowLayout != null)
			{
				this._surface.ZoomAt(100, this._surface.ViewportCenter);
				this._surface.ViewportCenter = new Point(0, 0);
				this._surface.ViewportCenter = this.FlowLayout.DefaultCenter;
			}

			this.UpdateZoomSurface();
		}

		private static void OnShowThumbnailsChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var statesFlow = (StatesFlow)sender;
			statesFlow.UpdateShowThumbnails();
		}

		private static void OnShowInfoboxChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var statesFlow = (StatesFlow)sender;
			statesFlow.UpdateShowInfobox();
		}

		/// <summary>
		/// Closes any open context menu so it does not stay attached to an item that is no longer
		/// selected.
		/// </summary>
		private static void OnSelectedItemChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var statesFlow = (StatesFlow)sender;
			statesFlow.UpdateSelectedItem();

			Infragistics.Controls.Menus.ContextMenuService.CloseActiveContextMenu();
		}

		private static void OnFlowLayoutChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var statesFlow = (StatesFlow)sender;
			statesFlow.UpdateFlowLayout();
		}

		private static void OnShowZoomPanBoxChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var statesFlow = (StatesFlow)sender;
			statesFlow.UpdateShowZoomPanBox();
		}

		/// <summary>
		/// Toggling thumbnails rebuilds through UpdateFlowLayout, which resets zoom and center;
		/// UpdateZoomSurface then picks either a fixed 100 or a fit-to-contents zoom range.
		/// </summary>
		private void UpdateShowThumbnails()
		{
			this.UpdateFlowLayout();
		}

		/// <summary>
		/// A missing key gives null, which fails the type test just like a value of the wrong type,
		/// so both cases throw.
		/// </summary>
		private T GetResource<T>(string name)
		{
			object value = this.Resources[name];
			if (value is T)
				return (T)value;

			throw Infragistics.Models.Data.DataContract.RaiseArgumentException("name", "No such resource: {0}", name);
		}

		/// <summary>
		/// Key bindings follow ShowZoomPanBox only while the control is loaded; OnUnloaded turns
		/// them off.
		/// </summary>
		private void OnLoaded(object sender, EventArgs e)
		{
			this._surface.EnableKeyBindings = this.ShowZoomPanBox;
			this.UpdateZoomSurface();
		}

		private void OnUnloaded(object sender, EventArgs e)
		{
			this._surface.EnableKeyBindings = false;
		}

		/// <summary>
		/// Copies the list box selection onto each view model's IsSelected. Then it updates
		/// SelectedCount and SelectedItem, which goes back into the list box through
		/// OnSelectedItemChanged, and finally raises SelectionChanged with the list box's own
		/// arguments.
		/// </summary>
		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems != null)
			{
				foreach (TargetViewModel state in e.AddedItems.OfType<TargetViewModel>())
				{
					state.IsSelected = true;
				}
			}

			if (e.RemovedItems != null)
			{
				foreach (TargetViewModel state in e.RemovedItems.OfType<TargetViewModel>())
				{
					state.IsSelected = false;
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
		/// Turns a press and release on the same selectable state into a click that changes the
		/// selection according to the mode and the Ctrl and Shift keys. A release on empty space or
		/// a non-selectable element clears both the selection and the Shift anchor.
		/// </summary>
		private void OnButtonUp(object sender, MouseButtonEventArgs e)
		{
			var originalSource = e.OriginalSource as FrameworkElement;
			if (originalSource == null)
				return;

			// A release inside the currently focused text box, such as an in-place rename editor,
			// returns before this.Focus() so editing keeps focus.
			var focusedElement = FocusManager.GetFocusedElement() as TextBox;
			if (focusedElement != null && originalSource.GetVisualAncestors().Contains(focusedElement))
				return;

			this.Focus();

			// A drag that pans the view also ends in a release; returning here keeps panning from
			// changing the selection.
			if (this._surface.IsPanning)
				return;

			var target = originalSource.DataContext as TargetViewModel;
			// Example: a press at tick 5000 and a release on the same target at tick 5800 gives
			// 800 < 1000, so it is a click; a release at 6200, or on another target, takes the
			// else branch and clears the selection.
			if (target != null && target.IsSelectable && this._mouseDownTarget == target && Environment.TickCount - this._mouseDownTime < 1000)
			{
				if (this.SelectionMode == FlowSelectionMode.Single)
				{
					if (this.FlowListBox.SelectedItems.Count > 1)
						this.FlowListBox.SelectedItems.Clear();

					this.Select(target);
				}
				else if (this.SelectionMode != FlowSelectionMode.None)
				{
					// Ctrl (or the Apple modifier) toggles one item without clearing the rest;
					// without it the selection is cleared first, so a plain Shift-click leaves
					// only the path from the anchor selected.
					bool addMode = Keyboard.Modifiers.HasFlag(ModifierKeys.Control) || Keyboard.Modifiers.HasFlag(ModifierKeys.Apple);

					if (!addMode)
					{
						this.UnselectAll();
					}

					if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
					{
						// With no anchor yet, the first state in the list box becomes the anchor
						// and counts as a select.
						if (this._lastSelectionModel == null)
						{
							this._lastSelectionModel = this.FlowListBox.Items
								.OfType<TargetViewModel>()
								.FirstOrDefault();

							this._lastWasSelect = true;
						}

						// For example, after a Ctrl-click that unselected the anchor, a
						// Ctrl+Shift-click unselects every selectable state on the path from the
						// anchor to the target.
						if (this._lastWasSelect)
						{
							this.IncreaseSelection(this._lastSelectionModel, target);
						}
						else
						{
							this.DecreaseSelection(this._lastSelectionModel, target);
						}
					}
					else
					{
						// Only clicks without Shift move the anchor, so repeated Shift-clicks all
						// extend from the same anchor.
						this._lastSelectionModel = target;

						if (addMode)
						{
							if (this.IsSelected(target))
							{
								this.Unselect(target);
								this._lastWasSelect = false;
							}
							else
							{
								this.Select(target);
								this._lastWasSelect = true;
							}
						}
						else
						{
							// In MultipleWithChildren a plain click selects the target together
							// with every state reachable from it.
							if (this.SelectionMode == FlowSelectionMode.MultipleWithChildren)
							{
								foreach (var state in target.GetReachableStates().Prefix(target))
								{
									this.Select(state);
								}
							}
							else
							{
								this.Select(target);
							}
							this._lastWasSelect = true;
						}
					}
				}

				// Raised after every accepted click, including in None mode, where the selection
				// is left unchanged.
				if (this.StateClicked != null)
				{
					this.StateClicked(this, EventArgs.Empty);
				}
			}
			else
			{
				this._lastSelectionModel = null;
				this._lastWasSelect = false;

				this.UnselectAll();
			}

			// Reset so the next release must pair with a fresh press.
			this._mouseDownTarget = null;
			this._mouseDownTime = 0;
		}

		/// <summary>
		/// Records the target and time for the click test in OnButtonUp. An even ClickCount (2, 4,
		/// ...) counts as a double click: the selection is reduced to the target and
		/// StateDoubleClicked is raised. The matching release still goes through the normal click
		/// handling in OnButtonUp.
		/// </summary>
		private void OnButtonDown(object sender, MouseButtonEventArgs e)
		{
			var originalSource = e.OriginalSource as FrameworkElement;
			if (originalSource == null)
				return;

			var focusedElement = FocusManager.GetFocusedElement() as TextBox;
			if (focusedElement != null && originalSource.GetVisualAncestors().Contains(focusedElement))
				return;

			this.Focus();

			if (this._surface.IsPanning)
				return;
			
			var target = originalSource.DataContext as TargetViewModel;
			if (target != null && target.IsSelectable)
			{
				this._mouseDownTime = Environment.TickCount;
				this._mouseDownTarget = target;

				if (e.ClickCount % 2 == 0)
				{
					this.UnselectAll();
					this.Select(target);

					if (this.StateDoubleClicked != null)
					{
						this.StateDoubleClicked(this, EventArgs.Empty);
					}
				}
			}
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.UpdateZoomSurface();
		}

		/// <summary>
		/// Saves the center for UpdateZoomSurface and publishes zoom and viewport to the bindable
		/// properties.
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

		private void UpdateShowZoomPanBox()
		{
			this.ZoomControl.Visibility = this.ShowZoomPanBox ? Visibility.Visible : Visibility.Collapsed;
			this._surface.EnableKeyBindings = this.ShowZoomPanBox;
		}

		/// <summary>
		/// Does nothing until a layout exists and the control has a non-zero size. With thumbnails,
		/// zoom goes back to 100 so the fit-to-contents zoom is measured at the default layout. The
		/// range becomes [min(fit, 100), layout maximum] and the old zoom is clamped into it.
		/// Example: old 250, fit 40, maximum 200 gives a minimum of 40 and a zoom of 200. Without
		/// thumbnails zoom is fixed at 100 and disabled.
		/// </summary>
		private void UpdateZoomSurface()
		{
			if (this.FlowLayout != null && this.ActualWidth > 0 && this.ActualHeight > 0)
			{
				Point oldViewportCenter = this._lastViewportCenter;
				int oldZoom = this._surface.Zoom;

				this._surface.ViewportCenter = oldViewportCenter;

				if (this.ShowThumbnails)
				{
					this._surface.ZoomAt(100, this._surface.ViewportCenter);
					this._surface.IsZoomEnabled = true;
					this.ZoomControl.IsZoomControlsEnabled = true;

					int fitToContents = this._surface.GetFitToContentsZoom(10);
					this._surface.ZoomMinimum = Math.Min(fitToContents, 100);
					this._surface.ZoomMaximum = this.FlowLayout.GetMaximumZoom(this.ActualWidth, this.ActualHeight);
					this._surface.ZoomAt(Math.Max(this._surface.ZoomMinimum, Math.Min(oldZoom, this._surface.ZoomMaximum)), this._surface.ViewportCenter);

					// When the clamped zoom equals the old one, the saved center is put back,
					// undoing the center shifts caused by passing through 100.
					if (oldZoom == this._surface.Zoom)
					{
						this._surface.ViewportCenter = oldViewportCenter;
					}
				}
				else
				{
					this.ZoomControl.IsZoomControlsEnabled = false;
					this._surface.IsZoomEnabled = false;
					this._surface.ZoomAt(100, this._surface.ViewportCenter);
					this._surface.ZoomMinimum = 100;
					this._surface.ZoomMaximum = 100;
				}
			}
		}

		/// <summary>
		/// Selects each selectable state on the path from fromState to toState; Select skips states
		/// already in the set.
		/// </summary>
		private void IncreaseSelection(TargetViewModel fromState, TargetViewModel toState)
		{
			foreach (TargetViewModel path in fromState.GetPath(toState))
			{
				if (path.IsSelectable)
				{
					this.Select(path);
				}
			}
		}

		/// <summary>
		/// Unselects each selectable state on the path from fromState to toState.
		/// </summary>
		private void DecreaseSelection(TargetViewModel fromState, TargetViewModel toState)
		{
			foreach (TargetViewModel path in fromState.GetPath(toState))
			{
				if (path.IsSelectable)
				{
					this.Unselect(path);
				}
			}
		}

		/// <summary>
		/// Dividing by scale keeps on-screen sizes steady: at zoom 50 (scale 0.5) a resource
		/// thickness of 2 becomes 4 layout units, which render as 2 pixels after scaling. The int
		/// cast truncates (3 / 0.4 = 7.5 becomes 7), and the pointer width is capped at 50 minus
		/// the layout's ArrowWidth minus 4.
		/// </summary>
		private void UpdateLayoutParameters(double scale)
		{
			// Note: we reapply all layout parameters on zoom to ensure that they look the same at the current zoom level.

			IFlowLayout layout = this.FlowLayout;
			if (layout != null)
			{
				layout.SharedConnectorPointerWidth = Math.Min(50 - layout.ArrowWidth - 4, (int)(this.SharedConnectorPointerWidth / scale));
				layout.ConnectorThickness = (int)(this.ConnectorThickness / scale);
				layout.SelectedThickness = (int)(this.SelectedThickness / scale);
				layout.TargetThickness = (int)(this.TargetThickness / scale);
				layout.ReapplyParameters();
			}
		}

		/// <summary>
		/// Panning is off from drag start to drag end, so moving an item does not also pan the
		/// view.
		/// </summary>
		private void OnDragBegun(object sender, MouseEventArgs e)
		{
			this._surface.IsPanEnabled = false;
		}

		private void OnDragFinished(object sender, EventArgs e)
		{
			this._surface.IsPanEnabled = true;
		}
		#endregion

		#region Help context menu
		/// <summary>
		/// Opens the help page whose address is held in SR.UnderstandingHelpDocUrl.
		/// </summary>
		private void OpenHelp(object sender, RoutedEventArgs e)
		{
			HyperlinkLoader.Open(new Uri(SR.UnderstandingHelpDocUrl));
		}
		#endregion

		#region Document context menu
		/// <summary>
		/// Returns without acting when the item's parent is not a XamContextMenu, the DataContext
		/// is not a StatesFlowBoundViewModel, or nothing is selected. Otherwise it dispatches on
		/// the item's lowercased Name.
		/// </summary>
		private void OnDocumentContextMenuItemClicked(object sender, ItemClickedEventArgs e)
		{
			var contextMenu = e.Item.Parent as XamContextMenu;

			if (contextMenu == null)
				return;

			StatesFlowBoundViewModel statesFlowBoundViewModel = this.DataContext as StatesFlowBoundViewModel;

			if (statesFlowBoundViewModel == null)
				return;

			var selectedStates = this.FlowListBox.SelectedItems.Cast<TargetViewModel>().ToArray();
			if (selectedStates.Any())
			{
				switch (e.Item.Name.ToLowerInvariant())
				{
					case OpenItem:
						{
							if (selectedStates.Count() == 1)
							{
								// A state opened while the designer has no current page is tracked
								// as opening a screen part; anything else is tracked as opening a
								// screen.
								var analyticsAction = selectedStates[0].IsState && this.DesignerServices.CurrentPage == null ? AnalyticsTracker.AOpenScreenPart : AnalyticsTracker.AOpenScreen;
								AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, analyticsAction, "IX Explorer");
								statesFlowBoundViewModel.SelectState.Execute(new StateSelectedEventArgs(selectedStates[0]));
							}
							break;
						}

					case RunItem:
						{
							if (selectedStates.Count() == 1)
							{
								AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ARunPrototype, "IX Explorer");
								((StateBoundViewModel)selectedStates[0]).RunState();
							}
							break;
						}

					case DeleteItem:
						{
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ADelete, "IX Explorer");

							// Delete passes the list box's live SelectedItems list rather than the
							// copied array.
							statesFlowBoundViewModel.DeleteState.Execute(new StatesDeletedEventArgs(this.FlowListBox.SelectedItems));
							break;
						}
					case RenameItem:
						{
							if (selectedStates.Count() == 1)
							{
								// Looks for the in-place editor inside the first list box item
								// under the menu's click point. If that editor is not
								// hit-testable, it is enabled for this rename, and
								// OnDisabledRenameLostFocus switches it off again when focus
								// leaves.
								var editor = this.FindEditInPlace(contextMenu.MouseClickLocation);
								if (editor != null)
								{
									if (!editor.IsHitTestVisible)
									{
										editor.IsHitTestVisible = true;
										editor.LostFocus += this.OnDisabledRenameLostFocus;
									}

									AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ARenameState, "IX Explorer");

									editor.Focus();
								}
							}
							break;
						}
					case ExportItem:
						{
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AExportCall, "IX Explorer");
							if (this.StatesToExport != null)
							{
								// The export and storyboard events pass the array of selected
								// states as the sender.
								this.StatesToExport(selectedStates, EventArgs.Empty);
							}
							break;
						}
					case ExtractToScreenItem:
						{
							// GetExportedStates turns the selection into whole-state branches. The
							// single-branch call is chosen when exactly one item is selected, and
							// it uses the first returned state's scene.
							var states = this.GetExportedStates(selectedStates);
							if (states.Count > 0)
							{
								AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ExtractToScreen, "IX Explorer");
								if (selectedStates.Length == 1)
									this.DesignerServices.SceneEditorServices.ExtractBranchAsScreen(states[0].Scene);
								else
									this.DesignerServices.SceneEditorServices.ExtractBranchesAsScreen(states.Select(s => s.Scene));
							}
						}
						break;
					case AddToScreenPartItem:
						{
							var states = this.GetExportedStates(selectedStates);
							// Screen-part export is skipped while responsive mode is on; the menu
							// also hides this item in that mode when it opens.
							if (states.Count > 0 && !this.DesignerServices.ResponsiveServices.IsResponsiveEnabled)
							{
								AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AddToScreenpart, "IX Explorer");
								if (selectedStates.Length == 1)
									this.DesignerServices.SceneEditorServices.ExportBranchAsScreenPart(states[0].Scene);
								else
									this.DesignerServices.SceneEditorServices.ExportBranchesAsScreenPart(states.Select(s => s.Scene));
							}
						}
						break;

					case AddToSbItem:
						{
							AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AddToStoryboard, "IX Explorer");

							if (this.StatesToNewStoryboard != null)
							{
								this.StatesToNewStoryboard(selectedStates, EventArgs.Empty);
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// One-shot handler: it unsubscribes itself and makes the editor non-hit-testable again.
		/// </summary>
		private void OnDisabledRenameLostFocus(object sender, EventArgs e)
		{
			var control = (Control)sender;
			control.LostFocus -= this.OnDisabledRenameLostFocus;
			control.IsHitTestVisible = false;
		}

		/// <summary>
		/// Hides the menu when there are no DesignerServices. Right-clicking an item outside the
		/// current selection, or when the list box has no SelectedItem, replaces the selection with
		/// that item so the menu acts on what was clicked. The menu items are then enabled from the
		/// resulting selection.
		/// </summary>
		private void OnDocumentContextMenuOpening(object sender, OpeningEventArgs e)
		{
			XamContextMenu contextMenu = sender as XamContextMenu;
			if (contextMenu == null)
				return;

			if (this.DesignerServices == null)
			{
				contextMenu.Visibility = Visibility.Collapsed;
				return;
			}

			TargetViewModel item = this.GetSelectedItem(e.MouseClickLocation);

			if (item != null)
			{
				var selectedItems = new HashSet<TargetViewModel>(this.FlowListBox.SelectedItems.Cast<TargetViewModel>());

				// In Single mode the private set is left empty, because that mode tracks selection
				// only through the list box's SelectedItem.
				if (!selectedItems.Contains(item) || this.FlowListBox.SelectedItem == null)
				{
					this.FlowListBox.SelectedItem = item;
					this._selectedItems.Clear();
					if (this.SelectionMode != FlowSelectionMode.Single)
						this._selectedItems.Add(item);
					selectedItems.Clear();
					selectedItems.Add(item);
				}

				// Counts as multiple only when the list box has a SelectedItem and more than one
				// item is selected.
				bool hasMultipleSelection = this.FlowListBox.SelectedItem != null && selectedItems.Count > 1;
				bool isForLooseFiles = this.DesignerServices.EnvironmentServices.ActiveProject.IsForLooseFiles;

				var openItem = contextMenu.GetContextMenuItem(OpenItem);
				if (openItem != null)
					openItem.IsEnabled = !hasMultipleSelection;

				var runItem = contextMenu.GetContextMenuItem(RunItem);
				if (runItem != null)
					runItem.IsEnabled = !hasMultipleSelection && item is StateBoundViewModel;

				var renameItem = contextMenu.GetContextMenuItem(RenameItem);
				if (renameItem != null)
					renameItem.IsEnabled = !hasMultipleSelection && item is StateBoundViewModel && !item.IsSwitchTo;

				var addToSbItem = contextMenu.GetContextMenuItem(AddToSbItem);
				if (addToSbItem != null)
				{
					addToSbItem.IsEnabled = !isForLooseFiles;
					addToSbItem.Visibility = this.DesignerServices.File.IsScreen ? Visibility.Visible : Visibility.Collapsed;
				}

				bool canExport = this.CanExport(selectedItems);

				var extractToScreenItem = contextMenu.GetContextMenuItem(ExtractToScreenItem);
				if (extractToScreenItem != null)
				{
					extractToScreenItem.IsEnabled = canExport;
				}

				var addToScreenPartItem = contextMenu.GetContextMenuItem(AddToScreenPartItem);
				if (addToScreenPartItem != null && Features.SupportsScreenParts())
				{
					addToScreenPartItem.IsEnabled = canExport;
					addToScreenPartItem.Visibility = this.DesignerServices.ResponsiveServices.IsResponsiveEnabled ? Visibility.Collapsed : Visibility.Visible;
				}

				var exportItem = contextMenu.GetContextMenuItem(ExportItem);
				// Export needs a project that is not for loose files, and the clicked item must be
				// a StateBoundViewModel; with multiple selection every selected item must be one
				// too.
				if (exportItem != null)
					exportItem.IsEnabled = !isForLooseFiles && 
						((hasMultipleSelection && selectedItems.All(s => s is StateBoundViewModel) && item is StateBoundViewModel) || 
							(!hasMultipleSelection && item is StateBoundViewModel));
			}
		}

		/// <summary>
		/// Starts from the selected StateBoundViewModel items that are states, are not switch-to,
		/// and have a scene. Every other selected item with an ancestor in that set adds its direct
		/// Parent when that parent is a StateBoundViewModel. Example: selecting state A and its
		/// substate B gives the set {A}; B's parent A is already in it.
		/// </summary>
		private List<StateBoundViewModel> GetExportedStates(IEnumerable<TargetViewModel> selectedItems)
		{
			var states = new HashSet<StateBoundViewModel>(selectedItems
				.OfType<StateBoundViewModel>()
				.Where(s => s.IsState && !s.IsSwitchTo && s.Scene != null));

			foreach (TargetViewModel state in selectedItems)
			{
				if (!states.Contains<TargetViewModel>(state) && state.GetAncestors().Any(s => states.Contains<TargetViewModel>(s)))
				{
					var parent = state.Parent as StateBoundViewModel;
					if (parent != null)
					{
						states.Add(parent);
					}
				}
			}

			return states.ToList();
		}
		
		/// <summary>
		/// True only when at least one valid state is selected and every other selected item
		/// descends from a valid selected state. Example: {A valid, B under A, C unrelated} gives 1
		/// + 1 ≠ 3, so false.
		/// </summary>
		private bool CanExport(HashSet<TargetViewModel> selectedItems)
		{
			HashSet<TargetViewModel> validStatesSelected = new HashSet<TargetViewModel>(selectedItems.Where(s => s.IsState && !s.IsSwitchTo && s.Scene != null));
			int subStatesSelectedCount = selectedItems.Count(s => !validStatesSelected.Contains(s) && s.GetAncestors().Any(x => validStatesSelected.Contains(x)));

			return subStatesSelectedCount + validStatesSelected.Count == selectedItems.Count && validStatesSelected.Count > 0;
		}

		/// <summary>
		/// Hit-tests at the click point and returns the content of the first ListBoxItem that holds
		/// a TargetViewModel, or null.
		/// </summary>
		private TargetViewModel GetSelectedItem(Point location)
		{
			var elements = VisualTreeHelper.FindElementsInHostCoordinates(location, this)
				.OfType<ListBoxItem>();

			return elements.Select(listBoxItem => listBoxItem.Content).OfType<TargetViewModel>().FirstOrDefault();
		}

		/// <summary>
		/// Searches only the first ListBoxItem found at the point.
		/// </summary>
		private EditInPlaceWatermarkedTextBox FindEditInPlace(Point location)
		{
			var elements = VisualTreeHelper.FindElementsInHostCoordinates(location, this)
				.OfType<ListBoxItem>();

			var editInPlace = elements.FirstOrDefault();
			if (editInPlace != null)
				return this.FindEditInPlace(editInPlace);

			return null;
		}

		/// <summary>
		/// Depth-first search of the visual tree that returns the first
		/// EditInPlaceWatermarkedTextBox found, including obj itself.
		/// </summary>
		private EditInPlaceWatermarkedTextBox FindEditInPlace(DependencyObject obj)
		{
			var editInPlace = obj as EditInPlaceWatermarkedTextBox;
			if (editInPlace != null)
				return editInPlace;

			int count = VisualTreeHelper.GetChildrenCount(obj);
			for (int i = 0; i < count; i++)
			{
				editInPlace = this.FindEditInPlace(VisualTreeHelper.GetChild(obj, i));
				if (editInPlace != null)
					return editInPlace;
			}

			return null;
		}
		#endregion

		#region FlowElementSurface

		/// <summary>
		/// Splits zoom at 100 percent: at or below 100 it scales the rendered element, above 100 it
		/// asks the flow layout to relayout at a larger scale. It keeps the StatesFlow so it can
		/// reach FlowLayout and UpdateLayoutParameters.
		/// </summary>
		private class FlowElementSurface : ZoomPanElementSurface
		{
			private readonly StatesFlow _statesFlow;

			#region Constructors

			public FlowElementSurface(StatesFlow statesFlow, IContentElement boundedElement, FrameworkElement zoomableElement, FrameworkElement elementHost) :
				base(boundedElement, zoomableElement, elementHost)
			{
				this._statesFlow = statesFlow;
			}
			#endregion

			#region Methods

			/// <summary>
			/// Setting zoom to 100 through a relayout at the origin measures the contents at their
			/// default size before the base fit runs.
			/// </summary>
			public override void FitToContents(int margin = 10, bool zoomInIfSmallerThanViewport = false)
			{
				// We position the viewport center at the top left corner of the contents, relayout the
				// contents with the default zoom and trigger the fit to contents method.

				var position = new Point(0, 0);
				this.ApplyRelayout(100, ref position);
				base.FitToContents(margin, zoomInIfSmallerThanViewport);
			}

			/// <summary>
			/// The same zoom is a no-op, so repeated ZoomAt(100) calls leave the center untouched.
			/// </summary>
			public override void ZoomAt(int newZoom, Point position)
			{
				int oldZoom = this.Zoom;

				if (newZoom == oldZoom)
					return;

				this.UpdateLayout(oldZoom, newZoom, position);
			}

			protected override ZoomPanSurfaceInteractions CreateInteractions()
			{
				return new Interactions(this, this.ZoomableElement, this.ElementHost);
			}

			/// <summary>
			/// Example: going from 150 to 60 first relays out back to 100, then scales down to 60
			/// and sets parameters at scale 0.6. Going from 80 to 150 first scales back to 100,
			/// then relays out at 1.5 and keeps parameters at scale 1, because the layout itself is
			/// larger. Within one side of 100 only one step runs.
			/// </summary>
			private void UpdateLayout(int oldZoom, int newZoom, Point position)
			{
				const double triggerZoom = 100;

				if (newZoom <= triggerZoom)
				{
					if (oldZoom > triggerZoom)
						this.ApplyRelayout((int)triggerZoom, ref position);

					this.ApplyZoom(newZoom, ref position);

					// Update the layout parameters.
					if (this._statesFlow.FlowLayout != null)
					{
						double scale = newZoom / 100.0;
						this._statesFlow.UpdateLayoutParameters(scale);
					}
				}
				else
				{
					if (oldZoom <= triggerZoom)
						this.ApplyZoom(100, ref position);

					this.ApplyRelayout(newZoom, ref position);

					// Update the layout parameters.
					if (this._statesFlow.FlowLayout != null)
					{
						this._statesFlow.UpdateLayoutParameters(1);
					}
				}
			}

			/// <summary>
			/// Maps position into host coordinates before scaling and back afterwards; the center
			/// moves by the opposite of that difference, so the point under the position stays on
			/// screen. If a transform throws, the center is left unchanged, and outside the visual
			/// tree only zoom and scale are set.
			/// </summary>
			private void ApplyZoom(int newZoom, ref Point position)
			{
				bool inVisualTree = this.ElementHost.IsInVisualTree(true);

				Point oldPosition = position;

				if (inVisualTree)
				{
					try
					{
						position = this.ZoomableElement.TransformToVisual(this.ElementHost).Transform(position);
					}
					catch { }
				}

				this.Zoom = newZoom;
				this.ApplyScale(this.Scale);

				if (inVisualTree)
				{
					try
					{
						Point newPosition = this.ElementHost.TransformToVisual(this.ZoomableElement).Transform(position);

						double dx = newPosition.X - oldPosition.X;
						double dy = newPosition.Y - oldPosition.Y;

						var viewportCenter = this.ViewportCenter;
						this.ViewportCenter = new Point(viewportCenter.X - dx, viewportCenter.Y - dy);
						position = newPosition;
					}
					catch { }
				}
			}

			/// <summary>
			/// The layout moves position to where that point ends up after the relayout, and the
			/// center follows by the same delta so the point stays in place. Zoom is set even when
			/// there is no layout.
			/// </summary>
			private void ApplyRelayout(int newZoom, ref Point position)
			{
				double scale = newZoom / 100.0;

				Point oldPosition = position;
				Point newPosition = oldPosition;

				if (this._statesFlow.FlowLayout != null)
				{
					this._statesFlow.FlowLayout.Relayout(scale, ref newPosition);
				}

				this.Zoom = newZoom;

				double dx = newPosition.X - oldPosition.X;
				double dy = newPosition.Y - oldPosition.Y;

				var viewportCenter = this.ViewportCenter;
				this.ViewportCenter = new Point(viewportCenter.X + dx, viewportCenter.Y + dy);
				position = newPosition;
			}
			#endregion

			#region Interactions

			private class Interactions : ZoomPanSurfaceInteractions
			{
				public Interactions(ZoomPanElementSurface surface, FrameworkElement zoomableElement, FrameworkElement elementHost) :
					base(surface, zoomableElement, elementHost)
				{
				}

				/// <summary>
				/// Dividing the pointer delta by the applied scale makes the content follow the
				/// pointer: at 50 percent (scale 0.5), a 100 px drag moves the center 200 units
				/// against the drag direction.
				/// </summary>
				protected override void ExecutePan()
				{
					FlowElementSurface surface = (FlowElementSurface)this.Surface;

					double currentScale = 1.0 / surface.AppliedScale;

					Point initialPanCenter = this.InitialPanCenter;
					Point currentDelta = this.CurrentDelta;

					Point center = surface.ViewportCenter;
					center.X = initialPanCenter.X - currentDelta.X * currentScale;
					center.Y = initialPanCenter.Y - currentDelta.Y * currentScale;

					surface.ViewportCenter = center;
				}

				/// <summary>
				/// Zoom step is 10 below 100, 20 from 100 to 199, and 30 from 200 up.
				/// </summary>
				protected override int GetZoomIncrease()
				{
					if (this.Surface.Zoom < 100)
						return 10;
					else if (this.Surface.Zoom < 200)
						return 20;
					else
						return 30;
				}
			}
			#endregion
		}
		#endregion
}
}
