/*
 * Lets the user add controls or screen parts to the design surface from a toolbox, either by
 * dragging an item onto the surface or by double-clicking it. Initialize must run first: it stores
 * the designer services and the shared overlay canvas, registers the toolbox as an interactive
 * operation and has the subclass load its items. Subclasses pass item mouse events to
 * SelectControl, MoveControl and ControlMouseUp. A drag begins once the pointer leaves the
 * toolbox, shows a snapping preview on the overlay through the nested Element, and on a valid drop
 * inserts the model inside an undoable "Add" transaction. A second mouse-up on the same item
 * within 300 ms instead runs the item's own double-click handling or inserts an auto-positioned
 * instance, and OperationBegan and OperationEnded bracket each drag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Visitors;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Documents.ToolBars;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Files;


namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Base class for all the controls that show toolbox of controls (or screen parts).
    /// Common functionality is put here. Each implementing class is responsible for its layout (XAML) and 
    /// populating the inner itemsControl with the correct items.
    /// </summary>
    public abstract class ControlToolbox : UserControl, IInteractiveOperation, IPropertyEditorServices, IDisposable
    {
        #region Fields
        #region Private Fields

        /// <summary>
        /// Canvas shared with the design surface that holds the drag preview; its Children are
        /// cleared when a drag starts and when it ends, so anything else placed on it is removed as
        /// well.
        /// </summary>
        private Canvas _surfaceOverlay;
        /// <summary>
        /// Item that holds mouse capture; it is set only when CaptureMouse succeeds, and while it
        /// is null MoveControl ignores moves and ControlMouseUp skips double-click detection.
        /// </summary>
        private ToolboxItemControl _capturedItemControl;
        /// <summary>
        /// Drag preview created when the pointer first leaves the toolbox; a non-null value means a
        /// drag is in progress.
        /// </summary>
        private IDragControl _currentDraggingItem;
        /// <summary>
        /// Snap element wrapping the drag preview; its NewBounds, in model-root coordinates, give
        /// the drop position.
        /// </summary>
        private Element _element;
        /// <summary>
        /// True while the pointer is outside the surface host or back over the toolbox; a mouse-up
        /// in that state inserts nothing.
        /// </summary>
        private bool _dropDisabledForCurrentDraggingItem;
        /// <summary>
        /// Time of the previous mouse-up that reached CheckDoubleClick; it is cleared after a
        /// detected double-click, so a third quick click starts a new pair.
        /// </summary>
        private DateTime? _lastMouseDown = null;
        /// <summary>
        /// Item of that previous mouse-up; both clicks must hit the same item to count as a
        /// double-click.
        /// </summary>
        private FrameworkElement _lastItemMouseDown = null;
        /// <summary>
        /// Set by SelectControl and kept only while the pointer stays inside the pressed item; once
        /// false it is not re-evaluated until the next SelectControl.
        /// </summary>
        private bool _mouseInsideControlWhileClick;
        private ViewDesignerServices _services;
        /// <summary>
        /// Decides the last argument given to InsertAutopositionedControl, which is its negation;
        /// see InsertControl and OnTransactionEnded.
        /// </summary>
        private bool _firstInsertedItem;
        private bool _registeredToTransactionEnded;
        /// <summary>
        /// Set while InsertControl runs, so undo transactions that end during the insertion do not
        /// reset _firstInsertedItem.
        /// </summary>
        private bool _insertingControl;
        /// <summary>
        /// Makes sure OperationEnded is raised exactly once for each OperationBegan.
        /// </summary>
        private bool _operationBegan;
        /// <summary>
        /// Once set, Initialize returns without doing anything.
        /// </summary>
        private bool _disposed;
        #endregion Private Fields

        #endregion Fields

        #region Constructor

        protected ControlToolbox()
            : base()
        {
            // The Loaded handler reads the device id from the services, so Initialize is expected
            // to run before the control loads.
            Loaded += ToolboxLoaded;
        }
        #endregion Constructor

        #region Properties

        DesignerServices IPropertyEditorServices.DesignerServices
        {
            get { return _services; }
        }

        /// <summary>
        /// Null before Initialize and after Dispose.
        /// </summary>
        public ViewDesignerServices DesignerServices
        {
            get { return _services; }
        }

        #endregion Properties

        #region Methods
        #region Public Methods

        /// <summary>
        /// Removes every subscription made by Initialize and by InsertControl and drops the
        /// references. It then disposes any drag preview, runs the subclass hook and blocks later
        /// Initialize calls. Removing the transaction handler when it was never added has no
        /// effect.
        /// </summary>
        public void Dispose()
        {
            if (_services != null)
            {
                _services.InteractiveOperationsServices.Unregister(this);
                _services.View.Device.PropertyChanged -= DevicePropertyChanged;
                _services.UndoRedoServices.Ended -= OnTransactionEnded;
                _services = null;
            }

            _surfaceOverlay = null;
            _element = null;
            _capturedItemControl = null;
            _lastItemMouseDown = null;

            ClearDragItem();
            Dispose(true);
            _disposed = true;
        }

        /// <summary>
        /// Wires the toolbox to a designer view. The subclass loads its items only after the
        /// services and overlay are stored, then the Common pack is selected and the OnInitialize
        /// hook runs last.
        /// </summary>
        public void Initialize(ViewDesignerServices services, Canvas surfaceOverlay)
        {
            if (_disposed)
            {
                return;
            }

            _services = services;
            _surfaceOverlay = surfaceOverlay;
            // Registration lets the interactive operation services see this toolbox; Dispose
            // unregisters it.
            _services.InteractiveOperationsServices.Register(this);
            // Later device id changes reach UpdateSelectedToolbox through DevicePropertyChanged.
            _services.View.Device.PropertyChanged += DevicePropertyChanged;

            LoadToolboxItems();
            _services.Surface.PackManager.SelectedPack = ControlPack.Common;

            OnInitialize();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Implementation of this method should load the collection of toolbox items to the inner items container.
        /// </summary>
        protected abstract void LoadToolboxItems();
        /// <summary>
        /// Overridable hooks with empty defaults: Dispose(bool) runs from Dispose, OnInitialize
        /// runs at the end of Initialize, and UpdateSelectedToolbox receives the device id on load
        /// and whenever it changes.
        /// </summary>
        protected virtual void Dispose(bool isDisposing) { }
        protected virtual void OnInitialize() { }
        protected virtual void UpdateSelectedToolbox(string deviceId) { }
        protected virtual void ShowSelectedPack() { }
        /// <summary>
        /// The returned theme is passed to each item's SetImagePathForTheme after LoadControls.
        /// </summary>
        protected virtual string CurrentTheme() { return string.Empty; }

        /// <summary>
        /// Called on mouse-down over an item. If capture succeeds, the item becomes the captured
        /// item, and losing capture later cancels the drag. The inside-item flag is set even when
        /// capture fails.
        /// </summary>
        protected void SelectControl(ToolboxItemControl element)
        {
            if (element.CaptureMouse())
            {
                element.LostMouseCapture += ElementLostMouseCapture;
                _capturedItemControl = element;
            }
            _mouseInsideControlWhileClick = true;
        }

        /// <summary>
        /// Called on each mouse move while an item is pressed. The first move outside the toolbox
        /// starts the drag, and later moves reposition the preview and switch its drop state.
        /// </summary>
        protected void MoveControl(ControlToolboxItemControl item, MouseEventArgs e)
        {
            if (_capturedItemControl == null)
            {
                return;
            }

            Point mousePosition = e.GetPosition(_surfaceOverlay);
            bool mouseInsideToolbox = MouseInsideToolbox(e);
            // A drag starts only once, on the first move that leaves the toolbox; moving back
            // inside does not end it, it only disables the drop.
            if (!mouseInsideToolbox && _currentDraggingItem == null)
            {
                // Removes leftovers from an earlier drag before the new preview is added.
                _surfaceOverlay.Children.Clear();
                _currentDraggingItem = InitializeDragItem(item);
                _surfaceOverlay.Children.Add(_currentDraggingItem.Control);
                // The pressed item's cursor is reset to the arrow when the drag starts and again
                // when it ends.
                item.Cursor = Cursors.Arrow;

                // The Element captures the current viewport zoom here and scales the preview to
                // match; it is then handed to the snap services for the rest of the drag.
                _element = new Element(_currentDraggingItem.Control, item.ControlModel, _services);
                _services.InteractiveOperationSnapServices.BeginSnap(_element);
                _operationBegan = true;
                if (OperationBegan != null)
                {
                    OperationBegan(this, EventArgs.Empty);
                }
            }

            if (_currentDraggingItem != null)
            {
                // Positions the preview before the drop state is computed, so snapping has already
                // adjusted NewBounds when the drop happens.
                _element.UpdatePosition(e, _surfaceOverlay, item.ControlModel);
                // A drop is allowed only over the surface host and outside the toolbox.
                _dropDisabledForCurrentDraggingItem =
                    MouseOutsideSurface(mousePosition) || MouseInsideToolbox(e);

                // The preview shows the "DropDisabled" or "DropEnabled" visual state from its
                // template.
                VisualStateManager.GoToState(_currentDraggingItem.Control, _dropDisabledForCurrentDraggingItem ? "DropDisabled" : "DropEnabled", true);
            }

            Point relative = e.GetPosition(item);
            // Once the pointer leaves the item, the flag stays false for the rest of this press.
            if (_mouseInsideControlWhileClick)
            {
                _mouseInsideControlWhileClick = relative.X >= 0 &&
                    relative.Y >= 0 && relative.X <= item.ActualWidth && relative.Y <= item.ActualHeight;
            }
        }

        /// <summary>
        /// Called on mouse-up over an item. A quick second click is treated as a double-click and
        /// stops here. Otherwise, if a drag is active and allowed, the item's model is inserted at
        /// the snapped position. Capture and the preview are released in every non-double-click
        /// case.
        /// </summary>
        protected void ControlMouseUp(ControlToolboxItemControl item, MouseEventArgs e)
        {
            // ItemDoubleClick has already released capture and the preview on this path, so an
            // early return leaves no drag state behind.
            if (_capturedItemControl != null && CheckDoubleClick(_capturedItemControl))
            {
                return;
            }
            // The element has been dropped from the toolbox, but we have to check also that it is still in the Visual Tree (maybe we didn't drag on the surface, but outside over some BaseUI. 
            if (_currentDraggingItem != null && !_dropDisabledForCurrentDraggingItem && _currentDraggingItem.Control.IsInVisualTree(true))
            {
                // The _currentDraggingItem.ModelVisual can be removed from the VisualTree because if we are over an element created from Infragistics.Prototypes.Model.Platform.Control (i.e. "InsertionAdorner"), we clear the Children of the overlay. So if we are dragging on the surface ModelVisual will be empty.
                if (_currentDraggingItem.ModelVisual == null || _currentDraggingItem.ModelVisual.IsInVisualTree(true))
                {
                    Model.Views.Control toInsertModel = item.ControlModel;

                    // Read before the transaction, because EndSnap inside it ends the snap session
                    // for this element.
                    Point modelCoordinates = ElementModelCoordinates();

                    bool performInitialization;
                    Model.Views.Control modelToInsert;
                    // If any object reachable from the toolbox model is a SharedControl, a clone
                    // is inserted and initialization is requested; otherwise the toolbox's own
                    // model object is passed in.
                    if (DataVisitor.GetObjects(toInsertModel).OfType<SharedControl>().Any())
                    {
                        performInitialization = true;
                        modelToInsert = CloneExtensions.Clone(toInsertModel, true);
                    }
                    else
                    {
                        performInitialization = false;
                        modelToInsert = toInsertModel;
                    }

                     // Insertion and the end of snapping share one undoable "Add" transaction.
                     _services.ExecuteInsideTransaction("Add", () =>
                    {
                        _services.Surface.InsertInitializedControl(
                            modelToInsert,
                            true,
                            modelCoordinates,
                            ViewDesignSurface.InsertKind.ToolboxDragAndDrop,
                            _currentDraggingItem.Size.Width,
                            _currentDraggingItem.Size.Height,
                            _currentDraggingItem.ModelVisual,
                            true,
                            true,
                            performInitialization);

                        EndSnap();
                    });
                               
                    // Activate the edition adorner automatically on the inserted polyline
                    var polyline = toInsertModel as Polyline;
                    // Only a polyline whose Type is Line gets the edition adorner activated, and
                    // it is activated on the toolbox model (toInsertModel), not on a clone.
                    if (polyline != null && polyline.Type == ShapeType.Line)
                    {
                        _services.ContainerServices.GetExportedValue<PolylineEditionAdornerPolicy>().ActivateOnItem(polyline);
                    }
                }
            }

            item.Cursor = Cursors.Arrow;
            
            // EndSnap has already cleared the captured item when a drop succeeded, so the repeated
            // EndSnap call here does nothing; it still raises OperationEnded and empties the
            // overlay.
            ReleaseMouseCaptureAndClearDragItem();
            CheckClick(item, e);
        }

        /// <summary>
        /// Fills a container with categories of controls only once; a container whose ItemsSource
        /// is already set is left unchanged.
        /// </summary>
        protected void LoadControls(ItemsControl container, IEnumerable<DataType> controls)
        {
            if (container.ItemsSource != null)
            {
                return;
            }

            // The container stays hidden while its items are built and becomes visible in a later
            // dispatcher callback.
            container.Opacity = 0;

            // One category per metadata category, in Index order; each starts with an empty
            // Controls list.
            var categories = ToolboxMetadataHelper.Categories.OrderBy(category => category.Index).Select(category =>
                new ToolboxControlCategroy
                {
                    Name = category.DisplayName,
                    Key = category.Key,
                }).ToList();

            foreach (var control in controls)
            {
                // Controls without ControlDesignMetadata are skipped.
                var designMetadata = MetadataReader.GetDesignMetadata(control) as ControlDesignMetadata;
                if (designMetadata == null)
                {
                    continue;
                }

                // A control whose category key matches no known category is dropped.
                var controlCategroy = categories.FirstOrDefault(c => c.Key == designMetadata.Category);
                if (controlCategroy != null)
                    controlCategroy.Controls.Add(new ControlToolboxItemViewModel(control)
                    {
                        CheckEnabled = designMetadata.InteractiveCreationEnabled,
                        Index = designMetadata.Index,
                    });

            }

            foreach (var cat in categories)
            {
                // Within a category, items are ordered by their metadata Index, for example 3, 1,
                // 2 becomes 1, 2, 3.
                cat.Controls = cat.Controls.OrderBy(control => control.Index).ToList();
            }

            // The Where filter is lazy, so empty categories are left out each time ItemsSource is
            // enumerated.
            container.ItemsSource = categories.Where(category => category.Controls.Count > 0);

            Dispatcher.BeginInvoke(() =>
            {
                container.Opacity = 1;
            });

            // The theme images are applied right after the items are assigned.
            UpdateToolboxControlsForTheme(CurrentTheme(), container);
        }


        /// <summary>
        /// Gives every item the image for the given theme. It requires each ItemsSource entry to be
        /// a ToolboxControlCategroy, as LoadControls produces. It does nothing for a null container
        /// or a container without items.
        /// </summary>
        protected void UpdateToolboxControlsForTheme(string theme, ItemsControl container)
        {
            if (container == null)
            {
                return;
            }

            if (container.ItemsSource != null)
            {
                foreach (ToolboxControlCategroy safeControlsCanvas in container.ItemsSource)
                {
                    List<ToolboxItemViewModel> buildInControls = safeControlsCanvas.Controls;
                    foreach (var control in buildInControls)
                    {
                        control.SetImagePathForTheme(theme);
                    }
                }
            }
        }

        #endregion Protected Methods

        #region Event handling

        public event EventHandler OperationBegan;
        public event EventHandler OperationEnded;

        #endregion
        #region Event handling methods

        /// <summary>
        /// Only changes to the device Id are forwarded, converted with ToString.
        /// </summary>
        private void DevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == DeviceInfo.IdProperty)
            {
                UpdateSelectedToolbox(e.NewValue.ToString());
            }
        }

        /// <summary>
        /// Subscribes the toolbox to transaction ends at most once.
        /// </summary>
        private void ClearFirstInsertedOnNewTransaction()
        {
            if (!_registeredToTransactionEnded)
            {
                _services.UndoRedoServices.Ended += OnTransactionEnded;
                _registeredToTransactionEnded = true;
            }
        }

        /// <summary>
        /// The first transaction that ends outside an insertion sets _firstInsertedItem to false
        /// and removes the subscription. The next InsertControl then passes true as its last
        /// argument.
        /// </summary>
        private void OnTransactionEnded(object sender, EventArgs e)
        {
            if (!_insertingControl)
            {
                _firstInsertedItem = false;
                _services.UndoRedoServices.Ended -= OnTransactionEnded;
                _registeredToTransactionEnded = false;
            }
        }

        /// <summary>
        /// Runs once, because the handler removes itself. The flag is set so that the first
        /// double-click insertion passes false as the last argument.
        /// </summary>
        private void ToolboxLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= ToolboxLoaded;
            _firstInsertedItem = true;
            UpdateSelectedToolbox(_services.View.Device.Id);
            ShowSelectedPack();
        }

        /// <summary>
        /// Inserts a new instance from the item at an automatic position. The last argument is
        /// false right after load and after inserts with no other transaction ending between them.
        /// It becomes true once some other transaction has ended. The finally block clears the
        /// inserting flag even if instance creation or insertion throws.
        /// </summary>
        private void InsertControl(ToolboxItemViewModel itemViewModel, bool selectItem)
        {
            _insertingControl = true;

            try
            {
                // `Instance dataobject` is created by the toolboxItemViewModel
                var instance = (Model.Views.Control) itemViewModel.CreateInstance();
                // The cast requires CreateInstance to return a Model.Views.Control.
                _services.Surface.InsertAutopositionedControl(instance, selectItem, !_firstInsertedItem);
            }
            finally
            {
                _insertingControl = false;
            }

            ClearFirstInsertedOnNewTransaction();
            _firstInsertedItem = true;
        }

        /// <summary>
        /// Losing capture for any reason ends the drag. The handler removes itself, so it fires at
        /// most once per SelectControl.
        /// </summary>
        private void ElementLostMouseCapture(object sender, MouseEventArgs e)
        {
            ToolboxItemControl item = (ToolboxItemControl)sender;
            item.Cursor = Cursors.Arrow;
            item.LostMouseCapture -= ElementLostMouseCapture;
            ReleaseMouseCaptureAndClearDragItem();
        }
        #endregion Event handling methods

        #region Private Methods

        /// <summary>
        /// Converts the top-left corner of the element's snapped bounds into model-view coordinates
        /// of the model root; the drop path calls it only once a drag has created _element.
        /// </summary>
        private Point ElementModelCoordinates()
        {
            GeneralTransform transform = _services.LayerServices.ElementToModelViewTransformation(_services.ToVisual(_services.ModelRoot));
            Point rootTransformed = transform.Transform(new Point(_element.NewBounds.Left, _element.NewBounds.Top));

            return rootTransformed;
        }

        /// <summary>
        /// Only updates the inside-item flag on mouse-up; nothing in this code reads the result.
        /// </summary>
        private void CheckClick(ToolboxItemControl item, MouseEventArgs e)
        {
            Point relative = e.GetPosition(item);
            if (_mouseInsideControlWhileClick)
            {
                _mouseInsideControlWhileClick = relative.X >= 0 &&
                    relative.Y >= 0 && relative.X <= item.ActualWidth && relative.Y <= item.ActualHeight;
            }
        }

        /// <summary>
        /// Detects a double-click from two mouse-ups on the same item no more than 300 ms apart.
        /// For example, mouse-ups 250 ms apart count, but 350 ms apart the second one just becomes
        /// the new first click.
        /// </summary>
        private bool CheckDoubleClick(ToolboxItemControl element)
        {
            if (_lastMouseDown != null && _lastItemMouseDown == element)
            {
                // User made the first click on the item and now was the second click
                if (DateTime.Now.Subtract((DateTime)_lastMouseDown).TotalMilliseconds <= 300) // milliseconds
                {
                    // Actually the mouse was doubleclicked over the same control
                    ItemDoubleClick(element);
                    _lastMouseDown = null;
                    return true;
                }
            }
            _lastMouseDown = DateTime.Now;
            _lastItemMouseDown = element;
            return false;
        }

        /// <summary>
        /// Bounds are inclusive: a point at exactly (0, 0) or at the toolbox's ActualWidth and
        /// ActualHeight counts as inside.
        /// </summary>
        private bool MouseInsideToolbox(MouseEventArgs mouseArgs)
        {
            var relative = mouseArgs.GetPosition(this);
            return relative.X >= 0 &&
                relative.Y >= 0 && relative.X <= this.ActualWidth && relative.Y <= this.ActualHeight;
        }

        /// <summary>
        /// The point is in overlay coordinates and is checked against the size of the overlay's
        /// parent; the edges count as outside. With an 800x600 parent, (0, 300) and (800, 300) are
        /// outside and (400, 300) is inside. The parent must be a FrameworkElement.
        /// </summary>
        private bool MouseOutsideSurface(Point mousePosition)
        {
            FrameworkElement parentHost = (FrameworkElement)_surfaceOverlay.Parent;

            return
                mousePosition.X <= 0 ||
                mousePosition.Y <= 0 ||
                mousePosition.X >= parentHost.ActualWidth ||
                mousePosition.Y >= parentHost.ActualHeight;
        }

        /// <summary>
        /// Creates the drag item (either Toolbox Visual, or Toolbox Visual + Modal UIElement, or nothing).
        /// Since we use a shared overlay control for managing the dragged item(s), should dispose any previous dragged item.
        /// </summary>
        private IDragControl InitializeDragItem(ToolboxItemControl item)
        {
            // The item decides what preview to build from the services; MoveControl clears the
            // overlay before adding it.
            return item.GetDragControl(_services);
        }

        /// <summary>
        /// Releases capture and ends the snap session only while an item is captured, so repeated
        /// calls are harmless.
        /// </summary>
        private void EndSnap()
        {
            if (_capturedItemControl != null)
            {
                _capturedItemControl.ReleaseMouseCapture();
                _capturedItemControl = null;
                _services.InteractiveOperationSnapServices.EndSnap();
            }
        }

        /// <summary>
        /// Common teardown for a drop, a cancel, a lost capture and a double-click: ends the snap
        /// session, raises OperationEnded if a drag began, disposes the preview and empties the
        /// overlay.
        /// </summary>
        private void ReleaseMouseCaptureAndClearDragItem()
        {
            EndSnap();

            if (_operationBegan)
            {
                _operationBegan = false;
                if (OperationEnded != null)
                {
                    OperationEnded(this , EventArgs.Empty);
                }
            }

            ClearDragItem();
            _surfaceOverlay.Children.Clear();
        }


        private void ClearDragItem()
        {
            if (_currentDraggingItem != null)
            {
                _currentDraggingItem.Dispose();
                _currentDraggingItem = null;
            }
        }

        /// <summary>
        /// The item's view model may handle the double-click itself; if it does not, a new instance
        /// is inserted and selected, and input focus goes back to the designer.
        /// </summary>
        private void ItemDoubleClick(object sender)
        {
            var dataContext = (ToolboxItemViewModel)((FrameworkElement)sender).DataContext;
            ReleaseMouseCaptureAndClearDragItem();
            bool handled = dataContext.TryHandleDoubleClick(_services);
            if (!handled)
            {
                // do Insert control
                InsertControl(dataContext, true);
                _services.InputServices.SetFocus();
            }
        }
        #endregion Private Methods

        #endregion Methods

        #region Nested classes

        /// <summary>
        /// Snap element for the dragged preview. It turns the pointer position into bounds in
        /// model-root coordinates, lets BeforeBoundsUpdate handlers adjust them, and places the
        /// preview on the overlay.
        /// </summary>
        private class Element : IInteractiveSnapElement
        {
            #region Events
            public event EventHandler BeforeBoundsUpdate;
            #endregion

            #region Private fields
            private readonly System.Windows.Controls.Control _control;
            private readonly Infragistics.Models.Data.DataObject _model;
            private readonly ViewDesignerServices _services;
            private readonly double _zoom;
            private Point _currentMousePosition;
            #endregion

            #region Constructors

            public Element(System.Windows.Controls.Control control, Infragistics.Models.Data.DataObject model, ViewDesignerServices services)
            {
                _services = services;
                _control = control;

                // Zoom is a percentage turned into a scale factor: 150 becomes 1.5, and 100
                // becomes 1.
                _zoom = _services.ViewportServices.Zoom;
                if (_zoom != 100)
                {
                    _zoom /= 100;
                }
                else
                {
                    _zoom = 1;
                }
                // The preview is scaled to the zoom, so its size on screen matches controls on the
                // surface.
                _control.RenderTransform = new ScaleTransform
                {
                    ScaleX = _zoom,
                    ScaleY = _zoom
                };
                _model = model;
            }
            #endregion

            #region Public Properties
            public Bounds NewBounds { get; set; }
            #endregion
 
            #region Public Methods

            /// <summary>
            /// Recomputes the preview's bounds for the current pointer position, using the
            /// control's metadata for the anchor and offset, or their defaults when the metadata is
            /// null.
            /// </summary>
            public void UpdatePosition(MouseEventArgs e, Canvas overlay, Model.Views.Control controlModel)
            {
                IDesignMetadata metadata = _services.ControlDesignServices.GetMetadata(controlModel);
                ToolboxDraggingPositions position = metadata == null ? default(ToolboxDraggingPositions) : metadata.ToolboxDraggingPosition;

                Infragistics.Prototypes.Model.Primitives.Position offset = metadata == null ? default(Infragistics.Prototypes.Model.Primitives.Position) : metadata.ToolboxDraggingOffset;

                UIElement rootVisual = Application.Current.RootVisual;
                Point mousePosition = e.GetPosition(rootVisual);
                // The size is scaled by the zoom factor, because ActualWidth and ActualHeight are
                // the unscaled layout size.
                double elementWidth = _control.ActualWidth * _zoom;
                double elementHeight = _control.ActualHeight * _zoom;

                GeneralTransform transform = rootVisual.TransformToVisual(_services.ToVisual(_services.ModelRoot));

                double xInRoot = (mousePosition.X - elementWidth / 2); 
                double yInRoot = (mousePosition.Y - elementHeight /2);

                // Any position other than Bottom centers the control on the pointer; Bottom puts
                // its bottom edge at the pointer. For example, 100x40 at zoom 1.5 gives 150x60,
                // and a pointer at (500, 300) gives (425, 270) when centered or (425, 240) for
                // Bottom.
                switch (position)
                {
                    case ToolboxDraggingPositions.Center:
                        xInRoot = (mousePosition.X - elementWidth / 2);
                        yInRoot = (mousePosition.Y - elementHeight/2);
                        break;
                    case ToolboxDraggingPositions.Bottom:
                        xInRoot = (mousePosition.X - elementWidth / 2);
                        yInRoot = (mousePosition.Y - elementHeight );
                        break;
                }

                // The metadata offset is subtracted before the rectangle is mapped from the root
                // visual to the model root.
                Rect rootTransformed = transform.TransformBounds(
                new Rect(xInRoot - offset.X, yInRoot - offset.Y, elementWidth, elementHeight));

                // Left and Top are truncated toward zero, while Width and Height are rounded: 12.7
                // becomes 12 for Left but 13 for Width.
                NewBounds = Bounds.Create((int)rootTransformed.Left, (int)rootTransformed.Top, (int)Math.Round(rootTransformed.Width), (int)Math.Round(rootTransformed.Height));

                _currentMousePosition = mousePosition;

                // Handlers such as the snap services can change the public NewBounds here; the
                // placement below uses whatever they leave.
                if (BeforeBoundsUpdate != null)
                {
                    BeforeBoundsUpdate(this, EventArgs.Empty);
                }

                // Maps the possibly snapped bounds back into overlay coordinates, so the preview
                // is drawn where the drop will land.
                transform = _services.ToVisual(_services.ModelRoot).TransformToVisual(overlay);

                rootTransformed = transform.TransformBounds(
                    new Rect(NewBounds.Left, NewBounds.Top,
                             NewBounds.Width, NewBounds.Height));

                Canvas.SetLeft(_control, rootTransformed.Left);
                Canvas.SetTop(_control, rootTransformed.Top);

            }

            #endregion Public Methods

            #region Properties
            /// <summary>
            /// Snapping is always on, and the drag is reported to the snap services as a Resize
            /// operation.
            /// </summary>
            public bool EnableSnapping
            {
                get { return true; }
            }

            public InteractiveOperation Operation
            {
                get { return InteractiveOperation.Resize; }
            }

            /// <summary>
            /// Created on first access and holds only the dragged model.
            /// </summary>
            public HashSet<Infragistics.Models.Data.DataObject> AffectedModels
            {
                get 
                {
                    if (_affectedModels == null)
                    {
                        _affectedModels = new HashSet<Infragistics.Models.Data.DataObject>() {_model};
                    }

                    return _affectedModels;
                }
            }

            HashSet<Infragistics.Models.Data.DataObject> _affectedModels;

            public Point CurrentMousePosition
            {
                get { return _currentMousePosition; } 
            }
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// One toolbox category: a display name, its metadata key and the items shown under it.
    /// </summary>
    public class ToolboxControlCategroy
    {
        public ToolboxControlCategroy()
        {
            // Starts empty, so LoadControls can add to it at once; LoadControls later replaces it
            // with a sorted list.
            Controls = new List<ToolboxItemViewModel>();
        }

        public string Name
        {
            get;
            set;
        }

        public Infragistics.Prototypes.Model.Views.Design.ControlCategory Key
        {
            get;
            set;
        }

        public List<ToolboxItemViewModel> Controls
        {
            get;
            set;
        }
    }
}
