/*
 * Implements a toolbox view that adds controls to a design surface, either by dragging an item
 * onto the surface or by double-clicking it. Initialize wires the designer services, overlay
 * canvas and mouse input task, and derived classes then fill their item containers through
 * LoadControls. A press on an item captures the mouse in SelectControl, and moves are queued and
 * merged into PerformMove. Once the pointer leaves the toolbox, PerformMove creates a drag visual
 * on the overlay, starts snapping through the nested Element and raises OperationBegan. On
 * release, ControlMouseUp either handles a double-click insert or drops the control at the snapped
 * model coordinates, then removes capture, snapping and the overlay visual and raises
 * OperationEnded.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.ToolBars;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data.Transactions;
using Control = Infragistics.Prototypes.Model.Views.Control;
using Point = System.Windows.Point;
#endregion

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Toolbox View
    /// </summary>
    public abstract class ControlToolbox : UserControl, IInteractiveOperation, IPropertyEditorServices, IDisposable
    {
        /// <summary>
        /// Category table shared by every instance. LoadControls builds one group per entry,
        /// ordered by Index, and matches controls to groups by Key, so a control whose metadata
        /// category has no entry here is not listed.
        /// </summary>
        private static readonly List<ControlCategoryMetadata> Categories = new List<ControlCategoryMetadata>
        {
            new ControlCategoryMetadata { DisplayName = "LAYOUT", Index = 0, Key = ControlCategory.Layout },
            new ControlCategoryMetadata { DisplayName = "COMMON CONTENT", Index = 1, Key = ControlCategory.CommonContent },
            new ControlCategoryMetadata { DisplayName = "LISTS & PICKERS", Index = 2, Key = ControlCategory.ListAndPickers },
            new ControlCategoryMetadata { DisplayName = "SHAPES", Index = 3, Key = ControlCategory.Shapes },
            new ControlCategoryMetadata { DisplayName = "STENCILS", Index = 4, Key = ControlCategory.Stencils },
            new ControlCategoryMetadata { DisplayName = "ANNOTATIONS / MARKUP", Index = 5, Key = ControlCategory.Annotations },
            new ControlCategoryMetadata { DisplayName = "WIDGETS", Index = 6, Key = ControlCategory.Widgets }
        }; 

        /// <summary>
        /// Mouse moves received while a press is active. PerformMove processes only the newest
        /// queued event and empties the list, and the list is also emptied on release.
        /// </summary>
        private readonly List<MouseEventArgs> _mouseMoveEventQueue;
        private Canvas _surfaceOverlay;
        /// <summary>
        /// Item that holds mouse capture for the current press. While it is null, MoveControl
        /// ignores moves and EndSnap does nothing.
        /// </summary>
        private ControlToolboxItemControl _capturedItemControl;
        /// <summary>
        /// Drag visual created by the first processed move outside the toolbox; it stays null while
        /// the pointer has not yet left the toolbox.
        /// </summary>
        private IDragControl _currentDraggingItem;
        /// <summary>
        /// Recomputed on every processed move. It is true when the pointer is outside the surface,
        /// back over the toolbox, or over an item that cannot be inserted, and a release in that
        /// state drops nothing.
        /// </summary>
        private bool _dropDisabledForCurrentDraggingItem;
        /// <summary>
        /// Time of the previous release and the item it happened on; CheckDoubleClick pairs two
        /// releases on the same item within 300 ms.
        /// </summary>
        private DateTime? _lastMouseDown;
        private FrameworkElement _lastItemMouseDown;
        /// <summary>
        /// Set on each press and cleared once a processed move or a release finds the pointer
        /// outside the pressed item's bounds.
        /// </summary>
        private bool _mouseInsideControlWhileClick;
        private ViewDesignerServices _services;
        private IShellServices _shellServices;
        /// <summary>
        /// Passed negated to InsertAutopositionedControl. It is set true on load and after each
        /// insert, and reset to false when an undo/redo transaction ends outside an insert.
        /// </summary>
        private bool _firstInsertedItem;
        /// <summary>
        /// Keeps OnTransactionEnded subscribed to UndoRedoServices.Ended at most once at a time.
        /// </summary>
        private bool _registeredToTransactionEnded;
        /// <summary>
        /// True only inside the try block of InsertControl, so OnTransactionEnded ignores
        /// transactions that end during the insert itself.
        /// </summary>
        private bool _insertingControl;
        /// <summary>
        /// Set when OperationBegan is raised and cleared when OperationEnded is raised, so each
        /// begin is followed by at most one end.
        /// </summary>
        private bool _operationBegan;
        private bool _disposed;
        private MouseInputTask _mouseInputTask;
        /// <summary>
        /// Snap element for the active drag; its NewBounds supply the origin that
        /// ElementModelCoordinates converts.
        /// </summary>
        private Element _element;
        /// <summary>
        /// Records that Loaded has fired, so an Initialize call that comes afterwards still
        /// refreshes the toolbox for the current device.
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// Default constructor
        /// </summary>
        protected ControlToolbox()
        {
            _mouseMoveEventQueue = new List<MouseEventArgs>();
            // ToolboxLoaded unsubscribes itself, so its setup runs once per instance.
            Loaded += ToolboxLoaded;
            KeyDown += ToolboxKeyDown;
            KeyUp += ToolboxKeyUp;
        }

        #region Implemented Interfaces

        #region IPropertyEditorServices

        /// <summary>
        /// Returns the same services object as DesignerServices, typed as the base DesignerServices
        /// for the interface.
        /// </summary>
        DesignerServices IPropertyEditorServices.DesignerServices
        {
            get { return _services; }
        }

        /// <summary>
        /// Descriptor of the various services and objects used by views.
        /// </summary>
        public ViewDesignerServices DesignerServices
        {
            get { return _services; }
        }

        /// <summary>
        /// Access to services from the host
        /// </summary>
        public IShellServices ShellServices
        {
            get { return _shellServices; }
        }
        #endregion

        #region IInteractiveOperation

        /// <summary>
        /// The interactive operation performed by the toolbox.
        /// </summary>
        public InteractiveOperation Operation
        {
            // Always AddControl; this is what the toolbox reports when Initialize registers it
            // with InteractiveOperationsServices.
            get { return InteractiveOperation.AddControl; }
        }
        #endregion
        #region IDisposable

        /// <summary>
        /// Disposes the instance and registers it for finalization.
        /// </summary>
        public void Dispose()
        {
            // The guard makes repeated calls do nothing, so the protected overload runs at most
            // once through this method.
            if (!_disposed)
            {
                Dispose(true);
                _disposed = true;
            }
        }

        #endregion

        #endregion
        /// <summary>
        /// Initializer method for the designer to set the device and services implementation for the View's underlying designer
        /// </summary>
        /// <param name="services">Services for the designer supporting this view</param>
        /// <param name="shellServices">Host services</param>
        /// <param name="surfaceOverlay">Overlay parent for control during drag & drop</param>
        public void Initialize(ViewDesignerServices services, IShellServices shellServices, Canvas surfaceOverlay)
        {
            // Initialize after Dispose returns without touching any services.
            if (_disposed)
                return;
            _services = services;
            _shellServices = shellServices;
            _surfaceOverlay = surfaceOverlay;

            // Dispose reverses this registration and the device handler subscription below.
            _services.InteractiveOperationsServices.Register(this);
            _services.View.Device.PropertyChanged += DevicePropertyChanged;
            _services.Surface.PackManager.SelectedPack = ControlPack.Default;

            // PerformMove and the Space key handlers use this task, so they rely on Initialize
            // having run.
            _mouseInputTask = services.Surface.Container.GetExportedValue<MouseInputTask>();

            // OnInitialize runs before LoadToolboxItems, so any state an override sets is already
            // in place when the items load.
            OnInitialize();

            LoadToolboxItems(false);
            // If Loaded has already fired, the device update that ToolboxLoaded would have made is
            // done here; otherwise ToolboxLoaded does it later.
            if (_loaded)
                UpdateSelectedToolbox(_services.View.Device.Id);
        }

        /// <summary>
        /// Clears the toolbox when the view container is closed
        /// </summary>
        /// <param name="isDisposing">whether dispose is from dispose method or finalizer</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // _services is null when Initialize never ran; in that case only the fields below are
            // cleared.
            if (_services != null)
            {
                _services.InteractiveOperationsServices.Unregister(this);
                _services.View.Device.PropertyChanged -= DevicePropertyChanged;
                _services.UndoRedoServices.Ended -= OnTransactionEnded;
                this._services = null;
            }
            this._surfaceOverlay = null;
            this._element = null;
            this._capturedItemControl = null;
            this._lastItemMouseDown = null;

            // Disposes any drag visual that is still active.
            ClearDragItem();
        }

        /// <summary>
        /// Protected setup method for more sophisticated implementations of toolbox to attach handlers and set state
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Implement this to update the control items in the toolbox in response to a device change
        /// </summary>
        /// <param name="deviceId">The device id to update the toolbox items to</param>
        protected virtual void UpdateSelectedToolbox(string deviceId)
        {
        }

        /// <summary>
        /// Overridable for implementation to show the current pack selected
        /// </summary>
        protected virtual void ShowSelectedPack()
        {
        }

        /// <summary>
        /// Initialize calls this with false, which LoadControls treats as keeping any ItemsSource
        /// already bound.
        /// </summary>
        protected abstract void LoadToolboxItems(bool forceReload = false);

        /// <summary>
        /// Theme name that LoadControls passes to UpdateToolboxControlsForTheme; the base returns
        /// an empty string.
        /// </summary>
        protected virtual string CurrentTheme()
        {
            return string.Empty;
        }

        /// <summary>
        /// Starts a press on an item. Capture is recorded and LostMouseCapture is hooked only when
        /// capture succeeds; otherwise _capturedItemControl stays null and later moves are ignored.
        /// </summary>
        protected void SelectControl(ControlToolboxItemControl element)
        {
            if(element.CaptureMouse()) // we call check double click when we release capture to make sure it ran succesfully, this event becomes unreliable otherwise.
            {
                element.LostMouseCapture += ElementLostMouseCapture;
                _capturedItemControl = element;
            }
            // The press is assumed to start inside the item; moves and the release clear this once
            // the pointer leaves it.
            _mouseInsideControlWhileClick = true;
        }

        /// <summary>
        /// Returns false when no press is active. Otherwise it queues the event, and only the first
        /// event in an empty queue schedules PerformMove on the UI thread. For example, three moves
        /// that arrive before the dispatch lead to one PerformMove that uses the third.
        /// </summary>
        protected bool MoveControl(ControlToolboxItemControl item, MouseEventArgs e)
        {
            if (_capturedItemControl == null)
                return false;
            
            _mouseMoveEventQueue.Add(e);
            if (_mouseMoveEventQueue.Count == 1)
            {
                UIElementExtensions.RunOnUi(PerformMove, true);
            }
            return true;
        }

        /// <summary>
        /// Handles a release. A double-click returns at once, because ItemDoubleClick has already
        /// done the teardown; otherwise an enabled drag is dropped, and cleanup and the click check
        /// always follow.
        /// </summary>
        protected void ControlMouseUp(ControlToolboxItemControl item, MouseEventArgs e)
        {
            // solo check double click if this render item is the one that has capture.
            if (_capturedItemControl != null && CheckDoubleClick(_capturedItemControl))
                return;

            // If bounds for drop are provided use those instead.
            if (_currentDraggingItem != null && !_dropDisabledForCurrentDraggingItem &&
                _currentDraggingItem.Control.IsInVisualTree())
            {
                // The drop happens only when the drag control and, if it exists, its model visual
                // are both still in the visual tree.
                if (_currentDraggingItem.ModelVisual == null ||
                    _currentDraggingItem.ModelVisual.IsInVisualTree())
                {
                    Control controlModel = item.ControlModel;
                    Point newOrigin = ElementModelCoordinates();
                    bool shared;
                    Control control;
                    // If any object reachable from the model is a SharedControl, the result of
                    // Clone(true) is inserted and shared is passed as true; otherwise the
                    // toolbox's own model instance is inserted.
                    if (DataVisitor.GetObjects(controlModel).OfType<SharedControl>().Any())
                    {
                        shared = true;
                        control = controlModel.Clone(true);
                    }
                    else
                    {
                        shared = false;
                        control = controlModel;
                    }

                    // GetDraggingItemSize returns half sizes, so the second point is the origin
                    // plus half the size: a 120x40 item at (10,20) gives (70,40).
                    var size = GetDraggingItemSize();
                    // EndSnap is passed here as the callback and is also run during the release
                    // teardown below; whichever run comes first ends snapping, and the other finds
                    // _capturedItemControl null and does nothing.
                    _services.Surface.InsertInitializedControl(
                        control,
                        true,
                        newOrigin,
                        new Point(newOrigin.X + size.Width, newOrigin.Y + size.Height),
                        ViewDesignSurface.InsertKind.ToolboxDragAndDrop,
                        _currentDraggingItem.Size.Width,
                        _currentDraggingItem.Size.Height,
                        _currentDraggingItem.ModelVisual,
                        true,
                        EndSnap,
                        shared);

                    // click polyline control => activate Edit and position cursor => can directly draw points
                    var polylineControl = controlModel as Polyline;
                    if(polylineControl != null && polylineControl.Type == ShapeType.Polyline)
                    {
                        _services.ContainerServices.GetExportedValue<PolylineEditionAdornerPolicy>().ActivateOnItem(polylineControl);
                    }
                }
            }
            // These steps run on every release, whether or not anything was dropped.
            item.Cursor = Cursors.Arrow;
            ReleaseMouseCaptureAndClearDragItem();
            CheckClick(item, e);
        }
        /// <summary>
        /// Does nothing when the container already has items, unless forceReload is set. It adds a
        /// view model for each type that has ControlDesignMetadata (and, with responsiveOnly,
        /// SupportsResponsive), sorts each group by metadata Index and binds only the groups that
        /// are not empty.
        /// </summary>
        protected void LoadControls(ItemsControl container, IEnumerable<DataType> controls, bool responsiveOnly = false, bool forceReload = false)
        {
            if (!forceReload && container.ItemsSource != null)
                return;
            // The container is hidden while it is rebuilt and shown again through the dispatcher
            // below.
            container.Opacity = 0;
            var controlCategories = Categories.OrderBy(category => category.Index).Select(category =>
                new ToolboxControlCategroy
                    {
                        Name = category.DisplayName,
                        Key = category.Key,
                    }).ToList();

            foreach (var type in controls)
            {
                var designMetadata = MetadataReader.GetDesignMetadata(type) as ControlDesignMetadata;
                if (designMetadata == null)
                {
                    continue;
                }
                if (responsiveOnly && !designMetadata.SupportsResponsive)
                {
                    continue;
                }

                // Types whose metadata category has no matching group are skipped without notice.
                var parent = controlCategories.FirstOrDefault(c => c.Key == designMetadata.Category);
                if (parent != null)
                    parent.Controls.Add(new ControlToolboxItemViewModel(type)
                            {
                                CheckEnabled = designMetadata.InteractiveCreationEnabled,
                                Index = designMetadata.Index
                            });
            }

            foreach (var category in controlCategories)
            {
                category.Controls = category.Controls.OrderBy(control => control.Index).ToList();
            }
            // The filtered sequence is bound without being copied to a list, so it is evaluated
            // each time the ItemsSource is enumerated.
            container.ItemsSource = controlCategories.Where(category => category.Controls.Count > 0);
            // On sl5 at least the delay was necessary.
            Dispatcher.BeginInvoke(() => container.Opacity = 1d);
            // Theme images are applied after the new ItemsSource is bound, because
            // UpdateToolboxControlsForTheme reads them from the container.
            UpdateToolboxControlsForTheme(CurrentTheme(), container);
        }

        /// <summary>
        /// Sets each listed control's image for the theme. A null container or a null ItemsSource
        /// does nothing, and the cast expects the category items that LoadControls binds.
        /// </summary>
        protected void UpdateToolboxControlsForTheme(string theme, ItemsControl container)
        {
            if (container != null)
            {
                var itemsSource = container.ItemsSource;
                if (itemsSource != null)
                {
                    foreach (var itemsControl in itemsSource)
                    {
                        var category = (ToolboxControlCategroy)itemsControl;
                        foreach (var control in category.Controls)
                        {
                            control.SetImagePathForTheme(theme);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the grab point inside the dragged item, measured from its top-left. CenterBottom
        /// grabs at bottom centre, and every other position grabs at the centre. Then the metadata
        /// offset is added. For a 120x40 item, CenterBottom gives (60,40) and the default gives
        /// (60,20). With no metadata, the centre applies with a zero offset.
        /// </summary>
        static Point GetDraggingPositionDelta(DesignerServices services, Control controlModel, double width, double height)
        {
            Point position = new Point();
            var metadata = services.ControlDesignServices.GetMetadata(controlModel);
            var loc = metadata != null ? metadata.ToolboxDraggingPosition : ToolboxDraggingPositions.Center;
            var delta = metadata == null ? new Position() : metadata.ToolboxDraggingOffset;
            switch (loc)
            {
                case ToolboxDraggingPositions.CenterBottom:
                    position.X = width / 2;
                    position.Y = height;
                    break;
                default:
                    position.X = width / 2;
                    position.Y = height / 2;
                    break;
            }
            position.X += delta.X;
            position.Y += delta.Y;
            return position;
        }

        #region MouseMoveEventHandling
        /// <summary>
        /// Works only while a press is active and events are queued. It handles the newest queued
        /// event: it starts the drag the first time the pointer leaves the toolbox, then positions
        /// and snaps the drag visual and updates the inside-click flag.
        /// </summary>
        private void PerformMove()
        {
            if (this._capturedItemControl == null || _mouseMoveEventQueue.Count == 0)
                return;
            // Older queued moves are dropped; only the latest pointer position matters.
            var e = _mouseMoveEventQueue.Last();
            _mouseMoveEventQueue.Clear();
            var item = this._capturedItemControl;
            var overlayPosition = e.GetPosition(this._surfaceOverlay);
            bool mouseInsideToolbox = MouseInsideToolbox(e);
            // The drag visual is created once per press. The overlay is cleared first, so it holds
            // only this visual.
            if (!mouseInsideToolbox && _currentDraggingItem == null)
            {
                _surfaceOverlay.Children.Clear();
                this._currentDraggingItem = InitializeDragItem(item);
                _surfaceOverlay.Children.Add(_currentDraggingItem.Control);
                item.Cursor = Cursors.Arrow;

                // The BeginSnap here is matched by the EndSnap call in EndSnap().
                this._element = new Element(_currentDraggingItem.Control, item.ControlModel, _services);
                _services.InteractiveOperationSnapServices.BeginSnap(_element);
                _operationBegan = true;
                                if (OperationBegan != null)
                                    OperationBegan(this, EventArgs.Empty);
            }

            if(this._currentDraggingItem != null)
            {
                // Element sets NewBounds from the pointer, and ElementModelCoordinates reads them
                // afterwards.
                _element.UpdatePosition(e, this._surfaceOverlay);
                _dropDisabledForCurrentDraggingItem = MouseOutsideSurface(overlayPosition)
                                                      || mouseInsideToolbox
                                                      || !((ToolboxItemViewModel) item.DataContext).CanBeInserted;
                // The drag control's visual state shows whether a release would drop the item.
                VisualStateManager.GoToState(_currentDraggingItem.Control,
                                         _dropDisabledForCurrentDraggingItem ? "DropDisabled" : "DropEnabled", true);

                Point newOrigin = ElementModelCoordinates();
                // The model visual's size is used when it exists, so the grab offset matches what
                // will be inserted.
                double draggingWidth = this._currentDraggingItem.ModelVisual != null ? this._currentDraggingItem.ModelVisual.ActualWidth : this._currentDraggingItem.Control.ActualWidth;
                double draggingHeight = this._currentDraggingItem.ModelVisual != null ? this._currentDraggingItem.ModelVisual.ActualHeight : this._currentDraggingItem.Control.ActualHeight;
                Point position = GetDraggingPositionDelta(_services, item.ControlModel, draggingWidth, draggingHeight);
                // Containers under the grab point are activated. For example, an origin of
                // (100,50) with a centred 120x40 item gives the point (160,70).
                _mouseInputTask.ActivateContainersBelowWhileMoving(new Point(newOrigin.X + position.X, newOrigin.Y + position.Y), item.ControlModel);
            }

            var mousePosition = e.GetPosition(item);
            // Once the pointer leaves the item, the flag stays false for the rest of the press.
            if (_mouseInsideControlWhileClick)
                _mouseInsideControlWhileClick = mousePosition.X >= 0 && mousePosition.Y >= 0 && mousePosition.X <= item.ActualWidth && mousePosition.Y <= item.ActualHeight;
        }
        #endregion

        /// <summary>
        /// Half of the drag item's Size, using the drag control's actual size for any dimension
        /// that is NaN. For example, a Size of (NaN, 40) with ActualWidth 100 gives (50,20).
        /// </summary>
        private Size GetDraggingItemSize()
        {
            return new Size(double.IsNaN(this._currentDraggingItem.Size.Width) ? this._currentDraggingItem.Control.ActualWidth / 2 : this._currentDraggingItem.Size.Width / 2, double.IsNaN(this._currentDraggingItem.Size.Height) ? this._currentDraggingItem.Control.ActualHeight / 2 : this._currentDraggingItem.Size.Height / 2);
        }

        private void ToolboxKeyDown(object sender, KeyEventArgs e)
        {
            // space key
            if (e.Key != Key.Space) return;

            // Space only matters during a drag. It then switches container add mode on at the drag
            // item's centre, for the model being dragged.
            if (this._currentDraggingItem == null)
                return;

            Point newOrigin = ElementModelCoordinates();
            Size size = GetDraggingItemSize();
            _mouseInputTask.ActivateContainerAddMode(new Point(newOrigin.X + size.Width, newOrigin.Y + size.Height), new HashSet<DataObject> { this._element.AffectedModels.First() });
        }

        private void ToolboxKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space) return;
            // Releasing Space switches add mode off even when no drag is active.
            _mouseInputTask.DeactivateContainerAddMode();
        }

        private void DevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only changes to the device Id refresh the toolbox; NewValue is read with ToString
            // and must not be null.
            if (e.Property == DeviceInfo.IdProperty)
            {
                UpdateSelectedToolbox(e.NewValue.ToString());
            }
        }

        /// <summary>
        /// Makes sure the next transaction that ends outside an insert resets _firstInsertedItem.
        /// </summary>
        private void ClearFirstInsertedOnNewTransaction()
        {
            // Subscribes to Ended at most once at a time, guarded by
            // _registeredToTransactionEnded.
            if(!_registeredToTransactionEnded)
            {
                this._services.UndoRedoServices.Ended += OnTransactionEnded;
                this._registeredToTransactionEnded = true;
            }
        }

        /// <summary>
        /// Transactions that end while InsertControl runs are ignored. The first one that ends
        /// afterwards sets the flag to false and unsubscribes, so the next insert passes true to
        /// InsertAutopositionedControl.
        /// </summary>
        private void OnTransactionEnded(object sender, EventArgs e)
        {
            if(!_insertingControl)
            {
                this._firstInsertedItem = false;
                this._services.UndoRedoServices.Ended -= OnTransactionEnded;
                this._registeredToTransactionEnded = false;
            }
        }

        #region EventHandling

        private void ToolboxLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= ToolboxLoaded;
            // The first insert after load passes false for the auto-position flag, because this
            // value is negated.
            _firstInsertedItem = true;
            if (this._services != null)
                UpdateSelectedToolbox(_services.View.Device.Id);
            ShowSelectedPack();
            _loaded = true;
        }

        private void InsertControl(ToolboxItemViewModel itemViewModel, bool selectItem)
        {
            // The finally block clears the flag even if creating or inserting the control throws;
            // the subscription and the flag update after it run only when the insert succeeds.
            _insertingControl = true;
            try
            {
                Control control = (Control) itemViewModel.CreateInstance();
                _services.Surface.InsertAutopositionedControl(control, selectItem, !this._firstInsertedItem);
            } finally
            {
                _insertingControl = false;
            }
            ClearFirstInsertedOnNewTransaction();
            _firstInsertedItem = true;
        }

        /// <summary>
        /// Losing capture ends the press whatever the cause: the handler detaches itself, then the
        /// same teardown as a release runs.
        /// </summary>
        private void ElementLostMouseCapture(object sender, MouseEventArgs e)
        {
            var item = (ToolboxItemControl)sender;
            item.Cursor = Cursors.Arrow;
            item.LostMouseCapture -= ElementLostMouseCapture;
            ReleaseMouseCaptureAndClearDragItem();
        }
        #endregion
        /// <summary>
        /// Converts the top-left of _element.NewBounds into the model-view coordinates of the
        /// target root; it is called only while a drag is active, when _element is set.
        /// </summary>
        private Point ElementModelCoordinates()
        {
            var transform = _services.LayerServices.ElementToModelViewTransformation(_services.ToVisual(_services.ModelTargetRoot));
            var newOrigin = transform.Transform(new Point(this._element.NewBounds.Left, this._element.NewBounds.Top));
            return newOrigin;
        }

        /// <summary>
        /// Updates only the inside-click flag, with the same bounds test that PerformMove uses; it
        /// has no other effect.
        /// </summary>
        private void CheckClick(ToolboxItemControl item, MouseEventArgs e)
        {
            var mousePosition = e.GetPosition(item);
            if (_mouseInsideControlWhileClick)
                _mouseInsideControlWhileClick = mousePosition.X >= 0 && mousePosition.Y >= 0 && mousePosition.X <= item.ActualWidth && mousePosition.Y <= item.ActualHeight;
        }

        /// <summary>
        /// A second release on the same item within 300 ms of the previous one runs ItemDoubleClick
        /// and clears the stored time, so a third release starts a new pair. Releases at 0 and 250
        /// ms count as a double-click, while at 0 and 400 ms the second release just becomes the
        /// new reference.
        /// </summary>
        private bool CheckDoubleClick(ToolboxItemControl element)
        {
            if (_lastMouseDown.HasValue && _lastItemMouseDown == element)
            {
                if(DateTime.Now.Subtract(_lastMouseDown.Value).TotalMilliseconds <= 300)
                {
                    ItemDoubleClick(element);
                    _lastMouseDown = null;
                    return true;
                }
            }
            _lastMouseDown = DateTime.Now;
            _lastItemMouseDown = element;
            return false;
        }

        #region ControlMove

        /// <summary>
        /// Edges count as inside the toolbox, so a pointer exactly on the border is still treated
        /// as inside.
        /// </summary>
        private bool MouseInsideToolbox(MouseEventArgs mouseEventArgs)
        {
            var elementPosition = mouseEventArgs.GetPosition(this);
            return elementPosition.X >= 0 && elementPosition.Y >= 0 && elementPosition.X <= this.ActualWidth &&
                    elementPosition.Y <= this.ActualHeight;
        }

        /// <summary>
        /// Compares an overlay position with the size of the overlay's parent, which must be a
        /// FrameworkElement. Here points on the edge count as outside.
        /// </summary>
        private bool MouseOutsideSurface(Point mousePosition)
        {
            var outerScrollViewer = (FrameworkElement)this._surfaceOverlay.Parent;
            return mousePosition.X <= 0 || mousePosition.Y <= 0 ||
                   mousePosition.X >= outerScrollViewer.ActualWidth ||
                   mousePosition.Y >= outerScrollViewer.ActualHeight;
        }

        /// <summary>
        /// Each item supplies its own drag visual built from the designer services.
        /// </summary>
        private IDragControl InitializeDragItem(ToolboxItemControl item)
        {
            return item.GetDragControl((DesignerServices)_services);
        }

        #endregion

        /// <summary>
        /// Releases capture, forgets the captured item and ends the snap that PerformMove began.
        /// When no press is active it does nothing, so extra calls have no effect.
        /// </summary>
        private void EndSnap()
        {
            if (this._capturedItemControl != null)
            {
                this._capturedItemControl.ReleaseMouseCapture();
                _capturedItemControl = null;
                _services.InteractiveOperationSnapServices.EndSnap();
            }
        }

        /// <summary>
        /// Teardown order: end snapping and capture, raise OperationEnded if a drag began, dispose
        /// the drag visual, then empty the overlay and the move queue.
        /// </summary>
        private void ReleaseMouseCaptureAndClearDragItem()
        {
            EndSnap();
            if(_operationBegan)
            {
                _operationBegan = false;
                if (OperationEnded != null)
                    OperationEnded(this, EventArgs.Empty);
            }
            ClearDragItem();
            this._surfaceOverlay.Children.Clear();
            this._mouseMoveEventQueue.Clear();
        }

        /// <summary>
        /// The drag control is expected to implement IDisposable; it is disposed and forgotten so
        /// the next press can create a new one.
        /// </summary>
        private void ClearDragItem()
        {
            if (_currentDraggingItem != null)
            {
                ((IDisposable) this._currentDraggingItem).Dispose();
                _currentDraggingItem = null;
            }
        }

        /// <summary>
        /// The teardown runs first, so capture and any drag visual are gone before the insert.
        /// Items that cannot be inserted are ignored, and after an insert focus returns to the
        /// designer input.
        /// </summary>
        private void ItemDoubleClick(object sender)
        {
            ToolboxItemViewModel itemViewModel = (ToolboxItemViewModel)((FrameworkElement)sender).DataContext;
            this.ReleaseMouseCaptureAndClearDragItem();
            if(itemViewModel.CanBeInserted)
            {
                InsertControl(itemViewModel, true);
                _services.InputServices.SetFocus();
            }
        }

        /// <summary>
        /// Event raised when dragging starts
        /// </summary>
        public event EventHandler OperationBegan;
        /// <summary>
        /// Event raised when dragging ends, including cancelation.
        /// </summary>
        public event EventHandler OperationEnded;

        /// <summary>
        /// Snap element for a toolbox drag. It places the scaled drag visual on the overlay from
        /// the pointer position and exposes the resulting surface bounds for snapping and dropping.
        /// </summary>
        private class Element : IInteractiveSnapElement
        {
            private readonly System.Windows.Controls.Control _control;
            private readonly ViewDesignerServices _services;
            private readonly double _zoom;
            private readonly DataObject _model;
            private HashSet<DataObject> _affectedModels;
            private Point _currentMousePosition;

            public Element(System.Windows.Controls.Control control, DataObject model, ViewDesignerServices services)
            {
                this._services = services;
                _control = control;
                _zoom = _services.ViewportServices.Zoom;
                // Zoom is a percentage: 150 becomes 1.5, and 100 becomes 1.0.
                if (_zoom != 100)
                    _zoom /= 100.0;
                else
                    _zoom = 1.0;
                // The drag visual is scaled to match the surface zoom.
                _control.RenderTransform = new ScaleTransform {ScaleX = _zoom, ScaleY = _zoom};
                _model = model;
            }

            public Bounds NewBounds { get; set; }

            public bool EnableSnapping
            {
                get { return true; }
            }

            public InteractiveOperation Operation
            {
                get { return InteractiveOperation.MoveModels; }
            }

            public HashSet<DataObject> AffectedModels
            {
                // The set is created on first access and holds only the dragged model.
                get { return _affectedModels ?? (_affectedModels = new HashSet<DataObject> { _model }); }
            }

            public Point CurrentMousePosition
            {
                get { return this._currentMousePosition; }
            }

            /// <summary>
            /// Computes the drag rectangle in root coordinates from the pointer and the grab delta,
            /// converts it to surface coordinates as NewBounds, raises BeforeBoundsUpdate, then
            /// places the visual on the overlay from NewBounds.
            /// </summary>
            public void UpdatePosition(MouseEventArgs e, Canvas overlay)
            {
                var root = Application.Current.RootVisual;
                var position = e.GetPosition(root);
                // Size scaled by zoom; a 100x40 control at 150% zoom gives 150x60.
                var width = this._control.ActualWidth * _zoom;
                var height = this._control.ActualHeight * _zoom;
                var surface = _services.ToVisual(_services.ModelTargetRoot);
                GeneralTransform transform = root.TransformToVisual(surface); //  same to LayerServices.ElementToModelViewTransformation.
                
                var positionDelta = ControlToolbox.GetDraggingPositionDelta(_services, _model as Control, width, height);
                // With the pointer at (300,200) and a 120x40 item grabbed at its centre, the
                // rectangle is (240,180,120,40) before the transform.
                Rect bounds = transform.TransformBounds(new Rect(position.X - positionDelta.X, position.Y - positionDelta.Y, width, height));
                // Left and top are truncated to whole numbers, while width and height are rounded.
                NewBounds = Bounds.Create((int)bounds.Left, (int)bounds.Top, (int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height));
                this._currentMousePosition = position;
                // Handlers run after NewBounds is set and before it is read again, so they can
                // replace NewBounds and change where the visual is placed.
                if (BeforeBoundsUpdate != null)
                    BeforeBoundsUpdate(this, EventArgs.Empty);
                // NewBounds are converted back from surface to overlay coordinates to position the
                // visual.
                transform = surface.TransformToVisual(overlay);
                bounds = transform.TransformBounds(new Rect(NewBounds.Left, NewBounds.Top, NewBounds.Width, NewBounds.Height));
                Canvas.SetLeft(this._control, bounds.Left);
                Canvas.SetTop(this._control, bounds.Top);
                /* The control might not have actual sizes calculated after basic set.
                   This retries the entire update once in that case
                 */
                if (_control.ActualWidth == 0.0 && _control.ActualHeight == 0.0)
                {
                    _control.SizeChanged += (sender, args) => UpdatePosition(e, overlay);
                }
            }

            public event EventHandler BeforeBoundsUpdate;
        }
    }
}
