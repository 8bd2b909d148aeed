/*
 * Hosts the design surface on which a View is edited and inserts controls into it. OnInitialized
 * takes the designer services from the composition container, and Initialize then wires them to
 * this surface, its undo managers, the renderer and the floating properties panels. The insert
 * methods work out a position and size. Inside one undo transaction they pick a target container,
 * set bounds and add, select and report the new controls. Viewport changes re-pan the content and
 * re-place the panels. Two nested managers save selection and in-place editing state as object
 * references so that undo and redo can restore them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Injection;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Chromes;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Documents.Views.Tools;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.UX.Logging;
using Point = System.Windows.Point;
using Control = Infragistics.Prototypes.Model.Views.Control;
using ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections;

namespace Infragistics.Prototypes.Documents.Views
{
	public class ViewDesignSurface : DesignSurface
	{
		/// <summary>
		/// Passed to control initialization and AdjustNewControlBounds; TrackControlInsert sends
		/// analytics only for ToolboxDoubleClick, ToolboxDragAndDrop, AltClick, AltDrag and
		/// ImageDrop.
		/// </summary>
		public enum InsertKind
		{
			ToolboxDragAndDrop,
			ToolboxDoubleClick,
			AltDrag,
			AltClick,
			Other,
			ImageDrop,
			ImageFromStoryboard,
			Click,
			Draw,
			// Kinds under which the iOS design initializers keep the size they are given: a control swapped,
			// replaced or moved in place, and New (a freshly created control, not a pasted one).
			Swap,
			Replace,
			New,
			Move
		}

		/// <summary>
		/// Cascade step for positioned inserts: after each insert the next position moves 10 right
		/// and 10 down, so repeated inserts do not stack exactly.
		/// </summary>
		private const int InsertXOffset = 10;
		private const int InsertYOffset = 10;

		private readonly ViewVisualStructureBuilder _builder;
		private ViewDesignerServices _services;
		/// <summary>
		/// Next cascade point for positioned inserts; starts at (10,10) and is reset or pulled back
		/// into the viewport by the insert methods.
		/// </summary>
		private Point _lastInsertedPosition;
		private View _view;
		private CanvasProperties _canvasProperties;
		private ScreenPartProperties _screenPartProperties;
		private ContainerAfterDropNotificationPolicy _containerAfterDropNotificationPolicy;
		private MouseInputTask _mouseInputTask;
		/// <summary>
		/// Guards against Dispose re-entering itself; it is cleared again in the finally block.
		/// </summary>
		private bool _disposing;

		private static readonly ILog _Log = LogFactory.GetLogger( typeof( ViewDesignSurface ) );

		#region Constructors

		public ViewDesignSurface()
			: this( new ViewVisualStructureBuilder(), null, null )
		{
		}

		public ViewDesignSurface( IInputManager inputManager, IProfiler profiler )
			: this( new ViewVisualStructureBuilder(), inputManager, profiler )
		{
		}

		/// <summary>
		/// The builder given here is the one CreateStructureBuilder returns, so its BehindLayer is
		/// where the properties panels are placed.
		/// </summary>
		public ViewDesignSurface(ViewVisualStructureBuilder visualStructureBuilder, IInputManager inputManager,
								 IProfiler profiler )
			: base( inputManager, profiler )
		{
			_builder = visualStructureBuilder;
			_lastInsertedPosition = new Point( InsertXOffset, InsertYOffset );
			UseToolboxDefaultMetadata = true;
			KeyDown += ViewDesignSurfaceKeyDown;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Set inside the insert transaction to the first control that AddChildTo returned.
		/// </summary>
		public Control LastInsertedControl { get; set; }

		public ViewDesignerServices Services
		{
			get { return _services; }
		}

		public View View
		{
			get { return _view; }
			protected set { _view = value; }
		}

		public bool UseToolboxDefaultMetadata { get; set; }

		#endregion

		#region  Public Methods

		internal PackManager PackManager
		{
			// Resolved from the container on every access, not cached.
			get { return Container.GetExportedValue<PackManager>(); }
		}

		private ContainerAfterDropNotificationPolicy ContainerAfterDropNotificationPolicy
		{
			get
			{
				// Resolved lazily from _services, so it can only be read after OnInitialized has
				// set the services.
				return _containerAfterDropNotificationPolicy ??
					   ( _containerAfterDropNotificationPolicy =
						 _services.ContainerServices.GetExportedValue<ContainerAfterDropNotificationPolicy>() );
			}
		}

		private MouseInputTask MouseInputTask
		{
			get { return _mouseInputTask ?? ( _mouseInputTask = Container.GetExportedValue<MouseInputTask>() ); }
		}

		/// <summary>
		/// Order matters: the surface is handed to the services first, project options are composed
		/// before other services read them, and the undo manager is configured before the undo
		/// state managers register. The scene is edited once they are in place, and panning comes
		/// last, after Services.Initialize.
		/// </summary>
		public virtual void Initialize(DataRenderer renderer, FrameworkElement renderOwner, View view)
		{
			// Cleared so that no inherited data context reaches the surface while it is being set
			// up.
			DataContext = null;

			_view = view;
			Services.SetSurface( this );

			// Initialize profiles
			IProjectOptions projectOptions = Services.ProfileServices.GetProjectOptions(Services.Project);
			Container.ComposeExportedValue(projectOptions);
			
			Services.UndoRedoServices.ConfigureUndoManagerFor( _view );
			Services.ToolServices.ActivateTool( ( Tool )Services.MainTool, false );

			Container.GetExportedValue<TreeServices>().Register();
			Container.GetExportedValue<ItemEditingServices>().Register();

			RenderManager.ConfigureRenderer( renderer, renderOwner );
			ModelItems = new ObservableCollection<DataObject>();
			// Any model whose design metadata marks it as ignored is skipped by model-view hit
			// testing.
			Services.ModelViewServices.SetIgnorePredicate( (dataObject, uiElement) => DesignMetadata.GetIgnore( dataObject ) );

			Services.SceneEditorServices.Initialize();

			Views.Services.ControlContentsEditServices.ContainerEditServices.RootContainerUndoManager.Register(_services);
			ViewUndoRedoSelectionManager.Register( _services );		
			ViewUndoRedoDirectManipulationManager.Register( _services );
			UndoRedoPolylineEditionManager.Register(_services, _services.ContainerServices.GetExportedValue<PolylineEditionAdornerProvider>());

			Services.SceneEditorServices.EditScene( _view.DefaultScene, null );

			// open canvas properties window
			if (!Features.SupportsChromes())
			{
				_canvasProperties = new CanvasProperties { DataContext = Container.GetExportedValue<ViewportPropertiesViewModel>(), Width = 125 };
				_builder.BehindLayer.Children.Add( _canvasProperties );
				_builder.BehindLayer.MouseMove += BehindLayerMouseMove;

				_canvasProperties.Visibility = Services.ContainerEditServices.CurrentContainer.Control ==
											   Services.LayerManager.ActiveLayer
												   ? Visibility.Visible
												   : Visibility.Collapsed;

				Services.RootContainerChanged += RootContainerChanged;
				_canvasProperties.SizeChanged += PropertiesSizeChanged;
				PositionProperties( _canvasProperties );
			}

			// A screen part gets its own properties panel. It follows the same visibility rule and
			// is also re-placed whenever the current view changes.
			if ( View is ScreenPart )
			{
				_screenPartProperties = new ScreenPartProperties { DataContext = Container.GetExportedValue<ViewportPropertiesViewModel>() };
				_builder.BehindLayer.Children.Add( _screenPartProperties );
				_builder.BehindLayer.MouseMove += BehindLayerMouseMove;

				_screenPartProperties.Visibility = Services.ContainerEditServices.CurrentContainer.Control ==
											   Services.LayerManager.ActiveLayer
												   ? Visibility.Visible
												   : Visibility.Collapsed;

				_screenPartProperties.SizeChanged += PropertiesSizeChanged;

				Services.RootContainerChanged += RootContainerChanged;
				Services.SceneEditorServices.CurrentView.PropertyChanged += ViewPropertyChanged;
				PositionProperties( _screenPartProperties );
			}

			ViewportChanged += SurfaceViewportChanged;

			Services.Initialize();
			PanToTopAndCenter();
		}

		private void ViewPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			PositionProperties( _screenPartProperties );
		}

		/// <summary>
		/// Focuses the surface before selecting, so keyboard commands reach the new selection.
		/// </summary>
		public void Select( params DataObject[] control )
		{
			FocusDesignSurface();
			Services.SelectionServices.SelectOnly( control );
		}

		/// <summary>
		/// Cascade insert in viewport terms, always recorded as ToolboxDoubleClick. On reset with
		/// viewport left -50 and top 200 the point is (max(-40,10), max(210,10)) = (10,210). A
		/// point outside the viewport restarts at its top-left plus 10. The point is mapped through
		/// the root container's layer transform before insertion.
		/// </summary>
		public void InsertAutopositionedControl( Control control, bool selectItem, bool resetLastPosition )
		{
			if ( resetLastPosition )
			{
				_lastInsertedPosition = new Point( Math.Max( Viewport.Left + InsertXOffset, InsertXOffset ),
												   Math.Max( Viewport.Top + InsertYOffset, InsertYOffset ) );
			}

			if ( !Viewport.Contains( _lastInsertedPosition ) )
			{
				_lastInsertedPosition = new Point( Viewport.Left + InsertXOffset, Viewport.Top + InsertYOffset );
			}

			var layerXform = _services.LayerServices.ElementToModelViewTransformation( _services.ToVisual( _services.GetRootContainer().Control ) );
			InsertControl( control, selectItem, layerXform.Transform( _lastInsertedPosition ),
						   InsertKind.ToolboxDoubleClick );
			_lastInsertedPosition.X += InsertXOffset;
			_lastInsertedPosition.Y += InsertYOffset;
		}

		/// <summary>
		/// Like InsertAutopositionedControl, but the caller's offsets apply only on reset and the
		/// point is passed on untransformed. The fallback and the cascade step still use the
		/// 10-unit constants.
		/// </summary>
		public void InsertPositionedControl( Control control, int insertXOffset, int insertYOffset, bool selectItem, bool resetLastPosition, InsertKind kind )
		{
			if ( resetLastPosition )
			{
				_lastInsertedPosition = new Point( Math.Max( Viewport.Left + insertXOffset, insertXOffset ),
												   Math.Max( Viewport.Top + insertYOffset, insertYOffset ) );
			}

			if ( !Viewport.Contains( _lastInsertedPosition ) )
			{
				_lastInsertedPosition = new Point( Viewport.Left + InsertXOffset, Viewport.Top + InsertYOffset );
			}

			InsertControl( control, selectItem, _lastInsertedPosition,
						   kind );
			_lastInsertedPosition.X += InsertXOffset;
			_lastInsertedPosition.Y += InsertYOffset;
		}

		/// <summary>
		/// Loads the control's default metadata values and then inserts with initialization.
		/// </summary>
		public void InsertControl( Control control, bool selectItem, Point modelLayerPosition,
								   InsertKind kind, double width = double.NaN, double height = double.NaN,
								   FrameworkElement visualRepresentation = null, bool duringInteractiveCreation = false, bool alreadyInsideTransaction = false, Point? mousePosition = null)
		{
			IDesignMetadata customMetadata = Services.ControlDesignServices.GetMetadata( control );
			customMetadata.LoadDefault(control, duringInteractiveCreation);
			InsertInitializedControl(control, selectItem, modelLayerPosition, mousePosition, kind, width, height, visualRepresentation, duringInteractiveCreation);
		}

		/// <summary>
		/// Size comes from width and height, or from the metadata when they are NaN, and
		/// initialization may then replace it. Everything after that runs in one transaction:
		/// choose a container, set bounds, add, run postInsertAction, select, notify and record the
		/// result. Nothing is inserted while the root container lies inside a ScreenPartInstance.
		/// </summary>
		public void InsertInitializedControl(Control control, bool selectItem, Point modelLayerPosition, Point? mousePosition,
								   InsertKind kind, double width = double.NaN, double height = double.NaN,
								   FrameworkElement visualRepresentation = null, bool duringInteractiveCreation = false, Action postInsertAction = null, bool performInitialization = true)
		{
			// Nothing is added to a placed screen part's content while it is entered: it is read-only.
			if (Services.GetRootContainer().Control.FirstAncestor<ScreenPartInstance>() != null)
				return;
			Size size;
			IDesignMetadata customMetadata = Services.ControlDesignServices.GetMetadata(control);
			double elWidth = double.IsNaN(width) ? customMetadata.Width : width;
			// Example: with width NaN and metadata width 100, elWidth is 100.
			double elHeifgt = double.IsNaN(height) ? customMetadata.Height : height;
			size = new Size(elWidth, elHeifgt);

			if (performInitialization)
			{
				// The initializing service gets the device, viewport, last used font and
				// responsive flag, and the size it returns is the one used below.
				size = Services.ControlInitializingServices.InitializeControl(control, size, Services.View.CurrentDevice, Services.View.Device, Services.RootModelViewport, kind, Services.LastUsedFont, Services.ResponsiveServices.IsResponsiveEnabled);
			}

			Services.ExecuteInsideTransaction(SR.TransactionAddControl, () =>
			{
				// We must make sure the first container of a new control is chosen.
				// Containers not living in the container stack can hit this case.
				IContainer targetContainer = null;
				// A hovered container wins over hit testing, because such a container may not be
				// found from the position alone.
				if (MouseInputTask.HoveredContainer != null)
				{
					targetContainer = MouseInputTask.HoveredContainer.Control as IContainer;
				}

				List<Control> insertedElements = new List<Control>();

				CompositeControl composite = control as CompositeControl;
				if ( composite != null )
				{
					if( composite.Models.Length > 0 )
					{
						// Hit-test point: the mouse position if given, else the centre of the
						// dragged visual; position (100,40) with a visual of 80x20 gives (140,50).
						// Otherwise the insert position is used.
						Point sourcePoint = mousePosition ?? 
							(visualRepresentation != null ? new Point(modelLayerPosition.X + visualRepresentation.ActualWidth / 2, modelLayerPosition.Y + visualRepresentation.ActualHeight / 2) :
								  modelLayerPosition);
						targetContainer = targetContainer ?? Services.GetTargetContainerAt(sourcePoint, customMetadata, control);
						foreach( Control item in composite.Models )
						{
							var customMetadata2 = Services.ControlDesignServices.GetMetadata(item);
							customMetadata2.LoadDefault(item, duringInteractiveCreation);
							Services.ControlInitializingServices.SetDefaultColors(item);

							// Each composite model is placed at its stored offset from the insert
							// position, using the composite's own width and height for it, not the
							// computed size.
							Point xy = new Point( modelLayerPosition.X + CompositeControl.GetX( item ),
												 modelLayerPosition.Y + CompositeControl.GetY( item ) );
							AdjustNewControlBounds( item, targetContainer, xy,
													kind,
													CompositeControl.GetWidth( item )
													, CompositeControl.GetHeight( item ),  visualRepresentation );
						}
						
						// Only the first composite model is passed to AddChildTo, and whatever it
						// returns is collected.
						insertedElements.AddRange(Services.AddChildTo(targetContainer, composite.Models.First(), false, null));
					}
				}
				else
				{
					targetContainer = targetContainer ?? Services.GetTargetContainerAt(mousePosition ?? modelLayerPosition, customMetadata, control);

					AdjustNewControlBounds( control, targetContainer, modelLayerPosition,
											kind,
											size.Width
											, size.Height
											, visualRepresentation);
					insertedElements.AddRange(Services.AddChildTo(targetContainer, control, false, null));
				}

				// Runs inside the same transaction after the add, so its changes undo together
				// with the insert.
				if (postInsertAction != null)
				{
					postInsertAction();
				}

				if( selectItem )
				{
					Services.SelectionServices.SelectOnly( insertedElements );
					FocusDesignSurface();
					
					// In-place designing starts only when exactly one control was inserted.
					if (insertedElements.Count == 1)
					{
						Services.ControlDesignServices.StartDesigningNewControl(insertedElements[0]);
					}
				}

				// The after-drop notification is only for nested containers, not the root or the
				// annotations layer (nor none, left by an empty composite with nothing hovered).
				if( targetContainer != null && targetContainer != Services.GetRootContainer().Control 
					&& targetContainer != Services.LayerManager.AnnotationsLayer )
				{
					ContainerAfterDropNotificationPolicy.ActivateOnItem( targetContainer.Owner );
				}

				if (insertedElements.Count > 0)
				{
					LastInsertedControl = insertedElements[0];
				}
			} );
		}

		/// <summary>
		/// Pans so the content is centred horizontally when it fits with its left padding, and
		/// otherwise keeps its left edge paddingLeft inside the viewport. Vertically, 35 units at
		/// the bottom are always left free. Example: viewport height 600, content height 520 and
		/// paddingTop 30 fit (550 &lt; 565). The spare space is (565-520)/2 = 22.5, so py drops by
		/// 7.5 and the top gap becomes 30.
		/// </summary>
		public void PanToTopAndCenter()
		{
			// A surface with no layout width yet cannot be panned meaningfully.
			if (ActualWidth == 0.0)
				return;

			int chromePropertiesMargin = (int)Adorners.RulersAndGuidesAdorner.GetChromePropertiesMargin(_services);

			var rootContent = Services.LayerManager.ActiveContent;
			if (rootContent == null) return;

			int paddingTop = 30;
			int paddingLeft = 35;

			// On a non-default device with chromes, the chrome's visual offset and the taller of
			// the properties margin and device offset are added to the padding.
			if (!View.Device.IsDefault && Features.SupportsChromes())
			{
				var visualOffset = Chrome.GetVisualOffset(View.CurrentDevice, View.Device.Orientation);
				paddingLeft += (int)visualOffset.X;
				paddingTop += Math.Max(chromePropertiesMargin, View.CurrentDevice.ChromePropertiesOffsetTop);
			}
			else if (Design.GetShowGuides(View) && Features.SupportsRulers())
			{
				paddingTop += chromePropertiesMargin;
			}
			
			// A sized viewbox gives the content rectangle directly; otherwise the model bounds of
			// the active content are measured.
			var contentVisualBounds = rootContent.Viewbox.Size.HasValue
				? new Rect(rootContent.Viewbox.Offset.X, rootContent.Viewbox.Offset.Y, rootContent.Viewbox.Size.Value.Width, (double)rootContent.Viewbox.Size.Value.Height)
				: _services.TreeServices.GetModelBounds(rootContent);

			var px = contentVisualBounds.Width + paddingLeft < Viewport.Width
				? contentVisualBounds.Left + contentVisualBounds.Width / 2
				: ViewportCenter.X + (contentVisualBounds.Left - Viewport.Left - paddingLeft);

			var py = 0.0;

			if (contentVisualBounds.Height + paddingTop < Viewport.Height - 35)
			{
				py = contentVisualBounds.Top + contentVisualBounds.Height / 2;

				var extraVSpaceWhenCentered = (Viewport.Height - 35 - contentVisualBounds.Height) / 2;
				if (extraVSpaceWhenCentered < paddingTop)
				{
					py -= paddingTop - extraVSpaceWhenCentered;
				}
			}
			else
			{
				// Content that is too tall is panned so that its top sits paddingTop below the
				// viewport top.
				py = ViewportCenter.Y + (contentVisualBounds.Top - Viewport.Top - paddingTop);
			}

			ViewportCenter = new Point(px, py);
		}
		#endregion

		/// <summary>
		/// Unhooks the handlers that refer to the services and panels, disposes the base surface
		/// and then drops the references.
		/// </summary>
		public override void Dispose()
		{
			if (_disposing) return; _disposing = true;

			try
			{
				if (_services != null)
					_services.RootContainerChanged -= RootContainerChanged;
				if ( _canvasProperties != null )
					_canvasProperties.SizeChanged -= PropertiesSizeChanged;
				if ( _screenPartProperties != null )
					_screenPartProperties.SizeChanged -= PropertiesSizeChanged;

				base.Dispose();

				_services = null;
				_canvasProperties = null;
				_view = null;
			}
			finally
			{
				_disposing = false;
			}
		}

		protected override object GetMetadataKey()
		{
			return new ViewDesignerDependencies();
		}

		protected override IVisualStructureBuilder CreateStructureBuilder()
		{
			return _builder;
		}

		/// <summary>
		/// The services exist from here on; Initialize and every handler that reads Services depend
		/// on this having run.
		/// </summary>
		protected override void OnInitialized()
		{
			_services = CreateServices();
		}

		protected virtual ViewDesignerServices CreateServices()
		{
			return Container.GetExportedValue<ViewDesignerServices>();
		}

		/// <summary>
		/// Home and End are marked handled so that they never scroll the surface.
		/// </summary>
		private static void ViewDesignSurfaceKeyDown( object sender, KeyEventArgs e )
		{
			// block the keyboard commands for managing the scrollbar.
			if( e.Key == Key.Home || e.Key == Key.End )
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Recomputes the panels' visibility with the same active-layer test Initialize used.
		/// </summary>
		private void RootContainerChanged( object sender, EventArgs e )
		{
			var visibility = Services.ContainerEditServices.CurrentContainer.Control == Services.LayerManager.ActiveLayer
												   ? Visibility.Visible
												   : Visibility.Collapsed;
			if ( _canvasProperties != null )
				_canvasProperties.Visibility = visibility;
			if ( _screenPartProperties != null )
				_screenPartProperties.Visibility = visibility;
		}

		private void PropertiesSizeChanged( object sender, SizeChangedEventArgs e )
		{
			PositionProperties( sender as FrameworkElement );
		}

		/// <summary>
		/// Needs an open transaction and a non-null container. The position is mapped from the
		/// current view's content into the container. Example: a non-movable control is placed at
		/// (0,0) whatever the point. Integer casts truncate, so 12.7 becomes 12.
		/// </summary>
		private void AdjustNewControlBounds( Control control, IContainer inContainer, Point modelLayerPosition,
											 InsertKind kind,
											 double width = double.NaN, double height = double.NaN,
											 FrameworkElement visualRepresentation = null )
		{
			DataContract.Requires( Services.UndoRedoServices.IsTransactionInProgress, "Services.UndoRedoServices.IsTransactionInProgress" );
			_Log.Debug( "INSERT control {0} at {1} w:{2} h:{3} visual:{4} by:{5}", control, modelLayerPosition, width, height, visualRepresentation != null, kind );

			TrackControlInsert( kind, control.GetDataType().FullName );

			IDesignMetadata customMetadata = Services.ControlDesignServices.GetMetadata( control );

			ITransform xform = ((IVisualContext)Services.ViewContext).GetTransform(
				Services.SceneEditorServices.CurrentView.Content,
				inContainer.Control);

			System.Windows.Point modelLayerPoint = xform.Transform( new System.Windows.Point(modelLayerPosition.X, modelLayerPosition.Y) );

			double elWidth = double.IsNaN(width) ? customMetadata.Width : width;
			double elHeifgt = double.IsNaN(height) ? customMetadata.Height : height;
			var size = new Size(elWidth, elHeifgt);
			
			elWidth = size.Width;
			elHeifgt = size.Height;

			// All-zero bounds mean a fresh control. It gets the given size unless that is NaN or
			// the axis cannot be resized, in which case it gets the minimum. Its max is
			// int.MaxValue, and an axis is auto-sized when its size is NaN or when it cannot
			// resize and fixed bounds are not required.
			Bounds b = BoundsHelper.GetBounds( control );
			if ( b.Top == 0 &&
				 b.Left == 0 &&
				 b.Width == 0 &&
				 b.Height == 0)
			{
				// initial value
				b = Bounds.Create( customMetadata.IsMovable ? ( int )modelLayerPoint.X : 0
								   , customMetadata.IsMovable ? ( int )modelLayerPoint.Y : 0
								   , double.IsNaN( elWidth ) || ( customMetadata.ResizeDirection & ResizeDirection.HorizontalMask ) == 0
										 ? customMetadata.MinWidth
										 : ( int )elWidth
								   , double.IsNaN( elHeifgt ) || ( customMetadata.ResizeDirection & ResizeDirection.VerticalMask ) == 0
										 ? customMetadata.MinHeight
										 : ( int )elHeifgt
								   , customMetadata.MinWidth, int.MaxValue, customMetadata.MinHeight, int.MaxValue
								   , double.IsNaN( elWidth ) || ( customMetadata.ResizeDirection & ResizeDirection.HorizontalMask ) == 0 &&
									 !customMetadata.MustHaveFixedBounds
								   , double.IsNaN( elHeifgt ) || ( customMetadata.ResizeDirection & ResizeDirection.VerticalMask ) == 0 &&
									 !customMetadata.MustHaveFixedBounds );
			}
			else
			{
				// Controls with bounds keep their own width or height wherever the caller passed
				// NaN.
				double elWidth2 = double.IsNaN( width ) ? b.Width : width;
				double elHeifgt2 = double.IsNaN( height ) ? b.Height : height;
				b = b.MoveTo( customMetadata.IsMovable ? ( int )modelLayerPoint.X : 0
							  , customMetadata.IsMovable ? ( int )modelLayerPoint.Y : 0 ).ResizeTo( ( int )elWidth2, ( int )elHeifgt2 );
			}

			BoundsHelper.SetBounds( control, b );
		}

		/// <summary>
		/// Re-places both panels and clips the surface to the real viewport size so content does
		/// not draw outside it.
		/// </summary>
		private void SurfaceViewportChanged( object sender, ViewportChangedEventArgs e )
		{
			PositionProperties( _canvasProperties );
			PositionProperties( _screenPartProperties );
			Clip = new RectangleGeometry {Rect = new Rect(0, 0, e.ViewportRealSize.Width, e.ViewportRealSize.Height) };
		}

		/// <summary>
		/// Aligns the panel's left edge with the scene content and puts it above by its own height
		/// plus the chrome margin. Example: upper-left (200,150), height 24, margin 10 gives top
		/// 116.
		/// </summary>
		private void PositionProperties(FrameworkElement properties)
		{
			if( Services == null || Services.LayerManager.ActiveContent == null || properties == null )
			{
				return;
			}

			var realViewport = Services.ToVisual( Services.SceneEditorServices.SceneView.Content );
			var upperLeft = realViewport.TransformToVisual( _builder.BehindLayer ).Transform( new Point() );
			Canvas.SetLeft( properties, ( int )upperLeft.X );

			// we don't override the orientation control visual offset on the Y, since we can't know if there
			// is a title bar or not. Once we have the ability to move the chrome around we could own that and 
			// display the visual type based on that.
			Canvas.SetTop( properties, ( int )( upperLeft.Y - properties.ActualHeight 
				- Infragistics.Prototypes.Documents.Views.Adorners.RulersAndGuidesAdorner.GetChromePropertiesMargin(Services) ) );
		}

		/// <summary>
		/// Over a visible control the behind layer stops hit testing, so the panels do not capture
		/// clicks, and tracking moves to the surface's own MouseMove.
		/// </summary>
		private void BehindLayerMouseMove(object sender, MouseEventArgs e)
		{
			if (IsThereAVisibleControlAt(e))
			{
				// prevent interaction with toolbars
				_builder.BehindLayer.IsHitTestVisible = false;
				_builder.BehindLayer.MouseMove -= BehindLayerMouseMove;

				// once interaction has been prevented on the toolbars, then swap the event handler to the viewport so that when the mouse
				// moves away from  a valid control area, we can re-enable the hit testing of the toolbars
				this.MouseMove += ViewDesignSurfaceMouseMove;
			}
		}

		/// <summary>
		/// The mirror of BehindLayerMouseMove: once no control is under the pointer, panel hit
		/// testing returns and tracking moves back to the behind layer.
		/// </summary>
		private void ViewDesignSurfaceMouseMove(object sender, MouseEventArgs e)
		{
			if (!IsThereAVisibleControlAt(e))
			{
				// allow interaction with toolbars again
				_builder.BehindLayer.IsHitTestVisible = true;
				this.MouseMove -= ViewDesignSurfaceMouseMove;

				// once interaction has been re-enabled on the toolbars, then swap the event handler back to the toolbars layer so that when the mouse
				// moves over a valid control area, we can disable the hit testing of the toolbars again
				_builder.BehindLayer.MouseMove += BehindLayerMouseMove;
			}
		}

		/// <summary>
		/// Models that are not controls always pass the filter, while controls pass only when
		/// visible. A layer found first counts as empty space.
		/// </summary>
		private bool IsThereAVisibleControlAt(MouseEventArgs e)
		{
			Func<DataObject, bool> predicate = m =>
			{
				Control control = m as Control;
				return control == null || control.IsVisible;
			};
			var model = Services.ModelViewServices.GetModelsAt(e.GetPosition(null), predicate).FirstOrDefault();

			return model != null && !(model is Layer);
		}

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

		/// <summary>
		/// Saves the element being edited in place as an object reference plus the peer's state. On
		/// restore it resumes editing on that element, or clears the peer when the element is gone.
		/// </summary>
		private class ViewUndoRedoDirectManipulationManager : UndoRedoStateManager<Tuple<string, object>>
		{
			private readonly ViewDesignerServices _services;

			private ViewUndoRedoDirectManipulationManager(ViewDesignerServices services)
				: base(services)
			{
				_services = services;
			}

			public static void Register(ViewDesignerServices services)
			{
				new ViewUndoRedoDirectManipulationManager(services).Register();
			}

			protected override Tuple<string, object> GetState()
			{
				IDesignPeer peer = Services.ControlDesignServices.DesignPeer;
				if (peer != null)
				{
					Control control = peer.Control as Control;
					if (control != null)
					{
						return Tuple.Create(ObjectReference.Build(control), peer.State);
					}
				}

				return null;
			}

			/// <summary>
			/// Restoring while the transaction is still open would rebuild editing in the middle of
			/// the change, so nothing happens until it has ended.
			/// </summary>
			protected override void SetState(Tuple<string, object> state)
			{
				// only reconstruct the editing state if the data transaction is ended.
				if (IsEnded)
				{
					if (state != null)
					{
						ViewElement element = _services.SceneEditorServices.Get(state.Item1, false);
						if (element != null)
						{
							_services.ControlDesignServices.TryBeginEditOnState(element, state.Item2, true);
							return;
						}
					}

					Services.ControlDesignServices.DesignPeer = null;
				}
			}
		}

		/// <summary>
		/// Saves the selected controls and any sub-selected control as object references, or
		/// nothing when the selection holds no controls.
		/// </summary>
		private class ViewUndoRedoSelectionManager : UndoRedoStateManager<Tuple<string[], string>>
		{
			private readonly ViewDesignerServices _services;

			private ViewUndoRedoSelectionManager(ViewDesignerServices services)
				: base(services)
			{
				_services = services;
			}

			public static void Register(ViewDesignerServices services)
			{
				new ViewUndoRedoSelectionManager(services).Register();
			}

			protected override Tuple<string[], string> GetState()
			{
				string[] selection = Services.SelectionServices.Selection.OfType<Control>()
					.Select(ObjectReference.Build).ToArray();

				if (selection.Length > 0)
				{
					Control subSelection = Services.SelectionServices.SubSelection as Control;
					return subSelection != null
							   ? Tuple.Create(selection, ObjectReference.Build(subSelection))
							   : Tuple.Create(selection, (string)null);
				}

				return null;
			}

			protected override void SetState(Tuple<string[], string> state)
			{
				// only reconstruct the selection state if the data transaction is ended.
				if (IsEnded && state != null)
				{
					// References that no longer resolve to a control are dropped, so undo can
					// restore a smaller selection without failing.
					var selectedControls = state.Item1.Select(id => _services.SceneEditorServices.Get(id, false) as Control)
												.Where(c => c != null);
					Services.SelectionServices.SelectOnly(selectedControls);

					if (state.Item2 != null)
					{
						var subselected = _services.SceneEditorServices.Get(state.Item2, false) as Control;
						if (subselected != null)
						{
							_services.ControlDesignServices.ActivateCell(subselected, false);
						}
					}
				}
			}
		}
	}
}
