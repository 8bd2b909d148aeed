/*
 * Hosts a view design surface inside a user control and ties it to the designer UI around it: the
 * toolbox, the states explorer and preview, the interactions drawer (timeline), the quick actions
 * box, the scroll bars and mouse-wheel panning. The constructor creates the surface and defers all
 * setup that needs its services to the surface's Initialized event. SurfaceInitialized then loads
 * the view, builds and binds the view model, makes it the DataContext, raises notices and hooks
 * viewport and screen-size events. Scroll bars follow the viewport through UpdateScrolls, and
 * scroll-bar drags move the viewport center back, with _updateScrollsEnabled cleared during the
 * move so the resulting viewport change does not reset the bars. The nested ControlShellServices
 * lets the surface's container reach the view model through this control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.UX.Logging;
using Image = Infragistics.Prototypes.Model.Views.Controls.Image;
using MouseWheelEventArgs = System.Windows.Input.MouseWheelEventArgs;

namespace Infragistics.Prototypes.Documents.Views
{
	public partial class ViewDesignerControl : UserControl, IDisposable
	{
		/// <summary>
		/// Registered with null metadata, so it defaults to false. PreviewMouseEnter and
		/// PreviewMouseLeave set it, and because it is a dependency property it can be bound or
		/// styled against.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverPreviewProperty = DependencyProperty.Register("IsMouseOverPreview", typeof (bool), typeof (ViewDesignerControl), null);
		/// <summary>
		/// Multiplier applied to a wheel Delta before Pan, which scales it again by 100 / Zoom. A
		/// Delta of 120 moves the center 60 units at Zoom 100 and 30 units at Zoom 200.
		/// </summary>
		public const double WheelPanningSpeed = 0.5;

		private static readonly ILog _Log = LogFactory.GetLogger(typeof (ViewDesignerControl));
		/// <summary>
		/// Elements inside which a click does not dismiss the states preview; PreviewDismissed
		/// checks them.
		/// </summary>
		private readonly List<FrameworkElement> _ignoreToDismissStateExplorer;
		private View _view;
		private ViewDesignerServices _designServices;
		/// <summary>
		/// Set by Unloaded only once the surface is initialized. The next Loaded then just
		/// refreshes the toolbox and clears the flag instead of re-adding the surface.
		/// </summary>
		private bool _wasUnloaded;
		/// <summary>
		/// Remembered toolbox state. The parameterless UpdateToolboxEnabled ANDs it with
		/// IsEditingEnabled, so once it is false only OnIsEditingEnabledChanged can turn it back
		/// on.
		/// </summary>
		private bool _isToolboxEnabled;
		private ViewDesignerControlBoundViewModel _viewDesignerViewModel;
		/// <summary>
		/// ViewContent found inside the surface after initialization. It may be null, in which case
		/// zoom changes are not forwarded to it.
		/// </summary>
		private ViewContent _surfaceViewContent;
		/// <summary>
		/// Cleared while a scroll-bar handler moves the viewport, so UpdateScrolls does nothing
		/// during that move.
		/// </summary>
		private bool _updateScrollsEnabled = true;
		/// <summary>
		/// Stops DesignServices from being fetched again and makes DropImage and AddImageBackground
		/// do nothing after Dispose.
		/// </summary>
		private bool _isDisposed;

		public ViewDesignerControl()
		{
			this.InitializeComponent();

			this._isToolboxEnabled = true;

			// The static factory lets callers substitute the surface; when it is null a default
			// ViewDesignSurface is created.
			this.Surface = DesignSurfaceFactory == null ? new ViewDesignSurface() : DesignSurfaceFactory();

			// Anything needing the surface's container or services waits for this event.
			this.Surface.Initialized += this.SurfaceInitialized;
			// The states explorer's double-clicked and deleted states go to the designer's commands.
			this.StatesFlow.StateSelected += (sender, e) => this._viewDesignerViewModel.SelectState.Execute(e);
			this.StatesFlow.StateDeleted += (sender, e) => this._viewDesignerViewModel.DeleteState.Execute(e);
			// Its menu's export goes to StatesToExport, and it closes itself (Closed) after exporting to a storyboard.
			this.StatesFlow.StatesToExport += (sender, e) => this._viewDesignerViewModel.StatesToExport.Execute(e);
			this.StatesFlow.Closed += (sender, e) => this._viewDesignerViewModel.CloseExplorer.Execute();
			this.Loaded += this.OnViewDesignerControlLoaded;
			this.Unloaded += this.OnViewDesignerControlUnloaded;

			// No source for bindings until SurfaceInitialized assigns the view model.
			this.DataContext = null;
			// Stays hidden until the end of SurfaceInitialized, which also returns early without
			// showing it if the view fails to open.
			this.StatesPreviewContainer.Visibility = Visibility.Collapsed;

			this.InteractionsDrawer.Expanded += this.OnInteractionsDrawerExpanded;
			this.InteractionsDrawer.Collapsed += this.OnInteractionsDrawerCollapsed;
			// Starts closed; SurfaceInitialized later decides the real collapsed state from the
			// edited scene.
			this.InteractionsDrawer.CloseDrawer();

			// Clicks inside these elements do not close the states preview (see PreviewDismissed).
			this._ignoreToDismissStateExplorer = new List<FrameworkElement>()
  			{
				this.ViewScreenInteractions,
				this.RunDropDown,
				this.HighlightInteractionsButton,
			};
		}

		/// <summary>
		/// Static, so it is shared by every instance and read only at construction.
		/// </summary>
		public static Func<ViewDesignSurface> DesignSurfaceFactory { get; set; }

		public ViewDesignSurface Surface { get; set; }

		/// <summary>
		/// Passed to the surface's Initialize together with the view.
		/// </summary>
		public FrameworkElement RenderOwner { get; set; }

		/// <summary>
		/// Must be set before the surface raises Initialized; when it is null, SurfaceInitialized
		/// skips all view setup.
		/// </summary>
		public View View
		{
			get { return this._view; }
			set { this._view = value; }
		}

		public bool IsMouseOverPreview
		{
			get { return (bool) GetValue(IsMouseOverPreviewProperty); }
			set { SetValue(IsMouseOverPreviewProperty, value); }
		}

		/// <summary>
		/// Fetched lazily from the surface container on first read, which also subscribes to
		/// IsEditingEnabledChanged. After Dispose the field is cleared and _isDisposed blocks
		/// refetching, so it returns null.
		/// </summary>
		public ViewDesignerServices DesignServices
		{
			get
			{
				if (this._designServices == null && !this._isDisposed)
				{
					this._designServices = this.Surface.Container.GetExportedValue<ViewDesignerServices>();
					this._designServices.IsEditingEnabledChanged += this.OnIsEditingEnabledChanged;
				}

				return this._designServices;
			}
		}

		/// <summary>
		/// Sets _isDisposed first so nothing can refetch DesignServices during teardown. It unbinds
		/// the view model before disposing the surface, then releases the drawer, layout children
		/// and preview. InitializeViewDesignSurface also calls it when a view cannot be opened.
		/// </summary>
		public void Dispose()
		{
			this._isDisposed = true;

			this.DataContext = null;

			// Removes the wheel handlers added at the end of SurfaceInitialized.
			HorizontalMouseWheelHelper.UnregisterHorizontalMouseWheel(this.Surface, this.OnHorizontalMouseWheel);
			this.Surface.RemoveHandler(MouseWheelEvent, new MouseWheelEventHandler(this.OnVerticalMouseWheel));

			this.Toolbox.Dispose();

			// The view model exists only if SurfaceInitialized got past loading the view.
			if (this._viewDesignerViewModel != null)
			{
				this._viewDesignerViewModel.Unbind();
				this._viewDesignerViewModel.PropertyChanged -= this.ViewModelPropertyChanged;
				this._viewDesignerViewModel = null;
			}

			this.Surface.Dispose();

			if (this._designServices != null)
			{
				this._designServices.IsEditingEnabledChanged -= this.OnIsEditingEnabledChanged;
				this._designServices = null;
			}

			// The drawer field is set to null below, which UpdateTimelineMaxHeight guards against.
			if (this.InteractionsDrawer != null)
			{
				this.InteractionsDrawer.Expanded -= this.OnInteractionsDrawerExpanded;
				this.InteractionsDrawer.Collapsed -= this.OnInteractionsDrawerCollapsed;
				this.InteractionsDrawer.ClearStateMinSizes();
				this.InteractionsDrawer.CurrentState = null;
				this.InteractionsDrawer.Header = null;
				this.InteractionsDrawer.Content = null;
				this.InteractionsDrawer = null;
			}

			this.LayoutRoot.Children.Clear();

			this.AnimationsPanelControl.Content = null;

			// Detaches the size handler that Loaded attached, then drops the preview.
			if (this.StatesPreview != null)
			{
				this.StatesPreviewContainer.Children.Clear();
				this.StatesPreview.Image.SizeChanged -= this.OnStatesPreviewImageSizeChanged;

				this.StatesPreview.Services = null;
				this.StatesPreview = null;
			}
		}

		/// <summary>
		/// Copies a dropped image into the active project's images folder and inserts an Image
		/// control for it. It returns the new SourcePath, or null when disposed or when the
		/// extension is not a valid image type. With absoluteLocation, the point is in root-visual
		/// coordinates and is shifted by the surface's offset: a surface at (200,50) turns a drop
		/// at (500,300) into (300,250). Both coordinates at double.MinValue mean no position, and
		/// the viewport's center is used instead.
		/// </summary>
		internal DocRef DropImage(Point location, System.IO.FileInfo droppedFile, bool absoluteLocation = false)
		{
			if (this._isDisposed)
			{
				return null;
			}

			if (absoluteLocation)
			{
				var screenLocation = this.Surface.TransformToVisual(Application.Current.RootVisual).Transform(new Point());
				if (location.X == double.MinValue && location.Y == double.MinValue)
				{
					var viewportCenter = this._designServices.ViewportServices.ViewportRealSize;
					location.X = viewportCenter.Width / 2;
					location.Y = this._designServices.ViewportServices.ViewportRealSize.Height / 2;
				}
				else
				{
					location.X -= screenLocation.X;
					location.Y -= screenLocation.Y;
				}
			}

			// Checked before anything is copied, so an invalid file leaves the project untouched.
			if (!File.IsValidImageExtension(droppedFile.Name))
			{
				return null;
			}

			var control = new Image {SourcePath = this.Surface.Services.ImageServices.AddNewImageToImagesFolder(droppedFile, this.Surface.Services.EnvironmentServices.ActiveProject)};
			// Surface-relative point converted to model-view canvas coordinates before insertion.
			this.Surface.InsertControl(control, true, this.Surface.Services.LayerServices.InputToModelViewCanvasTransformation.Transform(location), ViewDesignSurface.InsertKind.ImageDrop);

			return control.SourcePath;
		}

		/// <summary>
		/// Inserts the given image at the canvas origin, sized to the page canvas width and height;
		/// does nothing once disposed.
		/// </summary>
		internal void AddImageBackground(string imagePath)
		{
			if (this._isDisposed)
			{
				return;
			}

			var image = new Image {SourcePath = new DocRef(imagePath)};
			var canvasSize = this.DesignServices.PageViewportServices.CanvasSize;
			this.Surface.InsertControl(image, true, new Point(), ViewDesignSurface.InsertKind.ImageFromStoryboard, canvasSize.Width, canvasSize.Height, null, false, true);
		}

		/// <summary>
		/// Sets the toolbox straight to the editing flag and overwrites _isToolboxEnabled, so
		/// re-enabling editing re-enables the toolbox.
		/// </summary>
		private void OnIsEditingEnabledChanged(object sender, EventArgs e)
		{
			this.UpdateToolboxEnabled(this.DesignServices.IsEditingEnabled);
		}

		/// <summary>
		/// Hides the states preview and detaches the image size handler, which Loaded reattaches.
		/// </summary>
		private void OnViewDesignerControlUnloaded(object sender, RoutedEventArgs e)
		{
			if (this._viewDesignerViewModel != null)
			{
				this._viewDesignerViewModel.StatesPreviewVisible = false;
			}

			if (this.StatesPreview != null)
			{
				this.StatesPreview.Image.SizeChanged -= this.OnStatesPreviewImageSizeChanged;
			}

			if (!this._wasUnloaded && this.Surface.IsInitialized)
			{
				this._wasUnloaded = true;
			}
		}

		/// <summary>
		/// Does nothing until SurfaceInitialized has read DesignServices (the field, not the
		/// property, is checked). The size handler is removed before being added so repeated Loaded
		/// events attach it once. After an unload only the toolbox is refreshed; otherwise the
		/// surface is added to an empty container.
		/// </summary>
		private void OnViewDesignerControlLoaded(object sender, RoutedEventArgs e)
		{
			if (this._designServices == null)
			{
				return;
			}

			this.StatesPreview.Image.SizeChanged -= this.OnStatesPreviewImageSizeChanged;
			this.StatesPreview.Image.SizeChanged += this.OnStatesPreviewImageSizeChanged;

			if (this._wasUnloaded)
			{
				if (!this._designServices.IsDisposed)
				{
					// Skipped when the services were disposed meanwhile.
					this.UpdateToolboxEnabled();
				}
				this._wasUnloaded = false;
				return;
			}

			if (this.SurfaceContainer.Children.Count == 0)
			{
				this.SurfaceContainer.Children.Add(this.Surface);
			}
		}

		/// <summary>
		/// Collapsing and expanding the drawer both resync whether the timeline is enabled.
		/// </summary>
		private void OnInteractionsDrawerCollapsed(object sender, EventArgs e)
		{
			this.UpdateTimelineBinding();
		}

		private void OnInteractionsDrawerExpanded(object sender, EventArgs e)
		{
			this.UpdateTimelineBinding();
		}

		/// <summary>
		/// Pan subtracts the delta, so the negated Delta moves the center right: Delta 120 at Zoom
		/// 100 adds 60 to X.
		/// </summary>
		private void OnHorizontalMouseWheel(object sender, Infragistics.Prototypes.Extensions.MouseWheelEventArgs e)
		{
			this.Pan(new Point(-e.Delta * ViewDesignerControl.WheelPanningSpeed, 0));
		}

		/// <summary>
		/// Does nothing with Shift held; otherwise a positive Delta lowers the center's Y, by 60
		/// for Delta 120 at Zoom 100.
		/// </summary>
		private void OnVerticalMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
			{
				this.Pan(new Point(0, e.Delta * WheelPanningSpeed));
			}
		}

		private void UpdateToolboxEnabled()
		{
			this.UpdateToolboxEnabled(this._isToolboxEnabled && this.DesignServices.IsEditingEnabled);
		}

		/// <summary>
		/// Both the remembered flag and the actual control are updated together.
		/// </summary>
		private void UpdateToolboxEnabled(bool enabled)
		{
			this._isToolboxEnabled = enabled;
			this.Toolbox.IsEnabled = enabled;
		}

		/// <summary>
		/// No-op before the view model exists; a collapsed drawer disables the timeline, an
		/// expanded one enables it.
		/// </summary>
		private void UpdateTimelineBinding()
		{
			if (this._viewDesignerViewModel != null)
			{
				if (this.InteractionsDrawer.IsCollapsed)
				{
					this._viewDesignerViewModel.DisableTimeline();
				}
				else
				{
					this._viewDesignerViewModel.EnableTimeline();
				}
			}
		}

		/// <summary>
		/// Main setup, run once the surface has its container. Shell services are registered first,
		/// so later container users can resolve IViewDesignerShellServices. If the view fails to
		/// load, the control is already disposed and the method returns without showing the preview
		/// container.
		/// </summary>
		private void SurfaceInitialized(object sender, EventArgs e)
		{
			var surface = (ViewDesignSurface)sender;

			// ControlShellServices forwards to _viewDesignerViewModel, which is still null here,
			// so notice calls made before the view model is created return null or false.
			this.Surface.Container.ComposeExportedValue<IViewDesignerShellServices>(new ControlShellServices(this));

			this.Surface.AllowDrop = true;

			if (this._view != null)
			{
				if (!this.InitializeViewDesignSurface(surface))
				{
					return;
				}
				var shellServices = this.Surface.Container.GetExportedValue<IShellServices>();
				this.Toolbox.Initialize(surface, shellServices, this.SurfaceOverlay);
				// The view model is created and bound before becoming the DataContext, so bindings
				// see a bound model.
				this._viewDesignerViewModel = new ViewDesignerControlBoundViewModel(surface.Services, this.PhaseEditor, shellServices);
				this._viewDesignerViewModel.Bind();
				this._viewDesignerViewModel.PropertyChanged += this.ViewModelPropertyChanged;

				this.DataContext = this._viewDesignerViewModel;

				var designServices = this.DesignServices;
				var sceneEditorServices = designServices.SceneEditorServices;
				// Each entry holds a state, a repeater and its operations. The notice gets one
				// item per repeater, whose action opens the timeline, and _repeaterNotice keeps it
				// so RemoveNoticesFromState can prune it.
				var repeatersWithWrongOperations = sceneEditorServices.GetRepeatersWithWrongOperations().ToList();
				if (repeatersWithWrongOperations.Count > 0)
				{
					var viewModel = this._repeaterNotice = new RepeaterTemplatesProblemNoticeViewModel(this._viewDesignerViewModel.TimelineViewModel, this.Surface.Services);
					foreach (var repeater in repeatersWithWrongOperations)
					{
						viewModel.RepeaterStateItems.Add(new RepeaterStateItem(this.Surface.Services, () => this.Surface.Services.ViewDesignerShellServices.IsTimelineOpen = true)
						{
							State = repeater.Item1,
							Repeater = repeater.Item2,
							Operations = repeater.Item3
						});
					}
					this.Surface.Services.ViewDesignerShellServices.AddNotice(NotificationArea.ActionsBar, viewModel);
					AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CBackwardIncompatibility, AnalyticsTracker.ARepeaterInvalidOperations);
				}

				// Runs through the shell services, which now reach a non-null view model.
				if (this.Surface.Services.ViewDesignerShellServices.HasVersionCompatibilityProblems())
				{
					this.Surface.Services.ViewDesignerShellServices.AddNotice(NotificationArea.ActionsBar, new VersionCompatibilityNoticeViewModel());
				}

				sceneEditorServices.EditedStateChanged += this.OnEditedStateChanged;

				this.LayoutRoot.SizeChanged += this.LayoutRootSizeChanged;

				this.UpdateToolboxEnabled();

				this._surfaceViewContent = surface.FindVisualChildByType<ViewContent>();
				surface.ViewportChanged += this.SurfaceViewportChanged;
				surface.Services.ScreenSizeServices.ScreenSizeChanged += this.TreeServicesScreenSizeChanged;

				var quickActions = this.Surface.Container.GetExportedValue<Documents.Controls.QuickActionsBox>();
				quickActions.Initialize(this.Surface.Services);
				this.QuickActionsBoxContainer.Content = quickActions;

				// Starts collapsed unless a transition is being edited or the scene has two or
				// more key frames. One key frame gives collapsed, two give expanded.
				this.InteractionsDrawer.IsCollapsed = !sceneEditorServices.IsEditingTransition && sceneEditorServices.CurrentScene.KeyFrames.Count < 2;
				// Re-applies the same rule (not user-collapsed), sets the drawer's state, and then
				// matches the timeline to the collapsed flag.
				this.UpdateInteractionsDrawer();
				this.UpdateTimelineBinding();

				// Margins are taken from the current scroll bar layout.
				this.SetPropertyEditorAdornerMargins();

				this.UpdateScrolls();
				this.HeaderLip.Visibility = Visibility.Visible;
				// Registered with handledEventsToo, so wheel events already handled by children of
				// the surface still pan.
				HorizontalMouseWheelHelper.RegisterHorizontalMouseWheel(this.Surface, this.OnHorizontalMouseWheel, true);
				this.Surface.AddHandler(MouseWheelEvent, new MouseWheelEventHandler(this.OnVerticalMouseWheel), true);

				surface.Services.ContainerServices.GetExportedValue<DocumentDesignerDependencies>().InitializeServices();
			}

			// Runs even when no view is set.
			this.StatesPreviewContainer.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Returns true once the view loads, showing a popup if the document fixer reported errors.
		/// On InvalidViewDocumentException it shows an error dialog with the file's name and
		/// directory, makes closing that dialog raise Closed, disposes this control and returns
		/// false.
		/// </summary>
		private bool InitializeViewDesignSurface(ViewDesignSurface surface)
		{
			var renderer = this.Surface.Container.GetExportedValue<IDataRenderServices>();
			try
			{
				surface.Initialize(renderer.GetDataRenderer(RenderStyle.Interactive), this.RenderOwner, this._view);
				if (surface.Services.SceneEditorServices.FixReport.Errors.Count > 0)
				{
					surface.Services.NotificationServices.InformPopup(SR.DocumentFixerDocumentFixedDescription);
				}
				return true;
			}
			catch (InvalidViewDocumentException ex)
			{
				var contentFile = surface.Services.EnvironmentServices.GetContentFile(this._view);
				var path = contentFile.FullName;
				var viewModel = new Services.NotificationDialogs.UnableToOpenScreenDialogViewModel(surface.Services.ContainerServices.GetExportedValue<IEnvironmentInfoServices>());
				// Delegate combination keeps any existing close action and adds NotifyClosed after
				// it.
				viewModel.Close = viewModel.Close + new Action(this.NotifyClosed);
				viewModel.FileName = System.IO.Path.GetFileName(path);
				viewModel.FilePath = System.IO.Path.GetDirectoryName(path);
				viewModel.DocumentType = ((IDocument)this._view).DocumentType;
				viewModel.Exception = ex;
				surface.Services.NotificationServices.Show(DialogType.Error, viewModel);
				this.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Ignored while Control is held. The delta is scaled by 100 / Zoom and subtracted from the
		/// center, so at Zoom 50 a delta of (0,60) lowers Y by 120.
		/// </summary>
		private void Pan(Point delta)
		{
			if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				return;
			}

			var adjustedDelta = (100.0 / this.DesignServices.ViewportServices.Zoom);
			var viewportCenter = this.DesignServices.ViewportServices.ViewportCenter;

			viewportCenter.X -= delta.X * adjustedDelta;
			viewportCenter.Y -= delta.Y * adjustedDelta;

			this.DesignServices.ViewportServices.ViewportCenter = viewportCenter;
		}

		private void NotifyClosed()
		{
			if (this.Closed != null)
			{
				this.Closed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Each margin is the distance from a scroll bar's top or left edge to the surface
		/// container's extent. For example, container height 600 with the horizontal bar's top at
		/// 584 gives 16.
		/// </summary>
		private void SetPropertyEditorAdornerMargins()
		{
			var provider = this.Surface.Container.GetExportedValue<Adorners.PropertyEditorAdornerProvider>();
			var horizontalScrollBarCoordinates = this.HorizontalScrollBar.TransformToVisual(this).Transform(new Point(0, 0));
			provider.Adorner.ScrollBarVerticalMargin = this.SurfaceContainer.ActualHeight - horizontalScrollBarCoordinates.Y;

			var verticalScrollBarCoordinates = this.VerticalScrollBar.TransformToVisual(this).Transform(new Point(0, 0));
			provider.Adorner.ScrollBarHorizontalMargin = this.SurfaceContainer.ActualWidth - verticalScrollBarCoordinates.X;
		}

		private void TreeServicesScreenSizeChanged(object sender, BoundsSizeChangedEventArgs e)
		{
			this.UpdateScrolls();
		}

		private void SurfaceViewportChanged(object sender, ViewportChangedEventArgs e)
		{
			this.UpdateScrolls();

			if (this._surfaceViewContent != null)
			{
				this._surfaceViewContent.UpdateSizeAndZoom(e.NewZoom);
			}
		}

		/// <summary>
		/// Skipped during a scroll-bar-driven move, or when this view's file is not the active
		/// document. It also does nothing while the screen bounds are still the default Rect and
		/// swallows ArgumentException from the transforms. It stores the bars' values so the next
		/// Scroll event measures from them.
		/// </summary>
		private void UpdateScrolls()
		{
			if (!this._updateScrollsEnabled || this.IsViewInactive())
			{
				return;
			}

			try
			{
				var screenBounds = this.Surface.Services.ScreenSizeServices.ScreenBounds;
				if (screenBounds != default(Rect))
				{
					// Screen bounds converted into the surface element's coordinates so they can
					// be compared with the viewport size.
					var top = this.Surface.Services.LayerServices.ModelViewToElementTransformation(this.Surface).TransformBounds(screenBounds);
					this.UpdateScrollBar(top.Y, top.Height, this.Surface.Viewport.Height, this.VerticalScrollBar);
					this._previousYScroll = this.VerticalScrollBar.Value;
					this.UpdateScrollBar(top.X, top.Width, this.Surface.Viewport.Width, this.HorizontalScrollBar);
					this._previousXScroll = this.HorizontalScrollBar.Value;
				}
			}
			catch (ArgumentException)
			{
			}
		}

		/// <summary>
		/// Reads the _designServices field directly and compares the active document's file with
		/// this view's content file.
		/// </summary>
		private bool IsViewInactive()
		{
			var openItem = this._designServices.EnvironmentServices.ActiveDocument;
			return openItem == null || openItem.File != this._designServices.EnvironmentServices.GetContentFile(this._view);
		}

		/// <summary>
		/// Shows the bar only when content starts before the surface or ends past it. With a
		/// surface of 800: start -100, size 600 gives Value 100, Max 100; start -100, size 1200
		/// gives Value 100, Max 400; start 100, size 900 gives Value 0, Max 200; content fully
		/// inside collapses the bar.
		/// </summary>
		private void UpdateScrollBar(double contentStart, double contentDimension, double surfaceDimension, ScrollBar scrollBar)
		{
			if (contentStart < 0 || contentStart + contentDimension > surfaceDimension)
			{
				scrollBar.Minimum = 0;
				scrollBar.ViewportSize = surfaceDimension;
				scrollBar.Visibility = Visibility.Visible;

				if (contentStart < 0)
				{
					scrollBar.Value = -contentStart;

					if (contentStart + contentDimension < surfaceDimension)
					{
						scrollBar.Maximum = -contentStart;
					}
					else
					{
						scrollBar.Maximum = contentDimension - surfaceDimension;
					}
				}
				else
				{
					scrollBar.Value = 0;
					scrollBar.Maximum = contentStart + contentDimension - surfaceDimension;
				}
			}
			else
			{
				scrollBar.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// NaN until a value is recorded; while NaN, a Scroll event only records its value.
		/// </summary>
		private double _previousYScroll = double.NaN;

		/// <summary>
		/// Moves the center by the change as a fraction of Maximum times the screen height. With
		/// Maximum 200, previous 50, new 100 and screen height 1000, the offset is 250 and Y grows
		/// by 250.
		/// </summary>
		private void VerticalScrollBarScroll(object sender, ScrollEventArgs e)
		{
			if (this.Surface == null || this.Surface.Services == null)
			{
				return;
			}

			if (double.IsNaN(this._previousYScroll))
			{
				this._previousYScroll = e.NewValue;
				return;
			}

			this._updateScrollsEnabled = false;
			var screenBounds = this.Surface.Services.ScreenSizeServices.ScreenBounds;
			var offset = (((e.NewValue - this._previousYScroll) / ((ScrollBar)sender).Maximum) * screenBounds.Height);
			this.Surface.ViewportCenter = new Point(this.Surface.ViewportCenter.X, this.Surface.ViewportCenter.Y + offset);
			this._updateScrollsEnabled = true;
			this._previousYScroll = e.NewValue;
		}

		private double _previousXScroll = double.NaN;

		/// <summary>
		/// Same scheme as the vertical handler, using the screen width and the X coordinate.
		/// </summary>
		private void HorizontalScrollBarScroll(object sender, ScrollEventArgs e)
		{
			if (this.Surface == null || this.Surface.Services == null)
			{
				return;
			}

			if (double.IsNaN(this._previousXScroll))
			{
				this._previousXScroll = e.NewValue;
				return;
			}

			this._updateScrollsEnabled = false;
			var screenBounds = this.Surface.Services.ScreenSizeServices.ScreenBounds;
			var offset = ((e.NewValue - this._previousXScroll) / ((ScrollBar)sender).Maximum) * screenBounds.Width;
			this.Surface.ViewportCenter = new Point(this.Surface.ViewportCenter.X + offset, this.Surface.ViewportCenter.Y);
			this._updateScrollsEnabled = true;
			this._previousXScroll = e.NewValue;
		}

		private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
		{
			this.UpdateInteractionsDrawer();
		}

		/// <summary>
		/// Auto-collapsing runs only on a drawer collapsed by the code itself, so an open drawer is
		/// never closed here, only possibly opened. The drawer then shows the current scene and its
		/// height limit is recomputed.
		/// </summary>
		private void UpdateInteractionsDrawer()
		{
			var sceneEditorServices = this.DesignServices.SceneEditorServices;

			// If the drawer is already collapsed, by the user, leave it as is, don't collapse it again.
			if (this.InteractionsDrawer.IsCollapsed && !this.InteractionsDrawer.IsCollapsedByUser)
			{
				this.InteractionsDrawer.IsCollapsed = !sceneEditorServices.IsEditingTransition && sceneEditorServices.CurrentScene.KeyFrames.Count < 2;
			}
			this.InteractionsDrawer.CurrentState = sceneEditorServices.CurrentScene;
			this.UpdateTimelineMaxHeight();
		}

		/// <summary>
		/// Also resizes the overlay content to its actual size, truncated to whole pixels.
		/// </summary>
		private void LayoutRootSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.UpdateTimelineMaxHeight();
			this.SurfaceOverlayViewContent.ContentWidth = (int)this.SurfaceOverlayViewContent.ActualWidth;
			this.SurfaceOverlayViewContent.ContentHeight = (int)this.SurfaceOverlayViewContent.ActualHeight;
		}

		/// <summary>
		/// For example, a layout root 700 high with a collapsed height of 40 allows the drawer 660.
		/// </summary>
		private void UpdateTimelineMaxHeight()
		{
			if (this.InteractionsDrawer != null && this.LayoutRoot != null)
			{
				this.InteractionsDrawer.UserDefinedMaxHeight = this.LayoutRoot.ActualHeight - this.InteractionsDrawer.CollapsedHeight;
			}
		}

		/// <summary>
		/// For mouse-caused dismissals, a click strictly inside an ignored element keeps the
		/// preview. A click inside the states flow (edges included, non-zero size) also keeps it
		/// while the explorer is expanded and the animations preview hidden; any other click hides
		/// it. A non-mouse dismissal is marked handled only if the preview was visible, then hides
		/// it.
		/// </summary>
		private void PreviewDismissed(object sender, DismissEventArgs args)
		{
			var dragArgs = args.InnerEventArgs as MouseEventArgs;
			if (dragArgs != null)
			{
				// If the click is within one of these elements, don't close the preview.
				foreach (var element in this._ignoreToDismissStateExplorer)
				{
					var pos = dragArgs.GetPosition(element);
					var inBounds = pos.X > 0 && pos.X < element.ActualWidth && pos.Y > 0 & pos.Y < element.ActualHeight;
					if (inBounds)
					{
						return;
					}
				}
				if (this._viewDesignerViewModel != null)
				{
					if (!this._viewDesignerViewModel.IsExplorerMinimized &&
						!this._viewDesignerViewModel.PreviewForAnimationsVisible)
					{
						var pos = dragArgs.GetPosition(this.StatesFlow);
						var inBounds = pos.X >= 0 && pos.X <= this.StatesFlow.ActualWidth && pos.Y >= 0 && pos.Y <= this.StatesFlow.ActualHeight;
						if (inBounds && (this.StatesFlow.ActualWidth != 0 || this.StatesFlow.ActualHeight != 0))
						{
							return;
						}
					}
					this._viewDesignerViewModel.StatesPreviewVisible = false;
				}
			}
			else if (this._viewDesignerViewModel != null)
			{
				args.Handled = this._viewDesignerViewModel.StatesPreviewVisible;
				this._viewDesignerViewModel.StatesPreviewVisible = false;
			}
			else
			{
				args.Handled = false;
			}
		}

		/// <summary>
		/// Rewrites the expand and collapse storyboards on every grid resize. Expanding animates
		/// from the preview's size to the grid's size and collapsing does the reverse, so both use
		/// current sizes.
		/// </summary>
		private void StatesFlowGridSizeChanged(object sender, EventArgs args)
		{
			// WPF names no fields for the key frames inside the resources: they are reached through
			// their storyboards (animation 0 is the width, 1 the height; frame 0 the start, 1 the end).
			System.Windows.Media.Animation.DoubleKeyFrame Frame(string storyboard, int animation, int frame) =>
				((System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames)((System.Windows.Media.Animation.Storyboard)this.Resources[storyboard]).Children[animation]).KeyFrames[frame];
			Frame("ExpandStatesFlow", 0, 0).Value = this.StatesPreview.ActualWidth;
			Frame("ExpandStatesFlow", 0, 1).Value = this.StatesFlowGrid.ActualWidth;
			Frame("ExpandStatesFlow", 1, 0).Value = this.StatesPreview.ActualHeight;
			Frame("ExpandStatesFlow", 1, 1).Value = this.StatesFlowGrid.ActualHeight;

			Frame("CollapseStatesFlow", 0, 0).Value = this.StatesFlowGrid.ActualWidth;
			Frame("CollapseStatesFlow", 0, 1).Value = this.StatesPreview.ActualWidth;
			Frame("CollapseStatesFlow", 1, 0).Value = this.StatesFlowGrid.ActualHeight;
			Frame("CollapseStatesFlow", 1, 1).Value = this.StatesPreview.ActualHeight;
		}

		/// <summary>
		/// The flow layout is recomputed once the grid has reached its final size.
		/// </summary>
		private void ExpandStatesFlowCompleted(object sender, EventArgs e)
		{
			this.StatesFlow.Flow.UpdateFlowLayout();
			_Log.Debug("Expand states flow");
		}

		private void CollapseStatesFlowCompleted(object sender, EventArgs e)
		{
			_Log.Debug("Collapse states flow");
		}

		/// <summary>
		/// Maximizing stops any animations running in the preview.
		/// </summary>
		private void MaximizeClick(object sender, EventArgs e)
		{
			this.StatesPreview.StopAnimations();
		}

		/// <summary>
		/// Image and interactions-area size changes both realign the preview.
		/// </summary>
		private void OnStatesPreviewImageSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.AdjustPreviewSize();
		}

		private void ViewScreenInteractionsSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.AdjustPreviewSize();
		}

		private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// When the preview becomes visible, the resize runs through RunOnUi, and
			// AdjustPreviewSize itself returns early while elements are outside the visual tree.
			if (e.PropertyName == "StatesPreviewVisible" && this._viewDesignerViewModel.StatesPreviewVisible)
			{
				UIElementExtensions.RunOnUi(this.AdjustPreviewSize, true);
			}

			// The explorer (its Delete/Backspace keys) is bound only while the preview is visible and
			// the explorer not minimized, and unbound otherwise.
			if (e.PropertyName == "IsExplorerMinimized" || e.PropertyName == "StatesPreviewVisible")
			{
				if (this._viewDesignerViewModel.IsExplorerVisible)
					this.StatesFlow.Bind();
				else
					this.StatesFlow.Unbind();
			}
		}

		/// <summary>
		/// Working in root-visual coordinates, it widens the preview border so its right edge meets
		/// the interactions area's right edge, never below the image width. Interactions right 900,
		/// border left 600, width 250 gives minimum 250 + 900 - 850 = 300, raised to 320 for a
		/// 320-wide image. The popup element takes the interactions area's size.
		/// </summary>
		private void AdjustPreviewSize()
		{
			if (!this.ViewScreenInteractions.IsInVisualTree(true) || !this.StatesPreview.IsInVisualTree(true))
			{
				return;
			}

			var iaPoint = this.ViewScreenInteractions.TransformToVisual(Application.Current.RootVisual).Transform(new Point());
			var previewPoint = this.StatesPreview.StatesPreviewBorder.TransformToVisual(Application.Current.RootVisual).Transform(new Point());
			double right = iaPoint.X + this.ViewScreenInteractions.ActualWidth;
			double right2 = previewPoint.X + this.StatesPreview.StatesPreviewBorder.ActualWidth;
			var minWidth = this.StatesPreview.StatesPreviewBorder.ActualWidth + right - right2;
			this.StatesPreview.StatesPreviewBorder.MinWidth = minWidth < this.StatesPreview.Image.Width ? this.StatesPreview.Image.Width : minWidth;
			this.ScreenInteractionsPopupElement.Width = this.ViewScreenInteractions.ActualWidth;
			this.ScreenInteractionsPopupElement.Height = this.ViewScreenInteractions.ActualHeight;
		}

		private void PreviewMouseEnter(object sender, MouseEventArgs args)
		{
			this.IsMouseOverPreview = true;
		}

		private void PreviewMouseLeave(object sender, MouseEventArgs args)
		{
			this.IsMouseOverPreview = false;
		}

		/// <summary>
		/// A new tooltip is created on each Loaded and replaces the previous one.
		/// </summary>
		private void RunCurrentLoaded(object sender, RoutedEventArgs e)
		{
			// ToolTip is NOT supported on Mac
			// so we also don't STYLE it
			if (!EnvironmentHelper.IsMac)
			{
				ToolTipService.SetToolTip((DependencyObject)sender, new ToolTip()
				{
					Content = SR.ViewDesignerControlPreviewFromCurrentState,
					Style = Application.Current.Resources["TooltipStyle"] as Style
				});
			}
		}
		/// <summary>
		/// Occurs when view designer is closed after showing a dialog.
		/// </summary>
		public event EventHandler<EventArgs> Closed;

		/// <summary>
		/// Unlike the surface handler, this one has no Shift check.
		/// </summary>
		private void OnVerticalScrollBarMouseWheel(object sender, MouseWheelEventArgs e)
		{
			this.Pan(new Point(0, e.Delta * ViewDesignerControl.WheelPanningSpeed));
		}

		private void OnHorizontalScrollBarMouseWheel(object sender, MouseWheelEventArgs e)
		{
			this.Pan(new Point(-e.Delta * ViewDesignerControl.WheelPanningSpeed, 0));
		}

		/// <summary>
		/// Set only when repeaters with invalid operations were found in SurfaceInitialized;
		/// otherwise it stays null.
		/// </summary>
		private RepeaterTemplatesProblemNoticeViewModel _repeaterNotice;

		/// <summary>
		/// Registered in the surface container. Every member reads the control's current view model
		/// on each call, so before it exists or after Dispose clears it, getters return false,
		/// setters do nothing and notice methods return null.
		/// </summary>
		private class ControlShellServices : IViewDesignerShellServices
		{
			private readonly ViewDesignerControl _control;

			public ControlShellServices(ViewDesignerControl control)
			{
				this._control = control;
			}

			/// <summary>
			/// Removes the repeater notice's items for the given state id, if that notice exists.
			/// </summary>
			public void RemoveNoticesFromState(string id)
			{
				if (this._control._repeaterNotice != null)
					this._control._repeaterNotice.RemoveItemsFromState(id);
			}

			public bool IsMiniExplorerVisible
			{
				get { return this.DesignerModel != null && this.DesignerModel.StatesPreviewVisible; }
				set
				{
					if (this.DesignerModel != null)
					{
						this.DesignerModel.StatesPreviewVisible = value;
					}
				}
			}

			public bool IsTimelineEnabled
			{
				get { return this.DesignerModel != null && this.DesignerModel.IsTimelineEnabled; }
				set
				{
					if (this.DesignerModel != null)
					{
						this.DesignerModel.IsTimelineEnabled = value;
					}
				}
			}

			public bool IsTimelineOpen
			{
				get { return this.DesignerModel != null && this.DesignerModel.IsTimelineOpen; }
				set
				{
					if (this.DesignerModel != null) {
						this.DesignerModel.IsTimelineOpen = value;
					}
				}
			}

			private ViewDesignerControlBoundViewModel DesignerModel
			{
				get { return this._control._viewDesignerViewModel; }
			}

			public IDesignerNotice AddNotice(string title, string description, ViewElement relativeTo, NoticeSeverity severity, string checkBoxText = null, bool dismissOnInteraction = false, string okLabel = null, string okButton = null, Action okAction = null, Action<ViewDesignerNoticeViewModel> onDismissAction = null, bool showCloseButton = true, ImageSource image = null)
			{
				return this.DesignerModel != null ? this.DesignerModel.AddNotice(title, description, relativeTo, severity, checkBoxText, dismissOnInteraction, okLabel, okButton, okAction, onDismissAction, showCloseButton, image) : null;
			}

			public IDesignerNotice AddNotice<T>(ViewElement relativeTo, NoticeSeverity severity, T content, string title = null, bool dismissOnInteraction = false, Action<T> onDismissAction = null, bool showCloseButton = true) where T : DesignerNoticeViewModel
			{
				return this.DesignerModel != null ? this.DesignerModel.AddNotice(relativeTo, severity, content, title, dismissOnInteraction, onDismissAction, showCloseButton) : null;
			}

			public IDesignerNotice AddNotice(NotificationArea area, ViewModelBase notice)
			{
				return this.DesignerModel != null ? this.DesignerModel.AddNotice(area, notice) : null;
			}

			public bool RemoveNotice(IDesignerNotice notice)
			{
				return this.DesignerModel != null && this.DesignerModel.RemoveNotice(notice);
			}

			public bool HasVersionCompatibilityProblems()
			{
				return this.DesignerModel != null && this.DesignerModel.HasVersionCompatibilityProblems();
			}

			/// <summary>
			/// Only ScreenParts is handled, returning false when there is no toolbox; any other
			/// value throws through DataContract.RaiseUnexpectedEnumValue.
			/// </summary>
			public bool ShowToolbox(ToolboxId kind)
			{
				switch (kind)
				{
					case ToolboxId.ScreenParts:
						if (this._control.Toolbox != null)
						{
							this._control.Toolbox.ShowScreenParts();
							return true;
						}
						return false;
					default:
						throw DataContract.RaiseUnexpectedEnumValue(kind);
				}
			}
		}
	}
}
