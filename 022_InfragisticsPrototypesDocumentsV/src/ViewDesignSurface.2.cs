/*
 * Design surface for editing views. Initialize binds the surface to a view: it wires undo/redo,
 * tools, tree, editing and selection services, configures rendering, opens the view's default
 * scene and positions the viewport. Controls come in through InsertAutopositionedControl,
 * InsertPositionedControl or InsertControl, and all three funnel into InsertInitializedControl.
 * There, composite controls are expanded into their parts, and each part gets bounds and is added
 * to a target container, normally inside one undoable "Add" transaction. Services are created in
 * OnInitialized, so Initialize and the insert methods rely on that having run. Viewport changes
 * keep the surface clipped and the canvas properties panel pinned to the content, and mouse moves
 * switch hit testing of the layer behind the content on and off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Chromes;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.UX.Logging;

using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Core = Infragistics.Models.Data.DataObject;
using Control = Infragistics.Prototypes.Model.Views.Control;

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// Provides an implementation of the DesignSurface specific for views design
    /// </summary>
    public partial class ViewDesignSurface : DesignSurface
    {
        #region InsertKind enum

        /// <summary>
        /// Tells theme initialization and analytics how an insert was triggered; the numeric values
        /// are explicit.
        /// </summary>
        public enum InsertKind
        {
            ToolboxDragAndDrop = 0,
            ToolboxDoubleClick = 1,
            AltDrag = 2,
            AltClick = 3,
            Other = 4,
            ImageDrop = 5,
            ImageFromStoryboard = 6,
        }
        #endregion

        #region Members

        /// <summary>
        ///     The Log reference for the type.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ViewDesignSurface));
        /// <summary>
        /// Handed to the base class by CreateStructureBuilder; its BehindLayer hosts the canvas
        /// properties panel and receives the mouse-move tracking used to switch its hit testing.
        /// </summary>
        private readonly ViewVisualStructureBuilder _builder;
        /// <summary>
        /// Assigned in OnInitialized and set back to null in Dispose; PositionCanvasProperties
        /// checks for null before using it.
        /// </summary>
        private ViewDesignerServices _services;
        /// <summary>
        /// Cascade point for positioned inserts, kept in the same space as Viewport. It starts at
        /// (10,10) and moves 10 right and 10 down after each insert, so repeated inserts step
        /// diagonally instead of stacking.
        /// </summary>
        private Point _lastInsertedPosition;

        private View _view;

        /// <summary>
        /// Created only in Initialize, when chromes are unsupported or the view is a ScreenPart;
        /// otherwise it stays null and PositionCanvasProperties returns without doing anything.
        /// </summary>
        private CanvasProperties _canvasProperties;

        #endregion //Members

        #region Additional class

        /// <summary>
        /// Restores selections on undo/redo, accepting only the controls
        /// that belong to the active layer.
        /// </summary>
        private class ViewUndoRedoSelectionManager : UndoRedoSelectionManager
        {

            private readonly ViewDesignerServices _services;

            private ViewUndoRedoSelectionManager(ViewDesignerServices services)
                : base(services)
            {
                _services = services;
            }

            /// <summary>
            /// The constructor is private, so this static method is the way to create the manager;
            /// it builds one and registers it with the given services in a single step.
            /// </summary>
            public static void Register(ViewDesignerServices services)
            {
                new ViewUndoRedoSelectionManager(services).Register();
            }

            /// <summary>
            /// Objects that are not controls always pass; a control passes only when its OwnerLayer
            /// is the layer that is active at the moment the check runs.
            /// </summary>
            protected override bool IsSelectable(DataObject dataObject)
            {
                var control = dataObject as Control;
                return control == null || control.OwnerLayer == _services.LayerManager.ActiveLayer;
            }

        }

        #endregion //Additional class

        #region Constructor
        /// <summary>
        /// Cascade step and starting margin, in pixels, for positioned inserts.
        /// </summary>
        private const int InsertXOffset = 10;
        private const int InsertYOffset = 10;
        /// <summary>
        /// Upper limit, as a percentage, for CalculateZoomToFitControl.
        /// </summary>
        private const int MaximumZoomToFitFactor = 200;
        /// <summary>
        /// Bit masks tested against metadata.ResizeDirection when a new control gets its first
        /// bounds: a nonzero (ResizeDirection &amp; 3) lets the requested width be used, and a
        /// nonzero (ResizeDirection &amp; 12) lets the requested height be used.
        /// </summary>
        private const int WidthResizeDirections = 3;
        private const int HeightResizeDirections = 12;

        /// <summary>
        /// Initializes a new instance of the ViewDesignSurface class.
        /// </summary>
        public ViewDesignSurface()
            :this(new ViewVisualStructureBuilder(), null, null)
        {
        }

        /// <summary>
        /// Each shorter constructor creates a fresh ViewVisualStructureBuilder and passes null for
        /// any input manager or profiler it does not take.
        /// </summary>
        public ViewDesignSurface(IInputManager inputManager)
            : this(new ViewVisualStructureBuilder(), inputManager, null)
        {
        }

        public ViewDesignSurface(IInputManager inputManager, IProfiler profiler)
            : this(new ViewVisualStructureBuilder(), inputManager, profiler)
        {
        }

        /// <summary>
        /// Does not create services; OnInitialized does that later. Here the cascade starts at
        /// (10,10), toolbox default metadata is turned on, and Home/End key presses are suppressed.
        /// </summary>
        public ViewDesignSurface(ViewVisualStructureBuilder visualStructureBuilder, IInputManager inputManager, IProfiler profiler)
            : base(inputManager, profiler)
        {
            _builder = visualStructureBuilder;
            _lastInsertedPosition = new Point(InsertXOffset, InsertYOffset);
            this.UseToolboxDefaultMetadata = true;

            KeyDown += ViewDesignSurfaceKeyDown;
        }

        #endregion

        #region AutomationProperties

        /// <summary>
        /// Written by InsertInitializedControlPrivate for every control it places, including each
        /// part of a composite, so after a composite insert it holds the last part processed.
        /// </summary>
        public Control LastInsertedControl { get; set; }
        #endregion //Automation properties

        #region Properties

        public CanvasProperties CanvasProperties
        {
            get { return _canvasProperties; }
        }

        public ViewDesignerServices Services
        {
            get
            {
                return _services;
            }
        }

        public Size CanvasSize
        {
            get
            {
                if (View == null || View.Content == null)
                {
                    return Size.Empty;
                }

                return new Size(View.Content.Width, View.Content.Height);
            }
        }

        public Scene CurrentScene
        {
            get { return _services.SceneEditorServices.CurrentScene; }
        }

        public View View
        {
            get { return _view; }
            protected set { _view = value; }
        }

        public bool UseToolboxDefaultMetadata
        {
            get; set;
        }

        /// <summary>
        /// Looked up from the container on every access, not stored.
        /// </summary>
        internal PackManager PackManager
        {
            get { return Container.GetExportedValue<PackManager>(); }
        }
        #endregion //Properties


        #region Methods

        #region Public Methods

        /// <summary>
        /// Binds the surface to a view. The services are pointed at this surface first. Then
        /// undo/redo, the main tool, tree and item editing services, rendering, the ignore rule and
        /// the scene editor are set up. The default scene is opened next. Only at the end are the
        /// viewport panned and the canvas properties panel placed, and both of those read the
        /// active content.
        /// </summary>
        public virtual void Initialize(DataRenderer renderer, FrameworkElement renderOwner, View view)
        {
            //Clear the DataContext to avoid the databinding
            DataContext = null;
            _view = view;

            //Required services
            Services.SetSurface(this);

            //Undo-Redo
            Services.UndoRedoServices.ConfigureUndoManagerFor(_view);

            //Set the main tool active
            Services.ToolServices.ActivateTool(Services.MainTool, false);

            //Activate tree services
            Container.GetExportedValue<TreeServices>().Register();
            Container.GetExportedValue<ItemEditingServices>().Register();

            //Renderer
            RenderManager.ConfigureRenderer(renderer, renderOwner);

            //Items
            ModelItems = new System.Collections.ObjectModel.ObservableCollection<DataObject>();

            //Set the Ignore predicate
            Services.ModelViewServices.SetIgnorePredicate(
                (dataObject, uiElement) => DesignMetadata.GetIgnore(dataObject));

            //Initialize view services
            Services.SceneEditorServices.Initialize();

            //Configure services
            ContainerEditServices.RootContainerUndoManager.Register(_services);
            // Registers the nested selection manager, which limits selections restored by
            // undo/redo to controls on the active layer.
            ViewUndoRedoSelectionManager.Register(_services);
            UndoRedoDirectManipulationManager.Register(_services);
            UndoRedoPolylineEditionManager.Register(_services, _services.ContainerServices.GetExportedValue<PolylineEditionAdornerProvider>());

            Services.SceneEditorServices.EditScene(_view.DefaultScene);

            // The canvas properties panel lives in the builder's behind layer. Its MouseMove
            // subscription starts the alternation between BehindLayerMouseMove and
            // ViewDesignSurfaceMouseMove.
            if (!Features.SupportsChromes() || view is ScreenPart)
            {
                _canvasProperties = new CanvasProperties {DataContext = Container.GetExportedValue<ViewportPropertiesViewModel>()};
                _builder.BehindLayer.Children.Add(_canvasProperties);
                _builder.BehindLayer.MouseMove += BehindLayerMouseMove;
            }

            // Subscribed after the panel may have been created, so every later viewport change
            // repositions it and refreshes the clip.
            ViewportChanged += SurfaceViewportChanged;
            Services.RaiseInitialized();

            // PanToTopAndCenter returns early when ActualWidth is 0 or there is no active content,
            // and PositionCanvasProperties returns early without a panel or content, so both can
            // be no-ops on a surface that has not been laid out yet.
            PanToTopAndCenter();
            PositionCanvasProperties();
        }

        /// <summary>
        /// Focuses the surface first, then replaces the whole selection with exactly the given
        /// objects.
        /// </summary>
        public void Select(params DataObject[] control)
        {
            FocusDesignSurface();
            Services.SelectionServices.SelectOnly(control);
        }

        /// <summary>
        /// Cascades toolbox double-click inserts from the viewport's top-left corner. With
        /// resetLastPosition, the start is the viewport origin plus 10 on each axis, but never less
        /// than 10. If the stored point has left the viewport, it restarts at the viewport origin
        /// plus 10. The point is converted to model-layer space before insertion, then steps 10
        /// right and 10 down. Example: a viewport at (-50, 200) with reset gives (10, 210), and the
        /// following insert uses (20, 220).
        /// </summary>
        public void InsertAutopositionedControl(Control control, bool selectItem, bool resetLastPosition)
        {
            if (resetLastPosition)
            {
                _lastInsertedPosition = new Point(Math.Max(Viewport.Left + InsertXOffset, InsertXOffset), Math.Max(Viewport.Top + InsertYOffset, InsertYOffset));
            }

            if (!Viewport.Contains(_lastInsertedPosition))
            {
                _lastInsertedPosition = new Point(Viewport.Left + InsertXOffset, Viewport.Top + InsertYOffset);
            }
            // Uses the element-to-model-view transform of the root container's visual to map the
            // cascade point into the model-layer coordinates that InsertControl takes.
            var mvToElMatrix = _services.LayerServices.ElementToModelViewTransformation(_services.ToVisual(_services.GetRootContainer().Control));
            var modelPosition = mvToElMatrix.Transform(_lastInsertedPosition);

            InsertControl(control, selectItem, modelPosition, InsertKind.ToolboxDoubleClick);

            _lastInsertedPosition.X = _lastInsertedPosition.X + InsertXOffset;
            _lastInsertedPosition.Y = _lastInsertedPosition.Y + InsertYOffset;
        }

        /// <summary>
        /// Follows the same cascade as InsertAutopositionedControl, with these differences: a reset
        /// uses the caller's offsets, the kind comes from the caller, and the point goes to
        /// InsertControl without any transform. Recovery when the point is out of view, and the
        /// step after each insert, still use the fixed 10-pixel offsets. Example: offsets (30, 40)
        /// and a viewport at (100, 0) give (130, 40) on reset, then (140, 50).
        /// </summary>
        public void InsertPositionedControl(Control control, int insertXOffset, int insertYOffset, bool selectItem, bool resetLastPosition, InsertKind kind)
        {
            if (resetLastPosition)
            {
                _lastInsertedPosition = new Point(Math.Max(Viewport.Left + insertXOffset, insertXOffset), Math.Max(Viewport.Top + insertYOffset, insertYOffset));
            }

            if (!Viewport.Contains(_lastInsertedPosition))
            {
                _lastInsertedPosition = new Point(Viewport.Left + InsertXOffset, Viewport.Top + InsertYOffset);
            }

            InsertControl(control, selectItem, _lastInsertedPosition, kind);

            _lastInsertedPosition.X = _lastInsertedPosition.X + InsertXOffset;
            _lastInsertedPosition.Y = _lastInsertedPosition.Y + InsertYOffset;
        }

        /// <summary>
        /// Loads the metadata defaults before delegating with theme initialization enabled; a width
        /// or height of NaN means the metadata size is used.
        /// </summary>
        public void InsertControl(Control control, bool selectItem, Point modelLayerPosition, InsertKind kind, double width = double.NaN, double height = double.NaN, FrameworkElement visualRepresentation = null, bool duringInteractiveCreation = false, bool alreadyInsideTransaction = false)
        {
            var metadata = Services.ControlDesignServices.GetMetadata(control);

            // It's necessary to call LoadDefault, as the imageDropping behavior needs it in order to update the control created.
            // Otherwise, the Bounds will be empty, it won't be a CompositeControl, etc.
            metadata.LoadDefault(control, duringInteractiveCreation);
            InsertInitializedControl(
                control,
                selectItem,
                modelLayerPosition,
                kind,
                width, height,
                visualRepresentation,
                duringInteractiveCreation,
                alreadyInsideTransaction);

        }

        /// <summary>
        /// Resolves the size first (NaN falls back to the metadata size), then branches on
        /// CompositeControl. A composite is themed as a whole. Each of its Models is then inserted
        /// at modelLayerPosition plus its own X/Y, with its own size, into a single container, all
        /// inside one "Add" transaction unless the caller already holds one. Any other control is
        /// themed, may get a different size back, and is inserted directly. With
        /// performInitialization false, the theming step is skipped.
        /// </summary>
        public void InsertInitializedControl(Control control, bool selectItem, Point modelLayerPosition, InsertKind kind, double width = double.NaN, double height = double.NaN, FrameworkElement visualRepresentation = null, bool duringInteractiveCreation = false, bool alreadyInsideTransaction = false, bool performInitialization = true)
        {
            var compositeModel = control as CompositeControl;
            var metadata = Services.ControlDesignServices.GetMetadata(control);
            var widthToUse = double.IsNaN(width) ? metadata.Width : width;
            var heightToUse = double.IsNaN(height) ? metadata.Height : height;

            var canvasDimensions = Services.SceneEditorServices.CurrentView.Content.Viewbox.ActualSize;
            if (compositeModel != null)
            {
                if (performInitialization)
                {
                    Services.CurrentThemeServices.InitializeControl(control,
                        new Size(widthToUse, heightToUse),
                        Services.View.Device,
                        canvasDimensions,
                        kind);
                }

                // Starts with every part of the composite but not the composite itself; parts that
                // get unpacked are swapped for their pieces below, so the final selection matches
                // what was actually added.
                var toSelect = new List<Control>();
                toSelect.AddRange(compositeModel.Models);

                // Runs either in a new "Add" transaction or directly in the caller's transaction,
                // so all parts land in the same undo step.
                Action insertCallback = delegate
                {
                    //Calculate the container below
                    var containerBelow = Services.GetTargetContainerBelow(visualRepresentation, metadata, control);

                    // The target container is found once above and shared by all parts. Each part
                    // gets its metadata defaults and theme colors, then is placed at the composite
                    // origin plus its CompositeControl offset; for example, origin (100,50) with
                    // offset (8,4) puts the part at (108,54).
                    foreach (var insert in compositeModel.Models)
                    {
                        var insertMetadata = Services.ControlDesignServices.GetMetadata(insert);
                        insertMetadata.LoadDefault(insert, duringInteractiveCreation);

                        Services.CurrentThemeServices.SetDefaultColors(insert);

                        var pos = new Point(
                            modelLayerPosition.X + CompositeControl.GetX(insert),
                            modelLayerPosition.Y + CompositeControl.GetY(insert)
                            );

                        // Only while a group is being edited, RemoveChildGroups may split this
                        // part into separate pieces; a null or empty result means the part itself
                        // is inserted.
                        var unpackedControls = Services.GroupingServices.CurrentEditingGroup == null
                            ? null
                            : Services.GroupingServices.RemoveChildGroups(insert, Services.GroupingServices.CurrentEditingGroup);

                        if (unpackedControls != null && unpackedControls.Count > 0)
                        {
                            // We remove the parent group, since we're going to insert the parts of it
                            // because they're groups themselves and are inside the parent they should not be in
                            foreach (var unpacked in unpackedControls)
                            {
                                // Each piece keeps its offset within the part: its bounds'
                                // Left/Top are added to the part position and its bounds' size is
                                // reused. For example, a part at (108,54) with piece bounds
                                // (5,6,20,10) inserts at (113,60) with size 20x10.
                                var bbnd = BoundsHelper.GetBounds(unpacked);
                                var upPos = new Point(pos.X + bbnd.Left, pos.Y + bbnd.Top);
                                var upW = bbnd.Width;
                                var upH = bbnd.Height;
                                InsertInitializedControlPrivate(unpacked, false, upPos, kind,
                                                                upW, upH,
                                                                visualRepresentation: visualRepresentation,
                                                                alreadyInsideTransaction: true,
                                                                inContainer: containerBelow);
                            }
                            toSelect.Remove(insert);
                            toSelect.AddRange(unpackedControls);
                        }
                        else
                        {
                            // Parts use the width and height stored on the composite for each
                            // model, not their metadata size.
                            InsertInitializedControlPrivate(insert, false, pos, kind,
                                                            CompositeControl.GetWidth(insert),
                                                            CompositeControl.GetHeight(insert),
                                                            visualRepresentation: visualRepresentation,
                                                            alreadyInsideTransaction: true,
                                                            inContainer: containerBelow);
                        }
                    }
                };

                if (!alreadyInsideTransaction)
                {
                    Services.ExecuteInsideTransaction("Add", insertCallback);
                }
                else
                {
                    insertCallback.Invoke();
                }

                // The selection covers the inserted parts, or their unpacked pieces, as one set;
                // the composite object itself is never selected.
                if (selectItem)
                {
                    Services.SelectionServices.SelectOnly(toSelect);
                    // Open bug in Silverlight: http://connect.microsoft.com/VisualStudio/feedback/details/600806/selecting-ellipsecontrol-other-the-first-composite-control-child-in-silverlight-4
                    FocusDesignSurface();
                }
            }
            else
            {
                // When theming runs, the size it returns replaces the requested one; when it is
                // skipped, the resolved size is used as it is.
                var sizeToUse = new Size(widthToUse, heightToUse);

                if (performInitialization)
                {
                    sizeToUse = Services.CurrentThemeServices.InitializeControl(control,
                        new Size(widthToUse, heightToUse),
                        Services.View.Device,
                        canvasDimensions,
                        kind);
                }

                InsertInitializedControlPrivate(control, selectItem, modelLayerPosition, kind,
                                                sizeToUse.Width, sizeToUse.Height,
                                                visualRepresentation,
                                                alreadyInsideTransaction);
            }
        }

        /// <summary>
        /// Logs and tracks the insert, finds a container when none is given, and maps the
        /// model-layer position through the root container's visual into element coordinates. It
        /// then builds or updates the control's bounds, truncating position and size to int, and
        /// hands the control to InsertControlPrivate.
        /// </summary>
        private void InsertInitializedControlPrivate(Control control, bool selectItem, Point modelLayerPosition, InsertKind kind, double width = double.NaN, double height = double.NaN, FrameworkElement visualRepresentation = null, bool alreadyInsideTransaction = false, IContainer inContainer = null)
        {
            _Log.Debug("INSERT control {0} at {1} w:{2} h:{3} visual:{4} by:{5}",
                       control, modelLayerPosition, width, height, visualRepresentation != null, kind);

            // Analytics is recorded up front, before the container lookup and before the control
            // is added.
            TrackControlInsert(kind, control.GetDataType().Name);

            var metadata = Services.ControlDesignServices.GetMetadata(control);
            // Must not be null, but could be in certain circumstances (invalid toolbox state, etc)
            if (inContainer == null)
            {
                inContainer = Services.GetTargetContainerBelow(visualRepresentation, metadata, control);
            }

            var actualViewContent = Services.GetRootContainer().Control;
            var viewToVisual = Services.LayerServices.ModelViewToElementTransformation(Services.ToVisual(actualViewContent));
            Point position = viewToVisual.Transform(modelLayerPosition);

            double controlWidth = double.IsNaN(width) ? metadata.Width : width;
            double controlHeight = double.IsNaN(height) ? metadata.Height : height;
            Size controlSize = new Size(controlWidth, controlHeight);

            controlWidth = controlSize.Width;
            controlHeight = controlSize.Height;

            var currentBounds = BoundsHelper.GetBounds(control);
            // All-zero bounds mean the control has no bounds yet, so new ones are built. Position
            // is (0,0) for immovable controls. Width falls back to MinWidth when it is NaN or the
            // width mask finds no resize bit, and height does the same with MinHeight. Minimums
            // come from metadata, maximums are int.MaxValue, and the last two flags follow the
            // same test unless MustHaveFixedBounds. Example: a movable control at (15.7, 30.2)
            // with ResizeDirection 3, width 120 and height 40 gets bounds at (15, 30), 120 wide
            // and MinHeight tall.
            if (currentBounds.Top == 0 &&
                currentBounds.Left == 0 &&
                currentBounds.Width == 0 &&
                currentBounds.Height == 0)
            {
                currentBounds = Bounds.Create(
                metadata.IsMovable ? (int)position.X : 0,
                metadata.IsMovable ? (int)position.Y : 0,
                double.IsNaN(controlWidth) || ((int)metadata.ResizeDirection & WidthResizeDirections) == 0 ? metadata.MinWidth : (int)controlWidth,
                double.IsNaN(controlHeight) || ((int)metadata.ResizeDirection & HeightResizeDirections) == 0 ? metadata.MinHeight : (int)controlHeight,
                metadata.MinWidth, int.MaxValue,
                metadata.MinHeight, int.MaxValue,
                double.IsNaN(controlWidth) || (((int)metadata.ResizeDirection & WidthResizeDirections) == 0 && !metadata.MustHaveFixedBounds),
                double.IsNaN(controlHeight) || (((int)metadata.ResizeDirection & HeightResizeDirections) == 0 && !metadata.MustHaveFixedBounds));
            }
            else
            {
                // Existing bounds are moved to the new position (or to 0,0 if immovable) and
                // resized, keeping their current width or height wherever the requested value is
                // NaN.
                double controlWidthForBounds = double.IsNaN(width) ? currentBounds.Width : width;
                double controlHeightForBounds = double.IsNaN(height) ? currentBounds.Height : height;


                currentBounds = currentBounds.MoveTo(
                    metadata.IsMovable ?
                    (int)position.X : 0,
                    metadata.IsMovable ?
                    (int)position.Y : 0);
                currentBounds = currentBounds.ResizeTo((int)controlWidthForBounds, (int)controlHeightForBounds);
            }

            BoundsHelper.SetBounds(control, currentBounds);


            InsertControlPrivate(control, inContainer, selectItem, alreadyInsideTransaction);

            // For a ScreenPartInstance without a template, the actual add happens in a repository
            // load callback, so this can be set before the control is in any container.
            LastInsertedControl = control;
        }

        /// <summary>
        /// Returns the percentage zoom at which the control's bounds fill the real viewport size on
        /// the tighter axis, truncated to int and capped at 200. Example: a viewport of 800x600
        /// with bounds of 400x100 gives min(2, 6) × 100 = 200, and bounds of 1000x300 give min(0.8,
        /// 2) × 100 = 80.
        /// </summary>
        public int CalculateZoomToFitControl(Core control)
        {
            Bounds bounds = BoundsHelper.GetBounds(control);

            return Math.Min(MaximumZoomToFitFactor, (int)(Math.Min(ViewportRealSize.Width / bounds.Width, ViewportRealSize.Height / bounds.Height) * 100));
        }

        /// <summary>
        /// Maps the rectangle of the active content from the origin into element space. On each
        /// axis, the viewport is centered on half the content size if the content is smaller than
        /// the viewport, otherwise on half the viewport size minus 3. Example: content 300 wide in
        /// an 800-wide viewport gives X = 150, and 1200 wide gives X = 397. Does nothing when
        /// ActualWidth is 0 or there is no active content.
        /// </summary>
        public void PanToContent()
        {
            if (ActualWidth != 0.0)
            {
                var content = Services.LayerManager.ActiveContent;

                if (content == null)
                {
                    return;
                }

                var elementContentBounds = Services.LayerServices.ModelViewToElementTransformation(this).
                    TransformBounds(new Rect(0, 0, content.Width, content.Height));

                ViewportCenter = new Point(
                    elementContentBounds.Width < Viewport.Width ? elementContentBounds.Width / 2 : Viewport.Width / 2 - 3,
                    elementContentBounds.Height < Viewport.Height ? elementContentBounds.Height / 2 : Viewport.Height / 2 - 3
                    );
            }
        }

        /// <summary>
        /// Positions the viewport using margins of 45 at the top and 35 at the left. For a
        /// non-default device shown with chromes, the chrome's visual offset is added to these
        /// margins. Content bounds come from the viewbox when it has an explicit size, and
        /// otherwise from the tree's model bounds.
        /// </summary>
        public void PanToTopAndCenter()
        {
            if (ActualWidth != 0.0)
            {
                var content = Services.LayerManager.ActiveContent;

                if (content == null)
                {
                    return;
                }
                
                const int topOffset = 45;
                const int leftOffset = 35;

                var offsetTop = topOffset;
                var offsetLeft = leftOffset;

                if (!View.Device.IsDefault && Features.SupportsChromes())
                {
                    Point offset = Chrome.GetVisualOffset(View.CurrentDevice, View.Device.Orientation);
                    offsetTop += (int)offset.X;
                    offsetLeft += (int)offset.Y;
                }

                var contentBounds = content.Viewbox.Size.HasValue ?
                    new Rect(content.Viewbox.Offset.X, content.Viewbox.Offset.Y, content.Viewbox.Size.Value.Width, content.Viewbox.Size.Value.Height) :
                    _services.TreeServices.GetModelBounds(content);

                double xCenter;
                // Content that fits within the viewport together with the left margin is centered
                // on its own middle. Otherwise the center shifts so that the content's left edge
                // lands leftOffset inside the viewport. Example: viewport Left 0, width 1000,
                // center X 500, and content Left 0, width 1200: since 1235 ≥ 1000, xCenter = 500 +
                // (0 − 0 − 35) = 465.
                if (contentBounds.Width + offsetLeft < Viewport.Width)
                {
                    xCenter = contentBounds.Left + contentBounds.Width / 2;
                }
                else
                {
                    xCenter = ViewportCenter.X + (contentBounds.Left - Viewport.Left - offsetLeft);
                }

                // The fit test for height also reserves 35 extra pixels. Content that fits is
                // centered on the midpoint of its height plus the top margin. Example: Top 0,
                // height 400, offsetTop 45 and a viewport 800 high give 445 < 765, so yCenter =
                // 222.5.
                var yCenter = contentBounds.Height + offsetTop < Viewport.Height - 35 ?
                    contentBounds.Top + (contentBounds.Height + offsetTop) / 2 :
                    ViewportCenter.Y + (contentBounds.Top - Viewport.Top - offsetTop);

                ViewportCenter = new Point(xCenter, yCenter);
            }
        }

        /// <summary>
        /// Calls the base first and then drops the references; after this Services is null, so
        /// PositionCanvasProperties returns immediately.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _services = null;
            _canvasProperties = null;
            _view = null;
        }

        #endregion //Public Methods

        #region Protected Methods

        /// <summary>
        /// Metadata lookups for this surface are keyed by a ViewDesignerDependencies instance.
        /// </summary>
        protected override object GetMetadataKey()
        {
            return new ViewDesignerDependencies();
        }

        /// <summary>
        /// Returns the builder given to the constructor rather than creating a new one, so the
        /// BehindLayer used in this class is the one the base class builds with.
        /// </summary>
        protected override IVisualStructureBuilder CreateStructureBuilder()
        {
            return _builder;
        }

        /// <summary>
        /// Services are created here rather than in the constructor; everything that reads
        /// Services, including Initialize, needs this to have run first.
        /// </summary>
        protected override void OnInitialized()
        {
            _services = CreateServices();
        }

        /// <summary>
        /// Resolved from the container by default; it is virtual so a derived surface can supply
        /// its own services.
        /// </summary>
        protected virtual ViewDesignerServices CreateServices()
        {
            return Container.GetExportedValue<ViewDesignerServices>();
        }
        #endregion //Protected Methods

        #region Private and Internal Methods

        /// <summary>
        /// Only Home and End are marked handled; every other key passes through untouched.
        /// </summary>
        private static void ViewDesignSurfaceKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Home:
                case Key.End:
                    // Caretaking the snap to end of the design area.
                    e.Handled = true;
                    return;
                default:
                    break;
            }
        }

        /// <summary>
        /// Keeps the panel pinned to the content and clips the surface to the real viewport size,
        /// so nothing draws beyond it.
        /// </summary>
        private void SurfaceViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            PositionCanvasProperties();

            Clip = new RectangleGeometry
                              {
                                  Rect = new Rect(0.0, 0.0, e.ViewportRealSize.Width, e.ViewportRealSize.Height)
                              };
        }

        /// <summary>
        /// Pins the panel's bottom-left corner to the content's origin. The origin of the content
        /// visual is mapped into BehindLayer coordinates, the panel's Left is set there, and its
        /// Top is raised by the panel's ActualHeight, both truncated to int. Example: an origin at
        /// (120.6, 80.2) with a panel 24 high gives Left 120 and Top 56. Before the panel has been
        /// measured, its ActualHeight is 0 and it sits at the content's top.
        /// </summary>
        private void PositionCanvasProperties()
        {
            if (Services == null || Services.LayerManager.ActiveContent == null || _canvasProperties == null)
            {
                return;
            }

            var contentVisual = Services.ToVisual(Services.SceneEditorServices.SceneView.Content);
            Point topRightCorner = contentVisual.TransformToVisual(_builder.BehindLayer).Transform(new Point(0.0, 0.0));
            Canvas.SetLeft(_canvasProperties, (int)topRightCorner.X);
            Canvas.SetTop(_canvasProperties, (int)(topRightCorner.Y - _canvasProperties.ActualHeight));
        }
        /// <summary>
        /// When a visible model that is not a layer comes under the pointer, BehindLayer stops hit
        /// testing and this handler swaps itself for the surface's own MouseMove handler.
        /// </summary>
        private void BehindLayerMouseMove(object sender, MouseEventArgs e)
        {
            if (IsThereAVisibleControlAt(e))
            {
                // Trick to redirect mouse for mobile design outside area and still work with an adorner over it
                _builder.BehindLayer.IsHitTestVisible = false;

                // From now, we're watching mouse over surface, so, no need for watch BehindLayer
                _builder.BehindLayer.MouseMove -= BehindLayerMouseMove;
                MouseMove += ViewDesignSurfaceMouseMove;
            }
        }

        /// <summary>
        /// Reverse swap: when nothing visible is under the pointer, BehindLayer takes hit tests
        /// again and move tracking returns to it, so the two handlers alternate.
        /// </summary>
        private void ViewDesignSurfaceMouseMove(object sender, MouseEventArgs e)
        {
            if (!IsThereAVisibleControlAt(e))
            {
                _builder.BehindLayer.IsHitTestVisible = true;

                MouseMove -= ViewDesignSurfaceMouseMove;
                _builder.BehindLayer.MouseMove += BehindLayerMouseMove;
            }
        }

        /// <summary>
        /// Hit-tests models at the pointer position taken relative to the root. Hidden controls are
        /// skipped, and models that are not controls count as visible. Only the first hit is
        /// checked: null or a Layer counts as no visible control.
        /// </summary>
        private bool IsThereAVisibleControlAt(MouseEventArgs e)
        {
            Func<DataObject, bool> visibleControlsOnly = m =>
            {
                var c = m as Control;
                return c == null || c.IsVisible;
            };

            // We can use MouseMove event args since they're the same (Mouse.GetPosition doesn't return same event args)
            var model = Services.ModelViewServices.GetModelsAt(e.GetPosition(null), visibleControlsOnly).FirstOrDefault();
            // Do not return true when the control is a layer, since it could be that we're in an empty layer. At the beginning it should receive events to react properly.
            return model != null && !(model is Layer);
        }

        /// <summary>
        /// A ScreenPartInstance whose Template is null is sent to InsertCustomControl, which loads
        /// the template and then calls this method again. Selection, focus and the start of
        /// designing happen only when selectItem is true and AddChildTo returned a control.
        /// </summary>
        private void InsertControlPrivate(Control control, IContainer container, bool selectItem, bool alreadyInsideTransaction)
        {
            var customControl = control as ScreenPartInstance;
            if (customControl != null && customControl.Template == null)
            {
                InsertCustomControl(customControl, container, selectItem, alreadyInsideTransaction);
                return;
            }

            Action controlInsert = delegate
            {
                var newControl = Services.AddChildTo(container, control);

                if (!selectItem || newControl == null)
                {
                    return;
                }

                FocusDesignSurface();
                Services.SelectionServices.SelectOnly(control);
                Services.ControlDesignServices.StartDesigningNewControl(control, true);
            };

            if (!alreadyInsideTransaction)
            {
                Services.ExecuteInsideTransaction("Add", controlInsert);
            }
            else
            {
                controlInsert();
            }
        }

        /// <summary>
        /// Loads the referenced ScreenPart from the repository as tracked. On success it stores the
        /// part as the template and retries the insert with the same arguments; on failure the
        /// control is not inserted.
        /// </summary>
        private void InsertCustomControl(ScreenPartInstance screenPart, IContainer container, bool selectItem, bool alreadyInsideTransaction)
        {
            Services.RepositoryServices.Load(screenPart.TemplateReference, RepositoryOptions.Tracked, loadResult =>
            {
                if (loadResult.Succeeded)
                {
                    screenPart.Template = (ScreenPart)loadResult.Data.DataObject;
                    InsertControlPrivate(screenPart, container, selectItem, alreadyInsideTransaction);
                }
            });
        }
        /// <summary>
        /// Maps the insert kind to an analytics action and sends it labelled with the control type
        /// name; Other and ImageFromStoryboard have no action, so those inserts are not tracked.
        /// </summary>
        private void TrackControlInsert(InsertKind kind, string controlTypeName)
        {
            AnalyticsTracker.Action action = null;
            switch (kind)
            {
                case InsertKind.ToolboxDoubleClick:
                    action = AnalyticsTracker.AInsertToolboxDoubleClick;
                    break;
                case InsertKind.ToolboxDragAndDrop:
                    action = AnalyticsTracker.AInsertDragAndDrop;
                    break;
                case InsertKind.AltClick:
                    action = AnalyticsTracker.AInsertAltClick;
                    break;
                case InsertKind.AltDrag:
                    action = AnalyticsTracker.AInsertAltDrag;
                    break;
                case InsertKind.ImageDrop:
                    action = AnalyticsTracker.AInsertImageFileDrop;
                    break;
            }
            if (action != null)
            {
                AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CViewDesigner, action, controlTypeName);
            }
        }
        #endregion //Private and Internal Methods

        #endregion //Methods

    }
}
