/*
 * Acts as the central design-time service object for a view designer. It resolves most helper
 * services lazily from the container and caches them, and it exposes the layer manager's active
 * layer as the model root. On top of the tree, visual and selection services it implements
 * selection rules, hit testing, choosing a target container when controls are inserted or dragged,
 * z-order changes, arrow-key nudging and deletion. It also refreshes Image controls when image
 * files are created or deleted. SetSurface must run before anything that reads View,
 * EditedDocument or the zoom helpers. DeleteSelectedElements consumes and clears the shared
 * SelectedOnlyOnElementsAndLayers list, and Dispose detaches the image-change handler attached by
 * the constructor.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
    #region Using directives.
    /////////////////////////////////////
    //// System References.
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using Infragistics.Designers;
    using Infragistics.Designers.Features;
    using Infragistics.Designers.Services;
    using Infragistics.Designers.Tools;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Documents.Adorners;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Views.Adorners;
    using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
    using Infragistics.Prototypes.Documents.Views.Tools;
    using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.Services.FileSystem;
    using Infragistics.UX.Logging;
    #endregion

    /// <summary>
    /// Designer services for one edited view. Each instance owns its own layer manager and main
    /// tool, while the other helpers come from the container passed to the constructor.
    /// </summary>
    public class ViewDesignerServices : DesignerServices
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ViewDesignerServices));

        /// <summary>
        /// Owned tool returned by MainTool. IsEditingEnabled does not use this field; it activates
        /// the ViewsMainTool exported by the container.
        /// </summary>
        private readonly ViewsMainTool _mainTool = new ViewsMainTool();
        /// <summary>
        /// Created once in the constructor with this instance. It supplies ActiveLayer for
        /// ModelRoot, ActiveLayerView for RootVisual and the AnnotationsLayer used by selection and
        /// insertion.
        /// </summary>
        private readonly ModelLayerManager _layerManager;

        /// <summary>
        /// Nudge distances given to MoveElements by the arrow-key methods; they are negated for
        /// left and up, so a large step left moves by -10 on x.
        /// </summary>
        public const int SmallKeyMoveStep = 1;
        public const int LargeKeyMoveStep = 10;

        /// <summary>
        /// Starts true and changes only through the IsEditingEnabled setter, which also swaps the
        /// active tool.
        /// </summary>
        private bool _isEditingEnabled = true;
        /// <summary>
        /// Each service field below stays null until its property getter first asks the container,
        /// and the resolved instance is cached and reused on every later access.
        /// </summary>
        private TreeServices _treeServices;
        private SelectionAndPolylineAdornerProvider _selectionAdornerProvider;
        private SceneEditorServices _sceneEditorServices;
        private TemplateEditorServices _templateEditorServices;
        private IRendererServices _dataRenderServices;
        private AlignmentServices _alignmentServices;
        private TimelineOperationServices _timelineOperationServices;
        private TreeSelectionServices _treeSelectionServices;
        private TreeHelper _treeHelper;
        private GroupingServices _groupingServices;
        private ControlDesignServices _editInPlaceServices;
        private HighlightServices _highlightServices;
        private ItemEditingServices _itemEditingServices;
        private IImageServices _imageServices;
        private ScreenSizeServices _screenSizeServices;
        private EditActionsServices _editActionsServices;
        private PreviewServices _previewServices;
        private ContainerEditServices _containerEditServices;
        private PlatformServices _platformServices;
        private CompositeControlsServices _compositeControlsServices;
        private IViewDesignerShellServices _viewDesignerShellServices;
        private ControlInitializingServices _controlInitializingServices;
        private PageViewportServices _pageViewportServices;
        private CurrentThemeServices _currentThemeServices;
        private ScreenPartViewDesignerServices _screenPartServices;
        
        /// <summary>
        /// Resolves ImageServices immediately so the image-change handler can be attached, then
        /// registers this instance with the grouping and template-editor services.
        /// </summary>
        public ViewDesignerServices(IContainerServices containerServices)
            : base(containerServices)
        {
            this._isEditingEnabled = true;
            this._layerManager = new ModelLayerManager(this);

            // Dispose removes this handler only when _imageServices is non-null.
            this.ImageServices.ImageChanged += this.ImageServicesImageChanged;
            GroupingServices.Register(this);
            TemplateEditorServices.Register(this);
        }

        /// <summary>
        /// Reads through View to Surface, so it fails with a null reference until SetSurface has
        /// been called.
        /// </summary>
        public override DataObject EditedDocument
        {
            get { return this.View; }
        }

        /// <summary>
        /// Assigned only by SetSurface and null before that.
        /// </summary>
        public ViewDesignSurface Surface { get; private set; }

        public View View
        {
            get { return this.Surface.View; }
        }

        public ContainerEditServices ContainerEditServices
        {
            get { return this._containerEditServices ?? (this._containerEditServices = this.ContainerServices.GetExportedValue<ContainerEditServices>()); }
        }

        /// <summary>
        /// On first access LoadActions is called on the exported instance and its return value is
        /// cached, so later accesses do not run LoadActions again.
        /// </summary>
        public EditActionsServices EditActionsServices
        {
            get { return this._editActionsServices ?? (this._editActionsServices = this.ContainerServices.GetExportedValue<EditActionsServices>().LoadActions()); }
        }

        public PageViewportServices PageViewportServices
        {
            get { return this._pageViewportServices ?? (this._pageViewportServices = this.ContainerServices.GetExportedValue<PageViewportServices>()); }
        }

        public TreeServices TreeServices
        {
            get { return this._treeServices ?? (this._treeServices = this.ContainerServices.GetExportedValue<TreeServices>()); }
        }

        public IImageServices ImageServices
        {
            get { return this._imageServices ?? (this._imageServices = this.ContainerServices.GetExportedValue<IImageServices>()); }
        }

        public CompositeControlsServices CompositeControlsServices
        {
            get { return this._compositeControlsServices ?? (this._compositeControlsServices = this.ContainerServices.GetExportedValue<CompositeControlsServices>()); }
        }

        public ModelLayerManager LayerManager
        {
            get { return this._layerManager; }
        }

        public IViewDesignerShellServices ViewDesignerShellServices
        {
            get { return this._viewDesignerShellServices ?? (this._viewDesignerShellServices = this.ContainerServices.GetExportedValue<IViewDesignerShellServices>()); }
        }

        public IRendererServices RendererServices
        {
            get { return this._dataRenderServices ?? (this._dataRenderServices = this.ContainerServices.GetExportedValue<IRendererServices>()); }
        }

        public ItemEditingServices ItemEditingServices
        {
            get { return this._itemEditingServices ?? (this._itemEditingServices = this.ContainerServices.GetExportedValue<ItemEditingServices>()); }
        }

        public TreeHelper TreeHelper
        {
            get { return this._treeHelper ?? (this._treeHelper = this.ContainerServices.GetExportedValue<TreeHelper>()); }
        }

        public GroupingServices GroupingServices
        {
            get { return this._groupingServices ?? (this._groupingServices = this.ContainerServices.GetExportedValue<GroupingServices>()); }
        }

        public ScreenPartViewDesignerServices ScreenPartServices
        {
            get { return this._screenPartServices ?? (this._screenPartServices = this.ContainerServices.GetExportedValue<ScreenPartViewDesignerServices>()); }
        }

        public SceneEditorServices SceneEditorServices
        {
            get { return this._sceneEditorServices ?? (this._sceneEditorServices = this.ContainerServices.GetExportedValue<SceneEditorServices>()); }
        }

        public PlatformServices PlatformServices
        {
            get { return this._platformServices ?? (this._platformServices = this.ContainerServices.GetExportedValue<PlatformServices>()); }
        }

        public HighlightServices HighlightServices
        {
            get { return this._highlightServices ?? (this._highlightServices = this.ContainerServices.GetExportedValue<HighlightServices>()); }
        }

        public TemplateEditorServices TemplateEditorServices
        {
            get { return this._templateEditorServices ?? (this._templateEditorServices = this.ContainerServices.GetExportedValue<TemplateEditorServices>()); }
        }

        public TreeSelectionServices TreeSelectionServices
        {
            get { return this._treeSelectionServices ?? (this._treeSelectionServices = this.ContainerServices.GetExportedValue<TreeSelectionServices>()); }
        }

        /// <summary>
        /// Resolved from the container as the concrete SelectionAndPolylineAdornerProvider type and
        /// returned through the reusable-adorner interface.
        /// </summary>
        public override IReusableAdornerProvider SelectionAdornerProvider
        {
            get { return this._selectionAdornerProvider ?? (this._selectionAdornerProvider = this.ContainerServices.GetExportedValue<SelectionAndPolylineAdornerProvider>()); }
        }

        public AlignmentServices AlignmentServices
        {
            get { return this._alignmentServices ?? (this._alignmentServices = this.ContainerServices.GetExportedValue<AlignmentServices>()); }
        }
        
        public TimelineOperationServices TimelineOperationServices
        {
            get { return this._timelineOperationServices ?? (this._timelineOperationServices = this.ContainerServices.GetExportedValue<TimelineOperationServices>()); }
        }

        public PreviewServices PreviewServices
        {
            get { return this._previewServices ?? (this._previewServices = this.ContainerServices.GetExportedValue<PreviewServices>()); }
        }

        public override MainTool MainTool
        {
            get { return this._mainTool; }
        }

        /// <summary>
        /// Cached in _editInPlaceServices. Most metadata checks in this class (selectable, movable,
        /// deletable, annotation) go through this service.
        /// </summary>
        public override ControlDesignServices ControlDesignServices
        {
            get { return this._editInPlaceServices ?? (this._editInPlaceServices = this.ContainerServices.GetExportedValue<ControlDesignServices>()); }
        }

        /// <summary>
        /// Delegates to TreeServices, so Tree resolves that service on first use.
        /// </summary>
        public override DataObjectTree Tree
        {
            get { return this.TreeServices.Tree; }
        }

        public ScreenSizeServices ScreenSizeServices
        {
            get { return this._screenSizeServices ?? (this._screenSizeServices = this.ContainerServices.GetExportedValue<ScreenSizeServices>()); }
        }

        public CurrentThemeServices CurrentThemeServices
        {
            get { return this._currentThemeServices ?? (this._currentThemeServices = this.ContainerServices.GetExportedValue<CurrentThemeServices>()); }
        }

        public ControlInitializingServices ControlInitializingServices
        {
            get { return this._controlInitializingServices ?? (this._controlInitializingServices = this.ContainerServices.GetExportedValue<ControlInitializingServices>()); }
        }

        /// <summary>
        /// Follows whatever layer the layer manager reports as active, so content bounds and image
        /// refresh operate on the active layer only.
        /// </summary>
        public override DataObject ModelRoot
        {
            get { return LayerManager.ActiveLayer; }
        }

        /// <summary>
        /// IsVisualParent uses this visual as the point where its upward walk stops.
        /// </summary>
        public override System.Windows.UIElement RootVisual
        {
            get { return this.LayerManager.ActiveLayerView; }
        }

        /// <summary>
        /// Callers add to this list directly through the public property. DeleteSelectedElements
        /// deletes the deletable top-level entries first and then clears the list.
        /// </summary>
        private readonly List<DataObject> _selectedOnlyOnElementsAndLayers = new List<DataObject>();
        public List<DataObject> SelectedOnlyOnElementsAndLayers { get { return _selectedOnlyOnElementsAndLayers; } }

        /// <summary>
        /// Used to desactivate the ViewsMainTool and activate the ReadOnlyTool which replaces it.
        /// </summary>
        public bool IsEditingEnabled
        {
            get
            {
                return this._isEditingEnabled;
            }

            // Does nothing when the value is unchanged, so the tool is swapped and the event
            // raised only on a real transition.
            set
            {
                if (value != this._isEditingEnabled)
                {
                    this._isEditingEnabled = value;

                    // Both tools are fetched from the container each time rather than held in
                    // fields.
                    if (this._isEditingEnabled)
                        this.ToolServices.ActivateTool(this.ContainerServices.GetExportedValue<ViewsMainTool>());
                    else
                        this.ToolServices.ActivateTool(this.ContainerServices.GetExportedValue<ReadOnlyTool>());

                    // Raised after the new tool has been activated, so handlers see the new tool
                    // state.
                    if (this.IsEditingEnabledChanged != null)
                        this.IsEditingEnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Republishes base.ContainerServices as a public property of this class.
        /// </summary>
        public IContainerServices ContainerServices
        {
            get { return base.ContainerServices; }
        }
        
        /// <summary>
        /// The host gets a ViewContext whose LoadFile completes with null and whose OpenUrl does
        /// nothing.
        /// </summary>
        public ViewHost CreateDesignerHost()
        {
            return new ViewHost(new ViewContext(), ViewHost.DefaultErrorHandler);
        }       

        /// <summary>
        /// Clears the selection, then selects the selectable children of the current root
        /// container. The query is lazy and is only evaluated by Select, after UnselectAll has run.
        /// </summary>
        public override void SelectAll()
        {
            this.SelectionServices.UnselectAll();

            var children = this.GetRootContainer().Children.Cast<DataObject>().Where(this.IsSelectable);
            // When the user is editing at layer level rather than inside a group or container,
            // annotations are added too. Union drops an object that appears in both sequences.
            if (this.GetRootContainer() == this.LayerManager.ActiveLayer)
                children = children.Union(this.LayerManager.AnnotationsLayer.Children.Cast<DataObject>().Where(this.IsSelectable));

            this.SelectionServices.Select(children);
        }

        public override void SelectNone()
        {
            this.SelectionServices.UnselectAll();
        }

        public void SetSurface(ViewDesignSurface surface)
        {
            this.Surface = surface;
        }

        /// <summary>
        /// Handlers receive null rather than EventArgs.Empty as the event arguments.
        /// </summary>
        public void RaiseInitialized()
        {
            if (this.Initialized != null)
                this.Initialized(this, null);
        }

        /// <summary>
        /// Centers the viewport on the middle of the control's tree bounds; bounds at (100, 50)
        /// sized 200 by 80 give a center of (200, 90).
        /// </summary>
        public void PanToControlAction(DataObject control)
        {
            var ctrlBounds = this.Tree.GetBounds(control);
            this.ViewportServices.ViewportCenter = new Point(ctrlBounds.Left + ctrlBounds.Width / 2.0, ctrlBounds.Top + ctrlBounds.Height / 2.0);
        }

        public void ZoomToFitControlAction(DataObject control)
        {
            // If the fitting zoom is above the surface maximum, the maximum is raised first so the
            // computed value is the one applied.
            int newZoom = this.Surface.CalculateZoomToFitControl(control);
            if (this.Surface.ZoomMaximum < newZoom)
                this.Surface.ZoomMaximum = newZoom;

            // Panning happens after the zoom change so the centering uses the new zoom.
            this.ViewportServices.Zoom = newZoom;
            this.PanToControlAction(control);
        }

        /// <summary>
        /// Indicates whether, in this scenario, it is valid to insert the provided element as a child of the root container.
        /// </summary>
        public sealed override bool IsValidChild(DataObject obj)
        {
            // Only Control instances pass, and AddChild casts on that assumption.
            return obj is Control;
        }

        /// <summary>
        /// Adds a child control to the default container.
        /// </summary>
        public sealed override void AddChild(DataObject obj)
        {
            // Casts to Control, so a non-Control argument throws; callers check IsValidChild
            // first. The value returned by AddChildTo is discarded.
            this.AddChildTo(this.GetRootContainer(), (Control)obj);
        }

        /// <summary>
        /// Removes a child control.
        /// </summary>
        public sealed override bool OnRemoveChild(DataObject obj)
        {
            // The element is told about the user removal before it is detached, and this happens
            // even if the removal below then fails.
            var element = obj as ViewElement;
            if (element != null)
                element.OnUserRemove();

            // Returns false when the parent is not an IContainer or when the container's Remove
            // reports failure.
            var parent = this.GetParent(obj) as IContainer;
            return parent != null && parent.Remove((Control)obj);
        }

        public override void FocusDesignSurface()
        {
            this.Surface.FocusDesignSurface();
        }

        public override Rect GetContentBounds()
        {
            return this.Tree.GetBounds(ModelRoot);
        }

        /// <summary>
        /// Without chrome support the base bounds are used. Otherwise the bounds come from the
        /// viewbox of the current scene view: its offset gives the position and its actual size
        /// gives the extent.
        /// </summary>
        public override Rect GetContentViewportBounds()
        {
            if (!Activation.Features.SupportsChromes())
            {
                return base.GetContentViewportBounds();
            }

            var viewbox = this.SceneEditorServices.CurrentView.Content.Viewbox;
            Position offset = viewbox.Offset;
            return new Rect(offset.X, viewbox.Offset.Y, viewbox.ActualSize.Width, viewbox.ActualSize.Height);
        }

        /// <summary>
        /// This method uses the SceneEditorServices to update the view object if we are editing the first scene with the first keyframe.
        /// Otherwise, it sets the value of the element directly.
        /// </summary>
        /// <typeparam name="T">Type of the element to be updated.</typeparam>
        /// <param name="element">The element to update the value.</param>
        /// <param name="setter">The delegate that sets and animates the value.</param>
        public void SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe<T>(T element, Action<T> setter) where T : DataObject
        {
            if (this.IsEdittingFirstSceneAndKeyframe())
            {
                // Routes the change through the scene editor with the multi-select trigger enabled
                // and null for the third argument.
                this.SceneEditorServices.UpdateViewObject(element, setter, null, useMutiSelectAsTrigger: true);
            }
            else
            {
                setter(element);
            }
        }

        /// <summary>
        /// Checks if the current Screen and the current KeyFrame are the first ones.
        /// </summary>
        /// <returns>True if they are the first ones, otherwise false.</returns>
        public bool IsEdittingFirstSceneAndKeyframe()
        {
            // The key-frame check runs only when the current scene is the root scene, and First()
            // throws if that scene has no key frames.
            return this.SceneEditorServices.CurrentScene == this.SceneEditorServices.CurrentRootScene &&
                            this.SceneEditorServices.CurrentKeyFrame == this.SceneEditorServices.CurrentScene.KeyFrames.First();
        }

        /// <summary>
        /// Returns the union of the items' tree bounds. The extremes start inverted so the first
        /// item sets all four edges; items at (0,0,10,10) and (5,20,10,5) give a Rect at (0,0)
        /// sized 15 by 25.
        /// </summary>
        public Rect GetVisualBounds(
            IEnumerable<DataObject> items)
        {
            double minLeft = double.MaxValue;
            double minTop = double.MaxValue;
            double maxRight = double.MinValue;
            double maxBottom = double.MinValue;
            foreach (DataObject item in items)
            {
                var bounds = this.Tree.GetBounds(item);

                if (bounds.Left < minLeft)
                {
                    minLeft = bounds.Left;
                }

                if (bounds.Top < minTop)
                {
                    minTop = bounds.Top;
                }

                if (bounds.Right > maxRight)
                {
                    maxRight = bounds.Right;
                }

                if (bounds.Bottom > maxBottom)
                {
                    maxBottom = bounds.Bottom;
                }
            }

            return new Rect(minLeft, minTop, maxRight - minLeft, maxBottom - minTop);
        }

        /// <summary>
        /// Determines whether an element visual is entirely inside another element visual.
        /// </summary>
        /// <param name="outerVisual">The outer visual.</param>
        /// <param name="innerVisual">The inner visual.</param>
        public bool IsCoveredBy(
            FrameworkElement outerVisual,
            FrameworkElement innerVisual)
        {
            // The outer rectangle is taken in its own coordinates. Only the inner top-left corner
            // is mapped into those coordinates, and the inner width and height are used unchanged.
            Rect outerRect = new Rect(0, 0, outerVisual.ActualWidth, outerVisual.ActualHeight);
            GeneralTransform gt = innerVisual.TransformToVisual(outerVisual);
            Point posInner = gt.Transform(new Point(0, 0));
            Rect innerRect = new Rect(posInner.X, posInner.Y, innerVisual.ActualWidth, innerVisual.ActualHeight);

            return outerRect.Contains(innerRect);
        }

        /// <summary>
        /// Determines whether an element visual is entirely inside another element visual.
        /// </summary>
        /// <param name="outerControl">The outer control.</param>
        /// <param name="innerVisual">The inner visual.</param>
        public bool IsCoveredBy(DataObject outerControl, FrameworkElement innerVisual)
        {
            // The model is converted with ToVisual and cast to FrameworkElement, which throws if
            // its visual is not a FrameworkElement.
            return this.IsCoveredBy((FrameworkElement)this.ToVisual(outerControl), innerVisual);
        }

        /// <summary>
        /// Determines whether an element visual is entirely inside another element visual.
        /// </summary>
        /// <param name="outerControl">The outer control.</param>
        /// <param name="innerControl">The inner model.</param>
        public bool IsCoveredBy(DataObject outerControl, DataObject innerControl)
        {
            // Both models are mapped to their visuals before the geometric test.
            return this.IsCoveredBy((FrameworkElement)this.ToVisual(outerControl), (FrameworkElement)this.ToVisual(innerControl));
        }

        public bool SupportsScreenParts()
        {
            // Screen parts are offered only when the feature flag allows them and the edited view
            // is not itself a ScreenPart.
            return Activation.Features.SupportsScreenParts() && !(this.View is ScreenPart);
        }

        /// <summary>
        /// Determine whether control A or control B intersect or going to intersect in the place they are currently
        /// </summary>
        public bool Intersect(DataObject controlA, DataObject controlB)
        {
            // Both visuals must be FrameworkElements, because ActualWidth and ActualHeight are
            // read from them.
            FrameworkElement visualControlA = (FrameworkElement)this.ToVisual(controlA);
            FrameworkElement visualControlB = (FrameworkElement)this.ToVisual(controlB);

            Rect rect1 = new Rect(0, 0, visualControlA.ActualWidth, visualControlA.ActualHeight);
            // B's origin is mapped into A's coordinate space while B keeps its untransformed size,
            // and the final test relies on the DoIntersect extension.
            GeneralTransform gt = visualControlB.TransformToVisual(visualControlA);
            Point pos = gt.Transform(new Point(0, 0));
            Rect rect2 = new Rect(pos.X, pos.Y, visualControlB.ActualWidth, visualControlB.ActualHeight);

            return rect1.DoIntersect(rect2);
        }

        
        /// <summary>
        /// Walks up the visual tree from the model's own visual and maps each visual back to a
        /// model, so the model itself counts as its own ancestor.
        /// </summary>
        public bool IsVisualParent(DataObject model, DataObject ancestor)
        {
            DependencyObject visual = this.ToVisual(model);
            DataObject parentModel;
            do
            {
                // Each visual on the path is cast to UIElement before it is looked up.
                parentModel = this.ModelViewServices.GetModelFor((UIElement)visual);
                if (ancestor == parentModel)
                {
                    return true;
                }

                visual = VisualTreeHelper.GetParent(visual);
            }
            while (visual != null && visual != this.RootVisual);

            return false;
        }

        public Point GetShapeRelativeOrigin(Control shape)
        {
            // Position of the shape's parent control origin, measured in the active layer's visual
            // coordinates.
            return this.CalculateRelativePositionVector(shape.ParentControl, this.LayerManager.ActiveLayer);
        }

        /// <summary>
        /// Inserts a control into a container through the container's IContainerManager design
        /// peer. Returns the inserted control, or null when the control is refused or the container
        /// has no manager.
        /// </summary>
        public Control AddChildTo(IContainer container, Control control, bool translate = true, int? index = null)
        {
            var designMetadata = this.ControlDesignServices.GetMetadata(control);

            // An annotation that cannot live in the requested container is redirected to the
            // annotations layer. The index is dropped because it referred to the original
            // container.
            if (designMetadata.IsAnnotation && !control.CanMoveTo(container.Control) && container != this.LayerManager.AnnotationsLayer)
            {
                container = this.LayerManager.AnnotationsLayer;
                index = null;
            }
            
            // Templated items controls cannot be added while a template is being edited.
            if ((control is ITemplatedItemsControl) && this.TemplateEditorServices.IsEditingTemplate)
                return null;
            
            var containerManager = this.ControlDesignServices.GetDesignPeer<IContainerManager>(container.Control);
            if (containerManager != null)
            {
                // A control without a parent is treated as coming from the target container's
                // owner layer, so newly created controls still get a source for translation.
                var oldContainer = control.ParentContainer ?? container.Control.OwnerLayer;

                var oldContainerPermanentVisual = oldContainer != null ? this.ToVisual((ViewElement)oldContainer) as FrameworkElement : null;
                var newContainerPermanentVisual = this.ToVisual(container.Control) as FrameworkElement;

                // Coordinates are translated only when both the old and the new container visuals
                // exist and are loaded; otherwise Insert is told not to translate even if the
                // caller asked for it.
                bool translateWasNeededAndWasAbleToBePerformed =
                    oldContainerPermanentVisual != null &&
                    this.ModelViewServices.IsLoaded(oldContainerPermanentVisual) &&
                    newContainerPermanentVisual != null &&
                    this.ModelViewServices.IsLoaded(newContainerPermanentVisual);
                
                // Besides the control and the translate flag, Insert receives the current root
                // container, not the target container, and the optional index.
                return (Control)containerManager.Insert(
                    control,
                    this.GetRootContainer(),
                    translate && translateWasNeededAndWasAbleToBePerformed,
                    index);
            }

            return null;
        }

        public sealed override DataObject GetParent(DataObject target)
        {
            // Casts to ViewElement, so any other DataObject throws here.
            return ((ViewElement)target).ParentElement;
        }

        /// <summary>
        /// Gets the highest valid target container that could contain the specified element on the current mouse position.
        /// </summary>
        /// <returns>A valid target container</returns>
        public IContainer GetTargetContainerBelow(FrameworkElement visualRepresentation, IDesignMetadata metadata, ViewElement objectToMove)
        {
            // A null visual leaves the bounds empty, which makes the overload below return the
            // root container.
            var modelLayerBounds = System.Windows.Rect.Empty;
            if (visualRepresentation != null)
            {
                // Converts the visual's own rectangle into model-layer coordinates so the tree
                // search and the visual search share one frame.
                modelLayerBounds = this.LayerServices.ElementToModelViewTransformation(visualRepresentation).TransformBounds(
                    new System.Windows.Rect(0, 0, visualRepresentation.ActualWidth, visualRepresentation.ActualHeight));
            }

            return this.GetTargetContainerBelow(modelLayerBounds, metadata, objectToMove);
        }

        /// <summary>
        /// Gets the highest valid target container that could contain the specified element on the current mouse position.
        /// </summary>
        /// <returns>A valid target container</returns>
        public IContainer GetTargetContainerBelow(Rect modelLayerBounds, IDesignMetadata metadata, ViewElement objectToMove)
        {
            // Empty bounds, or metadata that forbids dropping onto containers, skip the search and
            // fall back to the root container.
            if (!modelLayerBounds.IsEmpty && metadata.CanDropOverContainer)
            {
                // The model-layer bounds are mapped back into root-visual coordinates for the
                // visual hit query.
                Rect bounds = this.LayerServices.ModelViewToElementTransformation(UIElementExtensions.RootVisual).TransformBounds(modelLayerBounds);

                // The moved element is excluded so it can never be chosen as its own target.
                var exclude = new[] { (DataObject)objectToMove };
                var targetContainers = new HashSet<IContainer>(
                    this.TreeServices.GetTargetContainersBelow(modelLayerBounds, this.LayerManager.ActiveContent, exclude));

                // Keeps only models that are both inside the bounds visually and among the
                // tree-level candidates, and takes the first one GetModelsIn returns.
                var containerVisual =
                    this.ModelViewServices.GetModelsIn(bounds,
                              element => targetContainers.Contains(element as IContainer))
                        .FirstOrDefault();

                var topmostContainer = (IContainer)containerVisual;
                var rootContainer = this.GetRootContainer();

                return this.ChooseContainerForElement(objectToMove, topmostContainer, rootContainer);
            }

            return this.GetRootContainer();
        }

        /// <summary>
        /// Tries the hit container first, then the root container, then the annotations layer,
        /// accepting the first one the element can move to. Returns null when none accepts it.
        /// </summary>
        private IContainer ChooseContainerForElement(
            ViewElement element,
            IContainer topmostContainer,
            IContainer rootContainer)
        {
            if (topmostContainer != null && element.CanMoveTo(topmostContainer.Control))
            {
                return topmostContainer;
            }
            else if (element.CanMoveTo(rootContainer.Control))
            {
                return rootContainer;
            }
            else if (element.CanMoveTo(this.LayerManager.AnnotationsLayer))
            {
                return this.LayerManager.AnnotationsLayer;
            }

            return null;
        }

        /// <summary>
        /// Z-order entry points. Each one groups the elements by parent and applies its reordering
        /// routine to each parent panel; BringToFront and BringForward use SendToFrontInternal and
        /// SendForwardInternal.
        /// </summary>
        public sealed override void SendToBack(ICollection<DataObject> elements)
        {
            this.UpdateZOrder(elements, SendToBackInternal);
        }

        public sealed override void SendBackward(ICollection<DataObject> elements)
        {
            this.UpdateZOrder(elements, SendBackwardInternal);
        }

        public sealed override void BringToFront(ICollection<DataObject> elements)
        {
            this.UpdateZOrder(elements, SendToFrontInternal);
        }

        public sealed override void BringForward(ICollection<DataObject> elements)
        {
            this.UpdateZOrder(elements, SendForwardInternal);
        }

        /// <summary>
        /// Returns null without grouping when the grouping service reports that the set cannot be
        /// grouped.
        /// </summary>
        public sealed override Group Group(HashSet<DataObject> elements)
        {
            if (this.GroupingServices.GroupEnabled(elements))
            {
                return this.GroupingServices.Group(elements);
            }

            return null;
        }

        public sealed override void Ungroup(IEnumerable<DataObject> elements)
        {
            this.GroupingServices.Ungroup(elements);
        }

        public override IEnumerable<DataObject> InOrderTraversal(IEnumerable<DataObject> items)
        {
            return this.TreeHelper.InOrderTraversal(items);
        }

        /// <summary>
        /// Deletes the contents of SelectedOnlyOnElementsAndLayers first, then the top-level
        /// elements of the current selection.
        /// </summary>
        public override void DeleteSelectedElements()
        {
            _Log.Debug("Delete on: {0}", this.SelectionServices.Selection.ToStringList(','));

            DeleteElementsAndLayersSelectedElements();
            // The top-level elements are copied to an array before UnselectAll, because clearing
            // the selection changes the collection they came from.
            var reverse = this.TreeHelper.GetTopLevelElements(this.SelectionServices.Selection).ToArray();
            this.SelectionServices.UnselectAll();

            for (int i = 0; i < reverse.Length; ++i)
            {
                var element = reverse[i];
                var design = this.ControlDesignServices.GetMetadata(element);
                
                // Elements that cannot be deleted are selected again, so after the call the
                // selection holds exactly the survivors.
                if (!design.IsDeletable)
                {
                    this.SelectionServices.Select(element);
                    continue;
                }

                this.RemoveChild(element);
            }
        }

        /// <summary>
        /// Moves the given children to the top of the panel's z-order while keeping their relative
        /// order. The children are sorted by current index, and any that already form an ordered
        /// run at the end of the panel are left in place.
        /// </summary>
        private static void SendToFrontInternal(IList<Control> controls, Panel parent)
        {
            var elements = controls.OrderBy(item => parent.Children.IndexOf(item)).ToArray();

            int replacementIndex = elements.Length - 1;
            int copyToIndex = parent.Children.Count - 1;
            while (replacementIndex >= 0)
            {
                if (parent.Children[copyToIndex] != elements[replacementIndex])
                {
                    break;
                }

                --replacementIndex;
                --copyToIndex;
            }

            // For children [A,B,C,D,E] with B and E selected, E is already last, so only B is
            // removed and reinserted just below E, giving [A,C,D,B,E].
            if (replacementIndex >= 0)
            {
                int skippedRightSideCount = parent.Children.Count - (copyToIndex + 1);
                parent.Children.RemoveRange(elements, 0, replacementIndex + 1);
                parent.Children.InsertRange(parent.Children.Count - skippedRightSideCount, elements, 0, replacementIndex + 1);
            }
        }

        /// <summary>
        /// Mirror of SendToFrontInternal: a leading run of selected children already at the bottom
        /// in order is kept, and the remaining selected children are moved right after it. For
        /// [A,B,C,D] with A and C selected, the result is [A,C,B,D].
        /// </summary>
        private static void SendToBackInternal(IList<Control> controls, Panel parent)
        {
            var elements = controls.OrderBy(item => parent.Children.IndexOf(item)).ToArray();

            int firstChangedIndex = 0;
            for (; firstChangedIndex < elements.Length; ++firstChangedIndex)
            {
                if (elements[firstChangedIndex] != parent.Children[firstChangedIndex])
                {
                    break;
                }
            }

            if (firstChangedIndex < elements.Length)
            {
                parent.Children.RemoveRange(elements, firstChangedIndex);
                parent.Children.InsertRange(firstChangedIndex, elements, firstChangedIndex);
            }
        }

        /// <summary>
        /// Unlike the main delete loop, non-deletable entries here are skipped without being
        /// reselected. The list is cleared whether or not anything was removed.
        /// </summary>
        private void DeleteElementsAndLayersSelectedElements()
        {
            var reverse = this.TreeHelper.GetTopLevelElements(new HashSet<DataObject>(SelectedOnlyOnElementsAndLayers)).ToArray();
            foreach (var element in reverse)
            {
                var design = this.ControlDesignServices.GetMetadata(element);

                if (!design.IsDeletable) continue;

                this.RemoveChild(element);
            }
            SelectedOnlyOnElementsAndLayers.Clear();
        }

        private void UpdateZOrder(ICollection<DataObject> elements, Action<IList<Control>, Panel> zOrderAction)
        {
            // An empty collection is a no-op and never reaches GroupByParent.
            if (elements.Count == 0)
            {
                return;
            }

            var grouped = this.TreeHelper.GroupByParent(elements);

            foreach (var group in grouped)
            {
                // Each group's parent panel is taken from the first element's ParentControl, which
                // assumes every element in the group shares that parent and that the parent is a
                // Panel.
                zOrderAction(group, (Panel)group[0].ParentControl);
            }
        }

        /// <summary>
        /// Raises each contiguous run of selected children by one place. It scans from bottom to
        /// top; on the first selected child it skips to the first unselected child above the run
        /// and moves that child down to the run's start. A run that already reaches the top stops
        /// the scan.
        /// </summary>
        private static void SendForwardInternal(IList<Control> elements, Panel parent)
        {
            var indexes = new HashSet<DataObject>(elements);

            // The last index is never scanned, because a child there has nothing above it to swap
            // with.
            for (int insertPosition = 0; insertPosition < parent.Children.Count - 1 && indexes.Count > 0; ++insertPosition)
            {
                var possiblySelectedElement = parent.Children[insertPosition];
                if (indexes.Remove(possiblySelectedElement))
                {
                    int i = insertPosition + 1;
                    for (; i < parent.Children.Count; ++i)
                    {
                        if (!indexes.Remove(parent.Children[i]))
                        {
                            break;
                        }
                    }

                    if (i == parent.Children.Count)
                    {
                        break;
                    }

                    // For [A,B,C,D] with B selected, C is moved to index 1, giving [A,C,B,D]; with
                    // C and D selected, the run reaches the top and nothing moves.
                    var elementToMoveUp = parent.Children[i];
                    parent.Children.RemoveAt(i);
                    parent.Children.Insert(insertPosition, elementToMoveUp);
                }
            }
        }

        /// <summary>
        /// Mirror of SendForwardInternal, scanning from top to bottom and moving the first
        /// unselected child below each selected run up to the run's top index. For [A,B,C,D] with C
        /// selected, B moves to index 2, giving [A,C,B,D].
        /// </summary>
        private static void SendBackwardInternal(IList<Control> elements, Panel parent)
        {
            var indexes = new HashSet<DataObject>(elements);

            for (int insertPosition = parent.Children.Count - 1; insertPosition > 0 && indexes.Count > 0; --insertPosition)
            {
                var possiblySelectedElement = parent.Children[insertPosition];
                if (indexes.Remove(possiblySelectedElement))
                {
                    int i = insertPosition - 1;
                    for (; i >= 0; --i)
                    {
                        if (!indexes.Remove(parent.Children[i]))
                        {
                            break;
                        }
                    }

                    if (i < 0)
                    {
                        break;
                    }

                    var elementToMoveDown = parent.Children[i];
                    parent.Children.RemoveAt(i);
                    parent.Children.Insert(insertPosition, elementToMoveDown);
                }
            }
        }

        public sealed override void MoveDown(HashSet<DataObject> selection, bool smallStep)
        {
            // The y axis grows downward, so down uses a positive dy and up a negative one.
            this.MoveElements(selection, 0, smallStep ? SmallKeyMoveStep : LargeKeyMoveStep, Direction.Down);
        }

        public sealed override void MoveRight(HashSet<DataObject> selection, bool smallStep)
        {
            this.MoveElements(selection, smallStep ? SmallKeyMoveStep : LargeKeyMoveStep, 0, Direction.Right);
        }

        public sealed override void MoveLeft(HashSet<DataObject> selection, bool smallStep)
        {
            this.MoveElements(selection, smallStep ? -SmallKeyMoveStep : -LargeKeyMoveStep, 0, Direction.Left);
        }

        public sealed override void MoveUp(HashSet<DataObject> selection, bool smallStep)
        {
            this.MoveElements(selection, 0, smallStep ? -SmallKeyMoveStep : -LargeKeyMoveStep, Direction.Up);
        }

        /// <summary>
        /// Moves either all the top-level elements or none: a single non-movable element cancels
        /// the whole nudge.
        /// </summary>
        private void MoveElements(
            HashSet<DataObject> elements,
            int dx,
            int dy,
            Direction direction)
        {
            var reverse = this.TreeHelper.GetTopLevelElements(elements).ToArray();

            if (!reverse.All(e => this.ControlDesignServices.GetMetadata(e).IsMovable))
            {
                return;
            }

            foreach (var element in reverse)
            {
                // The element's own bounds are shifted and written back, while the tree bounds are
                // shifted separately only to feed TranslateToCover.
                var bounds = element.GetBounds();
                bounds = bounds.Move(dx, dy);

                var newBounds = this.Tree.GetBounds(element).Move(dx, dy);

                // The shifted tree bounds are truncated to integers and passed with 8, 8 and the
                // move direction before the element is updated.
                this.TranslateToCover(Bounds.Create((int)newBounds.X, (int)newBounds.Y, (int)newBounds.Width, (int)newBounds.Height), 8, 8, direction);

                element.SetBounds(bounds);
            }
        }

        public override DataObject GetHitModel(Point position, Func<DataObject, bool> acceptCondition)
        {
            // Returns the first model at the point that satisfies the condition, or null when none
            // does.
            return this.ModelViewServices.GetModelsAt(position, acceptCondition).FirstOrDefault();
        }

        public IHittableAdorner GetHitAdorner(Point position, Func<IHittableAdorner, bool> condition)
        {
            return this.GetHitAdorners(position, condition).FirstOrDefault();
        }

        public DataObject GetHitAdornerModel(Point position, Func<IHittableAdorner, bool> adornerCondition)
        {
            // Resolves the first adorner hit at the point to the nearest selectable model, walking
            // up from the adorned model.
            return this.GetHitAdornerModels(position, adornerCondition, IsSelectable).FirstOrDefault();
        }

        public IEnumerable<IHittableAdorner> GetHitAdorners(Point position, Func<IHittableAdorner, bool> condition)
        {
            var adorners = this.LayerServices.GetAdornersAt(position)
                .OfType<IHittableAdorner>()
                .Where(condition);

            return adorners;
        }

        /// <summary>
        /// Each adorner is mapped to the nearest model, itself or an ancestor, that meets the model
        /// condition. Misses are dropped and duplicates removed, so two adorners on children of one
        /// selectable group yield that group once.
        /// </summary>
        public IEnumerable<DataObject> GetHitAdornerModels(Point position, Func<IHittableAdorner, bool> adornerCondition, Func<DataObject, bool> modelCondition)
        {
            return this.GetHitAdorners(position, adornerCondition)
                .Select(adorner => GetHitModel(adorner.AdornedModel, modelCondition))
                .Where(model => model != null)
                .Distinct();
        }

        public DataObject GetHitModel(DataObject dataObject, Func<DataObject, bool> modelCondition)
        {
            // Casts to ViewElement and then recurses through ParentElement until the condition
            // holds or the chain ends, returning null in the latter case.
            ViewElement element = (ViewElement)dataObject;
            if (modelCondition(element))
            {
                return dataObject;
            }

            if (element.ParentElement != null)
            {
                return this.GetHitModel(element.ParentElement, modelCondition);
            }

            return null;
        }

        public sealed override bool IsSelectable(DataObject model)
        {
            // Default check: no sub-selection, editing-group and group-ancestor rules applied, and
            // lock and visibility checked.
            return this.IsSelectable(model, false, true, true);
        }

        /// <summary>
        /// Determine whether a control is sub-selectable. That means that it is not selectable but it is possible to select one of
        /// its descendants via Ctrl+Click.
        /// </summary>
        public bool IsSubSelectable(DataObject hitModel)
        {
            var metadata = this.ControlDesignServices.GetMetadata(hitModel);
            return metadata != null && metadata.IsSubSelectable;
        }

        public bool InModelVisualTree(DataObject model)
        {
            // Unlike IsSubSelectable, this does not guard against missing metadata.
            return this.ControlDesignServices.GetMetadata(model).InVisualTree;
        }

        /// <summary>
        /// Applies the selection rules in order and returns false at the first failing one.
        /// </summary>
        public bool IsSelectable(DataObject model, bool considerSubSelection, bool checkEditingGroup, bool checkGroupAncestor, bool checkVisibilityAndLock = true)
        {
            Control control = model as Control;
            // Non-controls and controls without a parent control are never selectable.
            if (control == null || control.ParentControl == null)
            {
                return false;
            }

            var metadata = this.ControlDesignServices.GetMetadata(model);
            if (!metadata.InVisualTree)
            {
                return false;
            }

            // A control that is not selectable passes only when sub-selection is requested and its
            // metadata marks it as sub-selectable.
            if (!metadata.IsSelectable)
            {
                if (!considerSubSelection || !metadata.IsSubSelectable)
                {
                    return false;
                }
            }

            if (checkVisibilityAndLock)
            {
                // A locked or hidden ancestor, or a control type the active feature set does not
                // support by full type name, blocks selection.
                if (this.TreeServices.IsAnyAncestorOrSelfLocked(control) || this.TreeServices.IsAnyAncestorOrSelfHidden(control) || !Activation.Features.SupportsControl(model.GetDataType().FullName))
                {
                    return false;
                }
            }

            // Contents of a screen part are never selectable, whichever flags are passed.
            if (this.TreeServices.InsideScreenPart(control))
            {
                return false;
            }

            // The container currently being edited acts as the editing group for the rules below.
            var editingGroup = (ViewElement)this.GetRootContainer();
            if (checkEditingGroup)
            {
                // When the model is not inside the editing container, it passes only if it is that
                // container itself and the container is not a Group.
                bool isAncestorOfEditingGroup = this.TreeHelper.IsAncestor(editingGroup, model);
                if (!isAncestorOfEditingGroup)
                {
                    //If it is not ancestor but the editing group is a group or it is the actual layer, we can not select it.
                    if (editingGroup is Group || editingGroup != model)
                    {
                        return false;
                    }
                }
            }

            //Check that the nearest ancestor group (if any) is the same as the current editing group.
            if (checkGroupAncestor)
            {
                Control nearestGroupAncestor;
                // A control nested in a group passes only when its nearest Group ancestor is the
                // group being edited, so members of a closed group cannot be picked directly;
                // controls with no group ancestor pass.
                if ((nearestGroupAncestor = this.TreeHelper.FirstAncestor(control, c => c is Group)) != null)
                {
                    return editingGroup == nearestGroupAncestor;
                }
            }

            return true;
        }

        public sealed override bool IsSelectableBySelectionBox(DataObject model)
        {
            // Items are excluded from rubber-band selection even when they are otherwise
            // selectable.
            return !(model is IItem) && this.IsSelectable(model);
        }
        
        public IContainer GetRootContainer()
        {
            // Changes as the user enters or leaves a group or container, which shifts SelectAll,
            // AddChild and the selection rules with it.
            return this.ContainerEditServices.CurrentContainer;
        }

        internal Point CalculateRelativePositionVector(Control currentContainer, Control targetContainer)
        {
            // Returns the origin of the current container's visual expressed in the target
            // container's visual coordinates; both visuals must share a visual tree for the
            // transform to exist.
            UIElement control = (UIElement)this.ToVisual(currentContainer);
            GeneralTransform gt = control.TransformToVisual(this.ToVisual(targetContainer));
            return gt.Transform(new Point(0, 0));
        }
        protected override void Dispose(bool isDisposing)
        {
            // Removes the handler attached in the constructor, but only if the service field was
            // ever set.
            if (this._imageServices != null)
            {
                this._imageServices.ImageChanged -= this.ImageServicesImageChanged;
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// With an empty transaction the scene-state handler is detached, and with a non-empty one
        /// below it is attached. A change of edited scene state can then close a transaction only
        /// while it has content.
        /// </summary>
        protected override void ShouldCloseOpenedTransactionEmpty()
        {
            this.SceneEditorServices.BeforeEditedStateChange -= this.SceneEditorServicesBeforeEditedStateChange;
        }

        protected override void ShouldCloseOpenedTransactionNotEmpty()
        {
            this.SceneEditorServices.BeforeEditedStateChange += this.SceneEditorServicesBeforeEditedStateChange;
        }

        /// <summary>
        /// Runs on the UI thread and blocks until done. It ignores the event when there is no model
        /// root or the root is not in the tree.
        /// </summary>
        private void ImageServicesImageChanged(object sender, ChangeFileEventArgs e)
        {
            UIElementExtensions.RunOnUi(
                () =>
                {
                    if (this.ModelRoot == null)
                    {
                        return;
                    }

                    _Log.Debug("FileSystemMonitor: ImageServicesImageChanged");
                    var node = this.Tree.Find(this.ModelRoot);
                    if (node == null)
                    {
                        return;
                    }

                    // Lazy query over the Image descendants of the active layer whose source path
                    // has a non-empty full name.
                    var images = this.TreeHelper.GetDescendants<Image>(node)
                        .Where(im => im.SourcePath != null && !string.IsNullOrEmpty(im.SourcePath.FullName));

                    // Only creation and deletion matter. Images are matched by file name alone
                    // through EqualFiles, so the same name in another folder also matches.
                    if (e.ChangeFile.ChangeType == ChangeType.Created || e.ChangeFile.ChangeType == ChangeType.Deleted)
                    {
                        foreach (
                            var selectedImage in
                                images.Where(
                                    image =>
                                    _imageServices.EqualFiles(e.ChangeFile.FileInfo.Name, Path.GetFileName(image.SourcePath.FullName))))
                        {
                            _Log.Debug(
                                "FileSystemMonitor: Add or delete image {0}",
                                e.ChangeFile.FileInfo.FullName);
                            selectedImage.UpdateImageDependencies();
                        }
                    }
                },
                willBlock: true);
        }

        private void SceneEditorServicesBeforeEditedStateChange(object sender, SceneEditorEventArgs e)
        {
            // Forwards the sender with the edited-state-change reason so the base class can close
            // the open transaction.
            this.NotifyShouldCloseOpenedTransaction(sender, CloseOpenedTransactionReason.EditedStateChange);
        }

        /// <summary>
        /// Minimal context for hosts made by CreateDesignerHost: LoadFile completes with null and
        /// OpenUrl does nothing.
        /// </summary>
        private class ViewContext : IViewContext
        {
            public Task<DataObject> LoadFile(DocRef reference)
            {
                return TaskEx.CompletedTask((DataObject)null);
            }

            public void OpenUrl(Uri url)
            {
            }
        }

        /// <summary>
        /// Raised by the IsEditingEnabled setter only when the value actually changes; Initialized
        /// is raised by RaiseInitialized.
        /// </summary>
        public event EventHandler<EventArgs> IsEditingEnabledChanged;
        public event EventHandler<EventArgs> Initialized;
    }
}
