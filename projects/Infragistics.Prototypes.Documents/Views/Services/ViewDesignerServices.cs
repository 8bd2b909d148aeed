/*
 * Coordinates editing of a single view on a design surface. It resolves the collaborating services
 * it needs from the container on first use and keeps each one for later calls. It applies the
 * editor's rules for selection, hit-testing through adorners, z-order changes, arrow-key moves,
 * deletion and choosing the container that receives a dropped or added control, all against the
 * containers and layers reported by the layer manager and the container-edit service. SetSurface
 * has to run before anything that reads View, File or Project. Initialize hooks the root-container
 * event and an application-wide key-up handler, and Dispose unhooks them. A nested view context
 * gives model code cached loading of referenced documents, element bounds and transforms between
 * element visuals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Controls.Primitives;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Tools;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Documents.Views.Tools;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Rendering;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;
using PrimitiveExtensions = Infragistics.Prototypes.PrimitiveExtensions;
using IContainerManager = Infragistics.Prototypes.Controls.Design.IContainerManager;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Designer services for the view editor; model roots, the target layer and the root container
	/// all come from LayerManager and ContainerEditServices at the moment they are read, so they
	/// follow layer and container changes without extra state here.
	/// </summary>
	public class ViewDesignerServices : DesignerServices
	{
		#region members

		/// <summary>
		/// Arrow-key move distances in model units; MoveLeft and MoveUp negate them, so a large
		/// step to the left gives dx = -10 and a small step up gives dy = -1.
		/// </summary>
		public const int SmallKeyMoveStep = 1;
		public const int LargeKeyMoveStep = 10;

		private static readonly ILog _Log = Infragistics.UX.Logging.LogFactory.GetLogger(typeof(ViewDesignerServices));

		/// <summary>
		/// Created once in the constructor and returned by the MainTool override.
		/// </summary>
		private readonly ViewsMainTool _mainTool;
		/// <summary>
		/// Supplies the active content, the active layer, its visual and the annotations layer that
		/// selection, deletion and container choice work against.
		/// </summary>
		private readonly ModelLayerManager _layerManager;
		/// <summary>
		/// Models picked outside the surface; DeleteSelectedElements deletes them before the
		/// surface selection and always clears the list afterwards.
		/// </summary>
		private readonly List<DataObject> _selectedOnlyOnElementsAndLayers = new List<DataObject>();
		/// <summary>
		/// Starts true; the IsEditingEnabled setter switches the active tool whenever this changes.
		/// </summary>
		private bool _isEditingEnabled = true;
		/// <summary>
		/// Read only by GetTargetContainerAt: while true, the drop target may be a container under
		/// the pointer instead of the root container.
		/// </summary>
		private bool _spaceKeyDownMode = false;

		/// <summary>
		/// Each of these fields stays null until its property first resolves the service from
		/// ContainerServices, and the same instance is reused after that; Dispose checks several of
		/// them for null so it only touches services that were actually created.
		/// </summary>
		private TreeServices _treeServices;
		private SceneEditorServices _sceneEditorServices;
		private TemplateEditorServices _templateEditorServices;
		private IRendererServices _dataRenderServices;
		private AlignmentServices _alignmentServices;
		private ToolBars.Timeline.Data.TimelineOperationServices _timelineOperationServices;
		private TreeHelper _treeHelper;
		private GroupingServices _groupingServices;
		private HighlightServices _highlightServices;
		private ItemEditingServices _itemEditingServices;
		private IImageServices _imageServices;
		private ScreenSizeServices _screenSizeServices;
		private EditActionsServices _editActionsServices;
		private PreviewServices _previewServices;
		private ContainerEditServices _containerEditServices;
		private CompositeControlsServices _compositeControlsServices;
		private IViewDesignerShellServices _viewDesignerShellServices;
		private ControlInitServices _controlInitializingServices;
		private PageViewportServices _pageViewportServices;
		private ResponsiveServices _formFactorServices;
		private ContentEditServices _contentEditServices;

		private ScreenPartViewDesignerServices _screenPartServices;
		private ViewDocumentServices _viewDocumentServices;

		/// <summary>
		/// Built on first access of ViewContext, so one context and its file cache belong to each
		/// designer services instance.
		/// </summary>
		private Model.Views.IViewContext _viewContext;
		private PlatformInfo _platformInfo;

		#endregion

		/// <summary>
		/// Subscribing here reads the ImageServices property, which resolves and stores the image
		/// service right away; because of that, _imageServices is already set by the time Dispose
		/// unsubscribes.
		/// </summary>
		public ViewDesignerServices(IContainerServices containerServices)
			: base(containerServices)
		{
			this._mainTool = new ViewsMainTool();
			this._layerManager = new ModelLayerManager(this);
			ImageServices.ImageChanged += this.ImageServicesImageChanged;
		}

		#region public properties

		/// <summary>
		/// Goes through Surface, so SetSurface must have been called first; otherwise reading View
		/// throws on the null Surface.
		/// </summary>
		public override DataObject EditedDocument { get { return this.View; } }

		#region public methods

		public ViewDesignSurface Surface { get; private set; }

		/// <summary>
		/// The actual size of the current scene view's content viewbox, not the size of the window
		/// or the surface.
		/// </summary>
		public override Model.Primitives.Dimensions RootModelViewport
		{
			get { return SceneEditorServices.CurrentView.Content.Viewbox.ActualSize; }
		}

		public View View { get { return this.Surface.View; } }

		public View SceneView { get { return SceneEditorServices.SceneView; } }

		/// <summary>
		/// Looked up from the environment on every read; Project repeats the same lookup and then
		/// asks the file for its project.
		/// </summary>
		public File File { get { return this.EnvironmentServices.GetContentFile(this.View); } }
		public Model.Project Project { get { return this.EnvironmentServices.GetContentFile(this.View).GetProject(); } }

		/// <summary>
		/// Created lazily and cached, so every caller shares one context and its document cache.
		/// </summary>
		public IViewContext ViewContext { get { return _viewContext ?? (_viewContext = new ViewDesignerViewContext(this)); } }

		#endregion

		public ContainerEditServices ContainerEditServices { get { return _containerEditServices ?? (_containerEditServices = this.ContainerServices.GetExportedValue<ContainerEditServices>()); } }
		public ContentEditServices ContentEditServices { get { return _contentEditServices ?? (_contentEditServices = this.ContainerServices.GetExportedValue<ContentEditServices>()); } }

		/// <summary>
		/// LoadActions runs only on the first access, and the object it returns is what gets
		/// cached.
		/// </summary>
		public EditActionsServices EditActionsServices { get { return this._editActionsServices ?? (this._editActionsServices = this.ContainerServices.GetExportedValue<EditActionsServices>().LoadActions()); } }

		public TreeServices TreeServices { get { return this._treeServices ?? (this._treeServices = this.ContainerServices.GetExportedValue<TreeServices>()); } }
		/// <summary>
		/// Unlike its neighbours this is not cached, so the container is asked again on every read.
		/// </summary>
		public CurrentThemeServices CurrentThemeServices { get { return this.ContainerServices.GetExportedValue<CurrentThemeServices>(); } }

		public IImageServices ImageServices { get { return this._imageServices ?? (this._imageServices = this.ContainerServices.GetExportedValue<IImageServices>()); } }

		public CompositeControlsServices CompositeControlsServices { get { return this._compositeControlsServices ?? (this._compositeControlsServices = this.ContainerServices.GetExportedValue<CompositeControlsServices>()); } }

		public ModelLayerManager LayerManager { get { return _layerManager; } }
		public IViewDesignerShellServices ViewDesignerShellServices { get { return this._viewDesignerShellServices ?? (this._viewDesignerShellServices = this.ContainerServices.GetExportedValue<IViewDesignerShellServices>()); } }

		public IRendererServices RendererServices { get { return this._dataRenderServices ?? (this._dataRenderServices = this.ContainerServices.GetExportedValue<IRendererServices>()); } }
		public ItemEditingServices ItemEditingServices { get { return this._itemEditingServices ?? (this._itemEditingServices = this.ContainerServices.GetExportedValue<ItemEditingServices>()); } }

		public TreeHelper TreeHelper { get { return this._treeHelper ?? (this._treeHelper = this.ContainerServices.GetExportedValue<TreeHelper>()); } }
		public GroupingServices GroupingServices { get { return this._groupingServices ?? (this._groupingServices = this.ContainerServices.GetExportedValue<GroupingServices>()); } }

		public ScreenPartViewDesignerServices ScreenPartServices { get { return this._screenPartServices ?? (this._screenPartServices = this.ContainerServices.GetExportedValue<ScreenPartViewDesignerServices>()); } }
		public ViewDocumentServices ViewDocumentServices { get { return this._viewDocumentServices ?? (this._viewDocumentServices = this.ContainerServices.GetExportedValue<ViewDocumentServices>()); } }

		public SceneEditorServices SceneEditorServices { get { return this._sceneEditorServices ?? (this._sceneEditorServices = this.ContainerServices.GetExportedValue<SceneEditorServices>()); } }

		public HighlightServices HighlightServices { get { return this._highlightServices ?? (this._highlightServices = this.ContainerServices.GetExportedValue<HighlightServices>()); } }

		public TemplateEditorServices TemplateEditorServices { get { return this._templateEditorServices ?? (this._templateEditorServices = this.ContainerServices.GetExportedValue<TemplateEditorServices>()); } }

		public AlignmentServices AlignmentServices { get { return this._alignmentServices ?? (this._alignmentServices = this.ContainerServices.GetExportedValue<AlignmentServices>()); } }

		public ToolBars.Timeline.Data.TimelineOperationServices TimelineOperationServices { get { return this._timelineOperationServices ?? (this._timelineOperationServices = this.ContainerServices.GetExportedValue<ToolBars.Timeline.Data.TimelineOperationServices>()); } }

		public PreviewServices PreviewServices { get { return this._previewServices ?? (this._previewServices = this.ContainerServices.GetExportedValue<PreviewServices>()); } }

		public PageViewportServices PageViewportServices { get { return this._pageViewportServices ?? (this._pageViewportServices = this.ContainerServices.GetExportedValue<PageViewportServices>()); } }

		public ResponsiveServices ResponsiveServices { get { return this._formFactorServices ?? (this._formFactorServices = this.ContainerServices.GetExportedValue<ResponsiveServices>()); } }

		/// <summary>
		/// The setter only stores a changed value and raises nothing; pressing Space again does not
		/// clear it here, since ApplicationKeyUp only ends the mouse and panning modes.
		/// </summary>
		public bool SpaceKeyDownMode
		{
			get { return this._spaceKeyDownMode; }
			set
			{
				if (this._spaceKeyDownMode != value)
				{
					this._spaceKeyDownMode = value;
				}
			}
		}

		public PlatformInfo PlatformInfo { get { return _platformInfo ?? (_platformInfo = this.ContainerServices.GetExportedValue<PlatformInfo>()); } }
		public override MainTool MainTool { get { return this._mainTool; } }

		public override Infragistics.Prototypes.Documents.Services.DataObjectTree Tree
		{
			get { return this.TreeServices.Tree; }
		}

		public ScreenSizeServices ScreenSizeServices { get { return this._screenSizeServices ?? (this._screenSizeServices = this.ContainerServices.GetExportedValue<ScreenSizeServices>()); } }
		public ControlInitServices ControlInitializingServices { get { return this._controlInitializingServices ?? (this._controlInitializingServices = this.ContainerServices.GetExportedValue<ControlInitServices>()); } }

		/// <summary>
		/// ModelRoot is the active content, while ModelTargetRoot and its visual are the active
		/// layer inside it, so switching layers changes the target but not the root.
		/// </summary>
		public override DataObject ModelRoot { get { return this.ModelRootContent; } }
		public ViewElement ModelRootContent { get { return LayerManager.ActiveContent; } }
		public override DataObject ModelTargetRoot { get { return LayerManager.ActiveLayer; } }

		public override UIElement ModelTargetRootVisual { get { return LayerManager.ActiveLayerView; } }

		/// <summary>
		/// Null when the active document's content is not a Page.
		/// </summary>
		public Page CurrentPage { get { return this.EnvironmentServices.ActiveDocument.Content as Page; } }
		public List<DataObject> SelectedOnlyOnElementsAndLayers { get { return this._selectedOnlyOnElementsAndLayers; } }

		/// <summary>
		/// Gets a value indicating whether this designer tool is the active one (current window in the UI)
		/// </summary>
		public bool IsViewCurrentlyActive
		{
			// Compares this view's content file with the active document's file, and returns false
			// first if there is no view or no active document.
			get { return this.View != null && this.EnvironmentServices.ActiveDocument != null && this.File == this.EnvironmentServices.ActiveDocument.File; }
		}

		/// <summary>
		/// Setting the current value does nothing. Otherwise the main tool or the read-only tool is
		/// activated before IsEditingEnabledChanged is raised, so handlers already see the new tool
		/// in place.
		/// </summary>
		public bool IsEditingEnabled
		{
			get { return this._isEditingEnabled; }
			set
			{
				if (value == this._isEditingEnabled)
					return;
				this._isEditingEnabled = value;
				if (this._isEditingEnabled)
				{
					this.ToolServices.ActivateTool(this.ContainerServices.GetExportedValue<ViewsMainTool>());
				}
				else
				{
					this.ToolServices.ActivateTool(this.ContainerServices.GetExportedValue<ReadOnlyTool>());
				}
				if (this.IsEditingEnabledChanged != null)
					this.IsEditingEnabledChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The first entry of the active project's font list; null when there is no project, no
		/// list or an empty list.
		/// </summary>
		public string LastUsedFont
		{
			get
			{
				if (this.EnvironmentServices.ActiveProject == null) return null;
				return this.EnvironmentServices.ActiveProject.LastUsedFonts != null ? this.EnvironmentServices.ActiveProject.LastUsedFonts.FirstOrDefault() : null;
			}
		}
		#endregion

		#region public events

		public event EventHandler<EventArgs> IsEditingEnabledChanged;

		/// <summary>
		/// Raised when the Initialize method has completed.
		/// </summary>
		public event EventHandler<EventArgs> Initialized;

		/// <summary>
		/// Raised when the root container of the <see cref="ContainerEditServices"/> changes.
		/// </summary>
		public event EventHandler<EventArgs> RootContainerChanged;

		/// <summary>
		/// Raised when a model has been removed from its container.
		/// </summary>
		public event EventHandler<EventArgsFor<DataObject>> ModelRemoved;
		#endregion

		#region public methods

		/// <summary>
		/// Subscribes to root-container changes, initialises content editing, then registers the
		/// key-up handler with handledEventsToo so a Space release is still seen when a focused
		/// control has marked it handled. Initialized is raised last, with null arguments. Dispose
		/// undoes the handler and the subscription.
		/// </summary>
		public void Initialize()
		{
			this.ContainerEditServices.RootContainerChanged += this.ContainerEditServicesRootContainerChanged;


			ContentEditServices.Initialize();

			Application.Current.RootVisual.AddHandler(UIElement.KeyUpEvent, new KeyEventHandler(this.ApplicationKeyUp), handledEventsToo: true);
			if (this.Initialized != null)
				this.Initialized(this, null);
		}

		/// <summary>
		/// Clears the selection, then selects the selectable children of the current root
		/// container. When that container is the active layer itself, the selectable children of
		/// the annotations layer are added too, and Union drops duplicates.
		/// </summary>
		public override void SelectAll()
		{
			this.SelectionServices.UnselectAll();
			var layerElementsToSelect = GetRootContainer().Children.Cast<DataObject>().Where(this.IsSelectable);
			if (this.GetRootContainer().Control == this.LayerManager.ActiveLayer)
				layerElementsToSelect = layerElementsToSelect.Union(this.LayerManager.AnnotationsLayer.Children.Cast<DataObject>().Where(this.IsSelectable));
			this.SelectionServices.Select(layerElementsToSelect);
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
		/// Centres the viewport on the control's tree bounds; for bounds at (100, 40) with size 200
		/// x 60 the centre is (200, 70).
		/// </summary>
		public void PanToControlAction(DataObject control)
		{
			Rect toTileItemBounds = Tree.GetBounds(control);
			ViewportServices.ViewportCenter = new Point(toTileItemBounds.Left + toTileItemBounds.Width / 2, toTileItemBounds.Top + toTileItemBounds.Height / 2);
		}

		/// <summary>
		/// Only Control models may be added as children here.
		/// </summary>
		public sealed override bool IsValidChild(DataObject obj)
		{
			return obj is Control;
		}

		/// <summary>
		/// OnUserRemove runs before the removal is attempted, so it also runs when the parent is
		/// not an IContainer and nothing is removed. ModelRemoved is raised only when the container
		/// reports a successful removal.
		/// </summary>
		public sealed override bool OnRemoveChild(DataObject obj)
		{
			var viewElement = obj as ViewElement;
			if (viewElement != null)
			{
				viewElement.OnUserRemove();
			}

			var container = this.GetParent(obj) as IContainer;
			var removed = container != null && container.Remove((Control)obj);
			if (removed)
				this.ModelRemoved?.Invoke(this, new EventArgsFor<DataObject>(obj));
			return removed;
		}

		public override void FocusDesignSurface()
		{
			this.Surface.FocusDesignSurface();
		}

		/// <summary>
		/// The tree bounds of the active layer.
		/// </summary>
		public override Rect GetContentBounds()
		{
			return this.Tree.GetBounds(this.ModelTargetRoot);
		}

		/// <summary>
		/// With chrome support, the viewport is the current view's viewbox at its offset with its
		/// actual size; without it, the base calculation is used.
		/// </summary>
		public override Rect GetContentViewportBounds()
		{
			if (!Features.SupportsChromes())
				return base.GetContentViewportBounds();
			var viewbox = SceneEditorServices.CurrentView.Content.Viewbox;
			var offset = viewbox.Offset;
			return new Rect(offset.X, viewbox.Offset.Y, viewbox.ActualSize.Width, viewbox.ActualSize.Height);
		}

		/// <summary>
		/// Does nothing without ruler support. The analytics event names the state being switched
		/// to, so guides that are off now are tracked as turned on, and the flag is then inverted
		/// through UpdateViewObject.
		/// </summary>
		public override void ToggleGuidesVisibility()
		{
			if (!Features.SupportsRulers())
				return;

			AnalyticsTracker.Track(AnalyticsTracker.CShortcuts, !Design.GetShowGuides(this.SceneEditorServices.CurrentView) 
				? AnalyticsTracker.ATurnOnGuides : AnalyticsTracker.ATurnOffGuides);

			SceneEditorServices.UpdateViewObject(SceneEditorServices.CurrentView, view => Design.SetShowGuides(view, !Design.GetShowGuides(view)));
		}

		/// <summary>
		/// True only when the current scene is the root scene and the current keyframe is that
		/// scene's first one; the scene needs at least one keyframe, because First throws on an
		/// empty sequence.
		/// </summary>
		public bool IsEdittingFirstSceneAndKeyframe()
		{
			return SceneEditorServices.CurrentScene == SceneEditorServices.CurrentRootScene
					&& SceneEditorServices.CurrentKeyFrame == SceneEditorServices.CurrentScene.KeyFrames.First();
		}

		/// <summary>
		/// Maps the inner visual's origin into the outer visual's coordinates and builds a
		/// rectangle from it with the inner visual's actual size. For an outer visual of 100 x 100,
		/// an inner 50 x 50 at (10, 10) is covered, while the same inner visual at (60, 10) reaches
		/// x = 110 and is not.
		/// </summary>
		public bool IsCoveredBy(FrameworkElement outerVisual, FrameworkElement innerVisual)
		{
			var parentRect = new Rect(0, 0, outerVisual.ActualWidth, outerVisual.ActualHeight);

			GeneralTransform transformToParent = innerVisual.TransformToVisual(outerVisual);
			var p = transformToParent.Transform(new Point(0, 0));

			var childRect = new Rect(p.X, p.Y, innerVisual.ActualWidth, innerVisual.ActualHeight);
			return parentRect.Contains(childRect);
		}

		/// <summary>
		/// Both overloads look up the visuals with ToVisual, and each visual must be a
		/// FrameworkElement for the cast to succeed.
		/// </summary>
		public bool IsCoveredBy(DataObject outerControl, FrameworkElement innerVisual)
		{
			return IsCoveredBy((FrameworkElement)ToVisual(outerControl), innerVisual);
		}

		public bool IsCoveredBy(DataObject outerControl, DataObject innerControl)
		{
			return IsCoveredBy((FrameworkElement)ToVisual(outerControl), (FrameworkElement)ToVisual(innerControl));
		}

		/// <summary>
		/// Screen parts can be used when the feature is on and either nesting is supported or the
		/// edited view is not itself a screen part.
		/// </summary>
		public bool SupportsScreenParts()
		{
			return Features.SupportsScreenParts() && (Features.SupportNestedScreenParts() || !(this.View is ScreenPart));
		}

		/// <summary>
		/// Same mapping as IsCoveredBy, with b's origin placed in a's coordinates, but this tests
		/// for overlap instead of containment.
		/// </summary>
		public bool Intersect(DataObject controlA, DataObject controlB)
		{
			var a = (FrameworkElement)ToVisual(controlA);
			var b = (FrameworkElement)ToVisual(controlB);

			var aRect = new Rect(0, 0, a.ActualWidth, a.ActualHeight);

			GeneralTransform transformToParent = b.TransformToVisual(a);
			var p = transformToParent.Transform(new Point(0, 0));

			var bRect = new Rect(p.X, p.Y, b.ActualWidth, b.ActualHeight);
			return aRect.DoIntersect(bRect);
		}

		/// <summary>
		/// Walks up the visual tree from the model's own visual, so a model counts as its own
		/// visual parent when its visual maps back to it. The walk stops before
		/// ModelTargetRootVisual, which is never checked, or at the top of the tree.
		/// </summary>
		public bool IsVisualParent(DataObject model, DataObject ancestor)
		{
			DependencyObject obj = ToVisual(model);
			do
			{
				var objModel = this.ModelViewServices.GetModelFor((UIElement)obj);
				if (ancestor == objModel)
				{
					return true;
				}
				obj = VisualTreeHelper.GetParent(obj);
			} while (obj != null && obj != this.ModelTargetRootVisual);
			return false;
		}

		/// <summary>
		/// The origin of the shape's parent control visual, expressed in the active layer's visual
		/// coordinates.
		/// </summary>
		public Point GetShapeRelativeOrigin(Control shape)
		{
			return CalculateRelativePositionVector(shape.ParentControl, this.LayerManager.ActiveLayer);
		}

		/// <summary>
		/// Returns null when a templated items control is added while a template is being edited
		/// without nested screen-part support, when a screen-part instance is added but screen
		/// parts are unsupported, or when the target has no IContainerManager design peer. Callers
		/// must be ready for a null result.
		/// </summary>
		public IEnumerable<Control> AddChildTo(IContainer container, Control control, bool translate = true, int? index = null, IContainer defaultContainer = null)
		{
			var controlMetadata = this.ControlDesignServices.GetMetadata(control);
			// An annotation that cannot move into the requested container goes to the annotations
			// layer instead, and the index is dropped because it referred to the original
			// container.
			if (controlMetadata.IsAnnotation && !control.CanMoveTo(container.Control))
			{
				var annotationsLayer = this.LayerManager.AnnotationsLayer;
				if (container != annotationsLayer)
				{
					container = annotationsLayer;
					index = null;
				}
			}

			// Checks the control itself and everything DataVisitor.GetObjects yields for it, so a
			// forbidden descendant also blocks the add.
			foreach (var obj in DataVisitor.GetObjects(control))
			{
				if (obj is ITemplatedItemsControl && this.TemplateEditorServices.IsEditingTemplate && !Features.SupportNestedScreenParts())   // workaround: items aren't loaded in the template editor
				{
					return null;
				}

				if (obj is ScreenPartInstance && !this.SupportsScreenParts())
				{
					return null;
				}
			}


			IContainerManager containerManager = this.ControlDesignServices.GetDesignPeer<IContainerManager>(container.Control);
			if (containerManager == null)
				return null;

			// A control with no parent container is treated as coming from the target's owner
			// layer. Translation is asked for only when both the old and the new container visuals
			// exist and are loaded, because positions can only be converted between loaded
			// visuals.
			var oldContainer = control.ParentContainer ?? container.Control.OwnerLayer;
			var oldElement = oldContainer != null ? this.ToVisual((ViewElement)oldContainer) as FrameworkElement : null;
			var currElement = this.ToVisual(container.Control) as FrameworkElement;
			var isFromTreeToTree = oldElement != null && this.ModelViewServices.IsLoaded(oldElement) && currElement != null && this.ModelViewServices.IsLoaded(currElement);

			if (defaultContainer == null)
				defaultContainer = this.GetRootContainer();

			return containerManager.Insert(control, defaultContainer, translate && isFromTreeToTree, index).OfType<Control>();
		}

		/// <summary>
		/// Assumes every target is a ViewElement; any other DataObject makes the cast throw.
		/// </summary>
		public sealed override DataObject GetParent(DataObject target)
		{
			return ((ViewElement)target).ParentElement;
		}

		/// <summary>
		/// When the metadata allows dropping over containers, the containers under the point are
		/// collected with the moving object excluded. Only in space-key mode is one of them offered
		/// as the preferred target, and ChooseContainerForElement may return null when nothing
		/// accepts the element. Without that metadata flag the root container is returned without a
		/// CanMoveTo check.
		/// </summary>
		public IContainer GetTargetContainerAt(Point modelLayerPosition, IDesignMetadata metadata, ViewElement objectToMove)
		{
			if (metadata.CanDropOverContainer)
			{
				var containers = new HashSet<IContainer>(this.TreeServices.GetTargetContainersAt(modelLayerPosition, (ViewElement)this.LayerManager.ActiveContent, new List<DataObject> { objectToMove }));

				IContainer topmostContainer = SpaceKeyDownMode ? containers.LastOrDefault() : null;
 
				return ChooseContainerForElement(objectToMove, topmostContainer, GetRootContainer());
			}
			return GetRootContainer();
		}

		/// <summary>
		/// Each z-order command runs its strategy once for each group of selected controls that
		/// share a parent.
		/// </summary>
		public sealed override void SendToBack(ICollection<DataObject> elements)
		{
			UpdateZOrder(elements, SendToBackInternal);
		}

		public sealed override void SendBackward(ICollection<DataObject> elements)
		{
			UpdateZOrder(elements, SendBackwardInternal);
		}

		public sealed override void BringToFront(ICollection<DataObject> elements)
		{
			UpdateZOrder(elements, SendToFrontInternal);
		}

		public sealed override void BringForward(ICollection<DataObject> elements)
		{
			UpdateZOrder(elements, SendForwardInternal);
		}

		/// <summary>
		/// Orders the selection by current index and counts how many of its last items already sit
		/// at the top in that order; those stay put, and the rest move to just below them. With
		/// children [A,B,C,D,E] and {B,E} selected, E is already last, so B is removed and
		/// reinserted before E, giving [A,C,D,B,E].
		/// </summary>
		private static void SendToFrontInternal(IList<Control> controls, Panel parent)
		{
			var itemsToPaste = controls.OrderBy(item => parent.Children.IndexOf(item)).ToArray();

			var j = itemsToPaste.Length - 1;
			var k = parent.Children.Count - 1;
			while (j >= 0)
			{
				if (parent.Children[k] != itemsToPaste[j])
					break;
				j--;
				k--;
			}

			if (j >= 0)
			{
				var count = parent.Children.Count - (k + 1);
				parent.Children.RemoveRange(itemsToPaste, 0, j + 1);
				parent.Children.InsertRange(parent.Children.Count - count, itemsToPaste, 0, j + 1);
			}
		}

		/// <summary>
		/// Counts how many of the sorted selection already occupy the lowest slots in order, and
		/// moves the rest to sit right after them. With [A,B,C,D,E] and {A,D} selected, A stays and
		/// D moves to index 1, giving [A,D,B,C,E].
		/// </summary>
		private static void SendToBackInternal(IList<Control> controls, Panel parent)
		{
			var itemsToPaste = controls.OrderBy(item => parent.Children.IndexOf(item)).ToArray();

			int j = 0;
			for (; j < itemsToPaste.Length; j++)
			{
				if (itemsToPaste[j] != parent.Children[j])
					break;
			}

			if (j < itemsToPaste.Length)
			{
				parent.Children.RemoveRange(itemsToPaste, j);
				parent.Children.InsertRange(j, itemsToPaste, j); 
			}
		}

		/// <summary>
		/// Scanning upward, each selected child starts a run of consecutive selected children, and
		/// the first unselected child above that run is moved below it, so the whole run rises by
		/// one slot. With [A,B,C,D] and {A,B} selected, C moves to index 0, giving [C,A,B,D]. A run
		/// that already reaches the top ends the whole operation.
		/// </summary>
		private static void SendForwardInternal(IList<Control> elements, Panel parent)
		{
			var remainingElements = new HashSet<DataObject>(elements);
			for (var i = 0; i < parent.Children.Count - 1 && remainingElements.Count > 0; i++)
			{
				var child = parent.Children[i];
				if (!remainingElements.Remove(child))
					continue;

				// if found - try to find non-selected child to swap
				var j = i + 1;
				for (; j < parent.Children.Count; j++)
				{
					if (!remainingElements.Remove(parent.Children[j]))
						break;
				}

				// if the element cannot go further forward - no need to continue
				if (j == parent.Children.Count)
				{
					return;
				}

				var swap = parent.Children[j];
				parent.Children.RemoveAt(j);
				parent.Children.Insert(i, swap);
			}
		}

		/// <summary>
		/// Mirror of SendForwardInternal, scanning from the top. The first unselected child below a
		/// run is removed, which shifts the run down one index, and is reinserted at i, just above
		/// the run. With [A,B,C,D] and {C,D} selected, B moves to the end, giving [A,C,D,B].
		/// </summary>
		private static void SendBackwardInternal(IList<Control> elements, Panel parent)
		{
			var remainingElements = new HashSet<DataObject>(elements);
			for (var i = parent.Children.Count - 1; i > 0 && remainingElements.Count > 0; i--)
			{
				var child = parent.Children[i];
				if (!remainingElements.Remove(child))
					continue;

				// if found - try to find non-selected child to swap
				var j = i - 1;
				for (; j >= 0; j--)
				{
					if (!remainingElements.Remove(parent.Children[j]))
						break;
				}

				// if the element cannot go further back - no need to continue
				if (j < 0)
				{
					return;
				}

				var swap = parent.Children[j];
				parent.Children.RemoveAt(j);
				parent.Children.Insert(i, swap);
			}
		}

		/// <summary>
		/// Returns null and changes nothing when grouping is not enabled for these elements.
		/// </summary>
		public Group Group(IEnumerable<Control> elements)
		{
			return GroupingServices.GroupEnabled(elements) ? GroupingServices.Group(elements) : null;
		}

		public void Ungroup(IEnumerable<Control> elements)
		{
			GroupingServices.Ungroup(elements);
		}

		/// <summary>
		/// Deletes the panel-picked models first, then the surface selection. Only the elements
		/// TreeHelper.GetTopLevelElements returns are removed directly.
		/// </summary>
		public override void DeleteSelectedElements()
		{
			_Log.Debug("Delete on: {0}", this.SelectionServices.Selection.ToStringList(','));

			this.DeleteElementsAndLayersSelectedElements();

			// The snapshot is taken before UnselectAll clears the selection. Objects that are not
			// deletable, or lie inside a placed screen part's content (read-only, as
			// ScreenPartInstanceContainer.CanRemoveElement says), are selected again, so they stay
			// selected after the delete.
			var objectsToDelete = this.TreeHelper.GetTopLevelElements(this.SelectionServices.Selection.OfType<ViewElement>()).ToArray();
			this.SelectionServices.UnselectAll();
			for (var i = 0; i < objectsToDelete.Length; i++)
			{
				var obj = objectsToDelete[i];
				var metadata = this.ControlDesignServices.GetMetadata(obj);
				if (metadata.IsDeletable && obj.FirstAncestor<ScreenPartInstance>() == null)
				{
					this.RemoveChild(obj);
				}
				else
				{
					this.SelectionServices.Select(obj);
				}
			}
		}

		/// <summary>
		/// Each direction turns the step flag into a signed dx or dy; moving down with a large step
		/// passes dx = 0 and dy = 10.
		/// </summary>
		public sealed override void MoveDown(HashSet<DataObject> selection, bool smallStep)
		{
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
		#region GetModelsAt

		/// <summary>
		/// The first model at the position that passes acceptCondition, in the order
		/// ModelViewServices reports them.
		/// </summary>
		public override DataObject GetHitModel(Point position, Func<DataObject, bool> acceptCondition)
		{
			return this.ModelViewServices.GetModelsAt(position, acceptCondition).FirstOrDefault();
		}

		public IHittableAdorner GetHitAdorner(Point position, Func<IHittableAdorner, bool> condition)
		{
			return this.GetHitAdorners(position, condition).FirstOrDefault();
		}

		public DataObject GetHitAdornerModel(Point position, Func<IHittableAdorner, bool> adornerCondition)
		{
			return this.GetHitAdornerModel(position, adornerCondition, this.IsSelectable);
		}

		public DataObject GetHitAdornerModel(Point position, Func<IHittableAdorner, bool> adornerCondition, Func<DataObject, bool> modelCondition)
		{
			return this.GetHitAdornerModels(position, adornerCondition, modelCondition).FirstOrDefault();
		}

		public IEnumerable<IHittableAdorner> GetHitAdorners(Point position, Func<IHittableAdorner, bool> condition)
		{
			return this.LayerServices.GetAdornersAt(position).OfType<IHittableAdorner>().Where(condition);
		}

		/// <summary>
		/// For each adorner hit, climbs from its adorned model to the nearest ancestor that passes
		/// modelCondition. Adorners whose model is not a ViewElement, or that have no qualifying
		/// ancestor, yield null and are dropped, and Distinct keeps one entry when several adorners
		/// resolve to the same model.
		/// </summary>
		public IEnumerable<ViewElement> GetHitAdornerModels(Point position, Func<IHittableAdorner, bool> adornerCondition, Func<ViewElement, bool> modelCondition)
		{
			return this.GetHitAdorners(position, adornerCondition).Select(adorner => this.GetHitModel(adorner.AdornedModel as ViewElement, modelCondition)).Where(model => model != null).Distinct();
		}

		/// <summary>
		/// A null element is returned as is. The climb gives up at an element with no parent or
		/// whose parent is the active layer, so the active layer itself is never returned.
		/// </summary>
		public ViewElement GetHitModel(ViewElement viewElement, Func<ViewElement, bool> modelCondition)
		{
			if (viewElement == null || modelCondition(viewElement))
				return viewElement;

			if (viewElement.ParentElement == null || viewElement.ParentElement == this.LayerManager.ActiveLayer) return null;

			return this.GetHitModel(viewElement.ParentElement, modelCondition);
		}

		#endregion

		/// <summary>
		/// The default check: no sub-selection, the element must be in the current root container,
		/// and lock, hidden and edit-mode rules all apply.
		/// </summary>
		public sealed override bool IsSelectable(DataObject model)
		{
			return this.IsSelectable(model, false, true);
		}

		/// <summary>
		/// False when the model has no design metadata.
		/// </summary>
		public bool IsSubSelectable(DataObject hitModel)
		{
			var metadata = this.ControlDesignServices.GetMetadata(hitModel);
			return metadata != null && metadata.IsSubSelectable;
		}

		public bool InModelVisualTree(DataObject model)
		{
			var metadata = this.ControlDesignServices.GetMetadata(model);
			return metadata.InVisualTree;
		}

		/// <summary>
		/// Checks run in order and the first failure returns false. The element must be a parented
		/// control inside the active content and in the visual tree. It must be selectable, or
		/// sub-selectable when considerSubSelection is set. It must not be locked, hidden or of an
		/// unsupported type, and it must be allowed by the composite-control rules. Then come the
		/// edit-mode rules, and last the root-container rule.
		/// </summary>
		public bool IsSelectable(DataObject model, bool considerSubSelection, bool checkRootContainerIsAncestorOfElement, bool checkVisibilityAndLock = true, bool checkSelectableIfOnEditMode = true)
		{
			var control = model as Control;
			if (control == null || control.ParentControl == null || !this.LayerManager.ActiveContent.IsAncestorOrSelf(control))
				return false;

			var metadata = this.ControlDesignServices.GetMetadata(control);
			if (!metadata.InVisualTree)
				return false;
			if (!metadata.IsSelectable)
			{
				if (!(considerSubSelection && metadata.IsSubSelectable))
					return false;
			}

			if (checkVisibilityAndLock)
			{
				if (this.TreeServices.IsAnyAncestorOrSelfLocked(control) || this.TreeServices.IsAnyAncestorOrSelfHidden(control) || !Activation.Features.SupportsControl(control.GetDataType().FullName))
					return false;
			}

			if (!this.CompositeControlsServices.CanSelectOtherPart(control, this.ContainerEditServices.EditingObject) )
				return false;

			var modelMetadataType = control.GetDataType();
			var containerMetadata = modelMetadataType.GetMetadata<ContainerDesignMetadata>(checkOnAncestorsTypes: true);
			// The content item currently being edited is handled separately: it is refused only
			// when its container metadata explicitly sets SelectableWhileContentOnEditMode to
			// false, and it still passes the root-container check below.
			var isEditedContentItem = model is IContentItem && model == ContainerEditServices.EditingObject;

			if (checkSelectableIfOnEditMode)
			{
				if (isEditedContentItem)
				{
					if (containerMetadata != null && containerMetadata.SelectableWhileContentOnEditMode == false)
						return false;
				}
				else if (model == ContainerEditServices.EditingObject && (containerMetadata == null || !containerMetadata.SelectableOnEditMode))
				{
					return false;
				}
				else if (TreeHelper.IsAncestor(control, ContainerEditServices.EditingObject) ||
					 TreeHelper.Ancestors<ICompositeControlPart>(ContainerEditServices.EditingObject).Any(part => part.CompositeParts.Contains(control)))
				{
					return false;
				}
			}

			if (checkRootContainerIsAncestorOfElement)
			{
				var rootContainer = GetRootContainer();

				// An element in a different container is accepted only when it is the edited
				// content item.
				if (ContainerEditServices.GetContainer(control) != rootContainer)
				{
					return isEditedContentItem;
				}
			}

			return true;
		}

		/// <summary>
		/// The check for a model about to be added to the selection from outside the surface (the
		/// Elements and Layers panel), whose container is entered afterwards: when addingToSelection
		/// is set, the model need not lie in the current root container. Locked and hidden models
		/// are refused unless ignoreLocked or ignoreHidden is set, and a model whose ancestor is
		/// selected unless ignoreParentSelected is set. checkSelectableIfOnEditMode is as in the
		/// overload above (with five arguments given positionally, that overload is the one called).
		/// </summary>
		public bool IsSelectable(DataObject model, bool addingToSelection, bool ignoreLocked, bool ignoreParentSelected, bool ignoreHidden, bool checkSelectableIfOnEditMode = true)
		{
			var control = model as Control;
			if (control == null || !Activation.Features.SupportsControl(control.GetDataType().FullName))
				return false;
			if ((!ignoreLocked && this.TreeServices.IsAnyAncestorOrSelfLocked(control)) || (!ignoreHidden && this.TreeServices.IsAnyAncestorOrSelfHidden(control)))
				return false;
			if (!ignoreParentSelected && this.TreeHelper.IsAncestorIncludedInSet(control, this.SelectionServices.Selection))
				return false;

			// Visibility and lock checks are switched off here because they were already applied
			// above with the ignore flags honoured; addingToSelection turns off the root-container
			// check.
			return this.IsSelectable(model, false, !addingToSelection, false, checkSelectableIfOnEditMode);
		}

		public sealed override bool IsSelectableBySelectionBox(DataObject model)
		{
			// IItem models are never picked up by a selection box, even when they are otherwise
			// selectable.
			return !(model is IItem) && this.IsSelectable(model);
		}

		/// <summary>
		/// The container the user is currently editing, which changes as containers are entered and
		/// left.
		/// </summary>
		public IContainer GetRootContainer()
		{
			return this.ContainerEditServices.CurrentContainer;
		}

		public Point CalculateVisualRelativePositionVector(Control currentContainer, Control targetContainer)
		{
			var frameworkElement = (UIElement)this.ToVisual(currentContainer);
			GeneralTransform transformToTarget = frameworkElement.TransformToVisual(this.ToVisual(targetContainer));
			return transformToTarget.Transform(new Point(0, 0));
		}

		/// <summary>
		/// Same computation as CalculateVisualRelativePositionVector: the current container's
		/// visual origin expressed in the target container's visual coordinates.
		/// </summary>
		internal Point CalculateRelativePositionVector(Control currentContainer, Control targetContainer)
		{
			var frameworkElement = (UIElement)this.ToVisual(currentContainer);
			GeneralTransform transformToTarget = frameworkElement.TransformToVisual(this.ToVisual(targetContainer));
			return transformToTarget.Transform(new Point(0, 0));
		}

		/// <summary>
		/// Only services that were resolved are unhooked or disposed. The key-up handler is removed
		/// with a new delegate for the same method and target, which compares equal to the one
		/// added in Initialize.
		/// </summary>
		protected override void Dispose(bool isDisposing)
		{
			if (null != _imageServices)
				_imageServices.ImageChanged -= this.ImageServicesImageChanged;

			if (null != this._containerEditServices)
			{
				this._containerEditServices.RootContainerChanged -= this.ContainerEditServicesRootContainerChanged;
			}

			if (null != this._contentEditServices)
			{
				this._contentEditServices.Dispose();
			}

			
			Application.Current.RootVisual.RemoveHandler(UIElement.KeyUpEvent, new KeyEventHandler(this.ApplicationKeyUp));
			base.Dispose(isDisposing);
		}

		/// <summary>
		/// While an open transaction holds changes, a change of the scene's edited state asks for
		/// the transaction to be closed; once it is empty, that listener is removed.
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
		/// Ends the mouse task's container-add mode and any key panning, with both tasks resolved
		/// from the surface's container, so Surface must be set.
		/// </summary>
		private void DeactivateSpaceKeyDownMode()
		{
			MouseInputTask mouseInputTask = Surface.Container.GetExportedValue<MouseInputTask>();
			mouseInputTask.DeactivateContainerAddMode();

			KeyPanningTask keyPanningTask = Surface.Container.GetExportedValue<KeyPanningTask>();
			keyPanningTask.EndPan();
		}

		#endregion

		#region private methods

		/// <summary>
		/// Only the Space key is handled; all other keys are ignored.
		/// </summary>
		private void ApplicationKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				this.DeactivateSpaceKeyDownMode();
			}
		}

		/// <summary>
		/// Forwards the event with the original sender and arguments.
		/// </summary>
		private void ContainerEditServicesRootContainerChanged(object sender, EventArgs e)
		{
			if (this.RootContainerChanged != null)
				this.RootContainerChanged(sender, e);
		}

		/// <summary>
		/// Duplicates are removed through the HashSet before the top-level elements are taken.
		/// Non-deletable models and models inside a screen-part instance are skipped without being
		/// reselected, and the list is cleared in every case.
		/// </summary>
		private void DeleteElementsAndLayersSelectedElements()
		{
			var objectsToDelete = this.TreeHelper.GetTopLevelElements(new HashSet<DataObject>(SelectedOnlyOnElementsAndLayers).OfType<ViewElement>()).ToArray();

			for (var i = 0; i < objectsToDelete.Length; i++)
			{
				var obj = objectsToDelete[i];
				var metadata = this.ControlDesignServices.GetMetadata(obj);
				if (metadata.IsDeletable && obj.FirstAncestor<ScreenPartInstance>() == null)
				{
					this.RemoveChild(obj);
				}
			}

			this.SelectedOnlyOnElementsAndLayers.Clear();
		}

		/// <summary>
		/// Each group's shared parent is cast to Panel, so every parent of a reordered control must
		/// be a Panel, and every group must hold at least one control.
		/// </summary>
		private void UpdateZOrder(ICollection<DataObject> elements, Action<IList<Control>, Panel> zOrderAction)
		{
			var groups = this.TreeHelper.GroupByParent(elements.OfType<Control>());

			foreach (var childrenFound in groups)
			{
				zOrderAction(childrenFound, (Panel)childrenFound[0].ParentControl);
			}
		}

		/// <summary>
		/// Either every top-level element moves or none does: one non-movable element cancels the
		/// whole move.
		/// </summary>
		private void MoveElements(HashSet<DataObject> elements, int dx, int dy, Direction direction)
		{
			var elementsToMove = this.TreeHelper.GetTopLevelElements(elements.OfType<ViewElement>()).ToArray();

			if (elementsToMove.All(e => this.ControlDesignServices.GetMetadata(e).IsMovable))
			{
				foreach (var elementToMove in elementsToMove)
				{
					// The element's own bounds and its tree bounds are both shifted; with a large
					// step to the right, X = 10 becomes X = 20. The shifted tree bounds, truncated
					// to integers, go to TranslateToCover with the move direction before the new
					// bounds are stored.
					var bounds = elementToMove.GetBounds();
					bounds = bounds.Move(dx, dy);

					var modelBound = this.Tree.GetBounds(elementToMove);
					modelBound = modelBound.Move(dx, dy);
					TranslateToCover(Model.Primitives.Bounds.Create((int) modelBound.X, (int) modelBound.Y, (int) modelBound.Width, (int) modelBound.Height), 8, 8, direction);

					elementToMove.SetBounds(bounds);
				}
			}
		}
		/// <summary>
		/// Runs on the UI thread and returns early if disposed, if there is no target layer, or if
		/// that layer is not in the tree. Only additions and deletions are handled. Matching
		/// compares file names alone through EqualFiles, so an image in any folder with the same
		/// name is refreshed.
		/// </summary>
		private void ImageServicesImageChanged(object sender, Infragistics.Prototypes.Services.FileSystem.ChangeFileEventArgs e)
		{
			UIElementExtensions.RunOnUi(() => {

				if (this.IsDisposed)
					return;

				if (this.ModelTargetRoot == null)
					return;

				_Log.Debug("FileSystemMonitor: ImageServicesImageChanged");

				var treeNode = this.Tree.Find(this.ModelTargetRoot);
				if (treeNode == null)
					return;

				var images = TreeServices.GetDescendants<IImageSource>(treeNode).Where(im => im.SourcePath != null && !string.IsNullOrEmpty(im.SourcePath.FullName));
				if (e.ChangeFile.ChangeType == Infragistics.Prototypes.Services.FileSystem.ChangeType.Add
				    || e.ChangeFile.ChangeType == Infragistics.Prototypes.Services.FileSystem.ChangeType.Delete)
				{
					foreach (var image in images.Where(image => this._imageServices.EqualFiles(((System.IO.FileSystemInfo)e.ChangeFile.FileInfo).Name, System.IO.Path.GetFileName(image.SourcePath.FullName))))
					{
						_Log.Debug("FileSystemMonitor: Add or delete image {0}", ((System.IO.FileSystemInfo) e.ChangeFile.FileInfo).FullName);
						// Only Image and bootstrap Column sources have their dependencies
						// refreshed; other IImageSource types are left alone.
						if (image is Model.Views.Controls.Image i) i.UpdateImageDependencies(); else (image as Model.Views.Controls.Bootstrap.Column)?.UpdateImageDependencies();
					}
				}
			}, true);
		}

		/// <summary>
		/// Asks the base to close the open transaction, giving the start of scene editing as the
		/// reason.
		/// </summary>
		private void SceneEditorServicesBeforeEditedStateChange(object sender, SceneEditorEventArgs e)
		{
			this.NotifyShouldCloseOpenedTransaction(sender, CloseOpenedTransactionReason.BeginSceneEditingEvent);
		}

		/// <summary>
		/// Preference order: the topmost container under the pointer, then the root container, then
		/// the annotations layer, and null when none of them accepts the element.
		/// </summary>
		private IContainer ChooseContainerForElement(ViewElement element, IContainer topmostContainer, IContainer rootContainer)
		{
			if (topmostContainer != null && element.CanMoveTo(topmostContainer.Control))
				return topmostContainer;

			if (element.CanMoveTo(rootContainer.Control))
				return rootContainer;

			var layer = this.LayerManager.AnnotationsLayer;
			if (element.CanMoveTo(layer))
				return layer;

			return null;
		}

		#endregion

		#region nested classes

		/// <summary>
		/// The IViewContext handed to model code: it loads referenced documents through a cache,
		/// reports element bounds and positions, and builds point transforms between the visuals of
		/// two elements.
		/// </summary>
		private class ViewDesignerViewContext : IViewContext, IVisualContext
		{
			/// <summary>
			/// A loaded document together with the local modification time recorded when it entered
			/// the cache; VerifyCache compares against that time.
			/// </summary>
			private struct FileCacheEntry
			{
				// Members

				private readonly DataObject _data;
				private readonly DateTime _modified;

				// Constructors

				public FileCacheEntry(
					DataObject data,
					DateTime modified)
				{
					_data = data;
					_modified = modified;
				}

				// Properties

				public DateTime Modified
				{
					get { return _modified; }
				}

				public DataObject Data
				{
					get { return _data; }
				}
			}

			/// <summary>
			/// Provides an <see cref="ITransform"/> implementation on top
			/// of a GeneralTransform.
			/// </summary>
			private class WindowsTransform : ITransform
			{
				// Fields

				private readonly GeneralTransform _transform;

				// Constructors

				public WindowsTransform(
					GeneralTransform transform)
				{
					_transform = transform;
				}

				// Methods

				public System.Windows.Point Transform(
					System.Windows.Point point)
				{
					return _transform.Transform(point.ToNative()).ToPrimitive();
				}
			}

			/// <summary>
			/// Applies the wrapped transform and then adds a fixed offset, which is how
			/// GetTransform applies its group and scroll corrections.
			/// </summary>
			private class TranslatedWindowsTransform : ITransform
			{
				private readonly GeneralTransform _transform;
				private readonly double _deltaX;
				private readonly double _deltaY;

				// Constructors

				public TranslatedWindowsTransform(
					GeneralTransform transform,
					double deltaX,
					double deltaY)
				{
					_transform = transform;
					_deltaX = deltaX;
					_deltaY = deltaY;
				}

				// Methods

				public System.Windows.Point Transform(System.Windows.Point point)
				{
					var nativeResult = _transform.Transform(point.ToNative());
					nativeResult.X += _deltaX;
					nativeResult.Y += _deltaY;

					return nativeResult.ToPrimitive();
				}
			}

			#region members

			/// <summary>
			/// Keyed by DocRef and always accessed under a lock on the dictionary itself, because
			/// the load continuation that fills it may run on another thread.
			/// </summary>
			private readonly Dictionary<DocRef, FileCacheEntry> _fileCache;
			private readonly ViewDesignerServices _services;

			#endregion

			public ViewDesignerViewContext(ViewDesignerServices services)
			{
				_services = services;
				_fileCache = new Dictionary<DocRef, FileCacheEntry>();
			}

			/// <summary>
			/// Requires the current page to be a View; with no active page this throws.
			/// </summary>
			public ViewElement RootLayer { get { return ((View)this._services.CurrentPage).Content.RootLayer; } }

			/// <summary>
			/// An empty RootPath is resolved against the project folder, so the same document
			/// always gets one cache key. The lock is held only for the lookup, and the load runs
			/// outside it. Entries whose document changed since they were cached (a screen part
			/// edited and saved) are dropped first, so instances rebuilt after an invalidation
			/// load the new content.
			/// </summary>
			public Task<DataObject> LoadFile(DocRef reference)
			{
				if (string.IsNullOrEmpty(reference.RootPath))
				{
					reference = new DocRef(reference.Source, _services.Project.ProjectFolder.FullName);
				}

				VerifyCache();

				FileCacheEntry entry;

				lock (_fileCache)
				{
					if (_fileCache.TryGetValue(reference, out entry))
						return TaskEx.CompletedTask(entry.Data);
				}

				// Else, load the document from the local file if possible

				return _services.RepositoryServices.LoadAsync(reference, RepositoryOptions.Detached)
					.ContinueWith(r =>
							{
								// A faulted or cancelled load yields null and is not cached, so
								// the next request tries again.
								var data = r.Status == TaskStatus.RanToCompletion ? r.Result.DataObject : null;
								if (data != null)
								{
									FileCacheEntry cachedElement;

									lock (_fileCache)
									{
										// When two loads of the same reference overlap, the first
										// to finish is cached and the later ones return that
										// cached object, so all callers share a single instance.
										// The modification time is read after the load completes.
										if (!_fileCache.TryGetValue(reference, out cachedElement))
										{
											_fileCache.Add(reference, new FileCacheEntry(data, _services.RepositoryServices.GetLocalModificationTime(reference)));
										}
										else
										{
											// Use another thread's cached copy instead
											data = cachedElement.Data;
										}
									}
								}
								return data;
							}, TaskContinuationOptions.ExecuteSynchronously);
			}

			/// <summary>
			/// Does nothing in the designer.
			/// </summary>
			public void OpenUrl(Uri url)
			{
			}

			/// <summary>
			/// Removes entries whose file time cannot be read, shown by DateTime.MinValue, or no
			/// longer matches the cached time, and returns the removed references, or an empty
			/// array when none were removed. It iterates over a copy because removing from a
			/// dictionary while enumerating it throws.
			/// </summary>
			public IEnumerable<DocRef> VerifyCache()
			{
				List<DocRef> removedRefs = null;

				lock (_fileCache)
				{
					foreach (var pair in _fileCache.ToArray())
					{
						var date = _services.RepositoryServices.GetLocalModificationTime(pair.Key);
						if (date != DateTime.MinValue && date == pair.Value.Modified)
							continue;

						_fileCache.Remove(pair.Key);

						if (removedRefs == null)
							removedRefs = new List<DocRef>();
						removedRefs.Add(pair.Key);
					}
				}

				return removedRefs ?? (IEnumerable<DocRef>)new DocRef[0];
			}

			/// <summary>
			/// Does nothing if the reference is not cached.
			/// </summary>
			public void InvalidateCachedFile(DocRef reference)
			{
				lock (_fileCache)
				{
					_fileCache.Remove(reference);
				}
			}

			/// <summary>
			/// Bounds relative to relativeTo when it is given, otherwise the element's model
			/// bounds, converted to the model rectangle type.
			/// </summary>
			public System.Windows.Rect GetBounds(
				ViewElement element,
				ViewElement relativeTo = null)
			{
				Rect bounds;

				if (relativeTo != null)
				{
					bounds = _services.TreeServices.GetModelBounds(relativeTo, element);
				}
				else
				{
					bounds = _services.TreeServices.GetModelBounds(element);
				}
				return bounds.ToModel();
			}

			/// <summary>
			/// The top-left corner of GetBounds for the same arguments.
			/// </summary>
			public System.Windows.Point GetPosition(
				ViewElement element,
				ViewElement relativeTo = null)
			{
				var bounds = GetBounds(element, relativeTo);
				return new System.Windows.Point(bounds.X, bounds.Y);
			}

			public ITransform GetTransform(
				ViewElement fromElement,
				ViewElement toElement)
			{
				var fromView = _services.ModelViewServices.GetViewFor(fromElement);
				var toView = _services.ModelViewServices.GetViewFor(toElement);

				var transform = fromView.TransformToVisual(toView);

				// correct for translations
				// however, we need to ignore translations at the element level in select cases
				// for now - we special case:
				// - ignoring group model object offsets on the to side
				// - ignoring group model object offsets on the from side

				var correction = new Point();

				var toGroup = toElement as Group;
				if (toGroup != null)
				{
					correction = Model.Views.ViewContextHelper.GetElementsRelativePosition((IVisualContext)_services.ViewContext, toGroup).ToNative();
				}

				var fromGroup = fromElement as Group;
				if (fromGroup != null)
				{
					var groupCorrection = Model.Views.ViewContextHelper.GetElementsRelativePosition((IVisualContext)_services.ViewContext, fromGroup);
					correction = new Point(correction.X - groupCorrection.X, correction.Y - groupCorrection.Y);
				}

				var fromScroller = fromView as ScrollableContainer;
				if (fromScroller != null)
				{
					correction = new Point(correction.X - fromScroller.HorizontalOffset, correction.Y - fromScroller.VerticalOffset);					
				}

				var toScroller = toView as ScrollableContainer;
				if (toScroller != null)
				{
					correction = new Point(correction.X + toScroller.HorizontalOffset, correction.Y + toScroller.VerticalOffset);
				}

				if (correction.X != 0.0 || correction.Y != 0.0)
				{
					return new TranslatedWindowsTransform(transform, correction.X, correction.Y);
				}

				return new WindowsTransform(transform);
			}

			/// <summary>
			/// Forces layout on the layer root visual so that bounds and transforms read afterwards
			/// reflect pending changes.
			/// </summary>
			public void UpdateLayout()
			{
				_services.ModelViewServices.LayerRootVisual.UpdateLayout();
			}
		}

		#endregion
	}
}
