/*
 * Hosts a visual design surface for one model view and connects it to a toolbox, an interactions
 * drawer with a timeline, scroll bars, mouse-wheel panning and a states preview/explorer. The
 * constructor builds the surface from the static factory or a default instance and wires the
 * events. The first Loaded event puts the surface into its container. When the surface raises
 * Initialized, SurfaceInitialized composes the shell services, initializes the surface with the
 * view and creates the bound view model, which most later handlers read. Viewport changes and
 * scroll-bar drags update each other, with _updateScrollsEnabled keeping a drag from re-entering
 * the scroll-bar update. Dispose detaches handlers and releases the surface, view model and visual
 * children.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Designers;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.UX.Logging;
using DocRef = Infragistics.Prototypes.Model.DocRef;
using File = Infragistics.Prototypes.Model.Files.File;
using IClipboardServices = Infragistics.Prototypes.Documents.Services.IClipboardServices;
using Image = Infragistics.Prototypes.Model.Views.Controls.Image;
using Page = Infragistics.Prototypes.Model.Views.Page;
using View = Infragistics.Prototypes.Model.Views.View;

#endregion Using directives

namespace Infragistics.Prototypes.Documents.Views
{

    /// <summary>
    /// View Designer control.
    /// </summary>
    public partial class ViewDesignerControl : UserControl, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Mouse wheel panning delta multiplier.
        /// </summary>
        public const double WheelPanningSpeed = 0.5;

        /// <summary>
        /// The elements that should not dismiss the states explorer when clicking
        /// .
        /// </summary>
        private readonly List<FrameworkElement> _ignoreToDismissStateExplorer;

        /// <summary>
        /// The model view to edit. It must be set before the surface raises Initialized, because
        /// SurfaceInitialized skips all editor setup when it is null.
        /// </summary>
        private View _view;
        /// <summary>
        /// Backing field for the lazily resolved DesignServices property. It is cleared in Dispose
        /// after its event handler is removed.
        /// </summary>
        private ViewDesignerServices _designServices;
        /// <summary>
        /// Set by an unload that happens after the surface is initialized. The next Loaded then
        /// refreshes the toolbox and templates instead of inserting the surface into its container.
        /// </summary>
        private bool _wasUnloaded;
        /// <summary>
        /// Last toolbox enabled state that was applied. The parameterless UpdateToolboxEnabled ANDs
        /// it with IsEditingEnabled, so a false value stays false on that path until the
        /// editing-changed handler pushes a new value.
        /// </summary>
        private bool _isToolboxEnabled;
        /// <summary>
        /// Cleared while a scroll-bar drag moves the viewport. The viewport-changed callback then
        /// returns early and does not rewrite the bar that is being dragged.
        /// </summary>
        private bool _updateScrollsEnabled = true;
        /// <summary>
        /// Bound view model created in SurfaceInitialized and used as DataContext. It stays null
        /// when no view was set and after Dispose.
        /// </summary>
        private ViewDesignerControlBoundViewModel _viewDesignerViewModel;

        #endregion Private Members

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewDesignerControl"/> class.    
        /// </summary>
        public ViewDesignerControl()
        {
            // Required to initialize variables
            this.InitializeComponent();

            // The toolbox starts enabled, so the first UpdateToolboxEnabled call depends only on
            // whether the services allow editing.
            this._isToolboxEnabled = true;

            // A static factory can replace the surface type for every instance. When no factory is
            // set, a plain ViewDesignSurface is used.
            if (DesignSurfaceFactory == null)
            {
                Surface = new ViewDesignSurface();
            }
            else
            {
                Surface = DesignSurfaceFactory();
            }

            // Most of the editor setup runs from this Initialized handler rather than from the
            // constructor, because it needs the surface's container and services.
            this.Surface.Initialized += this.SurfaceInitialized;
            this.Surface.Drop += this.SurfaceDrop;
            this.Loaded += this.OnViewDesignerControlLoaded;
            this.Unloaded += this.OnViewDesignerControlUnloaded;
            // DataContext stays empty until SurfaceInitialized assigns the bound view model.
            this.DataContext = null;
            // Hidden until surface initialization finishes. SurfaceInitialized makes it visible at
            // the end, even when no view was set.
            this.StatesPreviewContainer.Visibility = Visibility.Collapsed;

            this.InteractionsDrawer.Expanded += this.OnInteractionsDrawerExpanded;
            this.InteractionsDrawer.Collapsed += this.OnInteractionsDrawerCollapsed;
            // The drawer starts closed. SurfaceInitialized later decides the collapse state from
            // the scene's key frames.
            this.InteractionsDrawer.CloseDrawer();

            // Clicks inside these elements are ignored by PreviewDismissed, so using them does not
            // close the states preview.
            this._ignoreToDismissStateExplorer = new List<FrameworkElement>
                                                     {
                                                         this.ViewScreenInteractions,
                                                         this.RunDropDown,
                                                         this.HighlightInteractionsButton
                                                     };
        }

        #endregion Constructor
        #region public properties

        /// <summary>
        /// Gets or sets the DesignSurfaceFactory property
        /// </summary>
        public static Func<ViewDesignSurface> DesignSurfaceFactory
        {
            // Static, so one factory applies to every control built after it is assigned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the design surface.
        /// </summary>
        public ViewDesignSurface Surface { get; set; }

        /// <summary>
        /// Gets or sets the RenderOwner.
        /// </summary>
        public FrameworkElement RenderOwner { get; set; }

        /// <summary>
        /// Gets or sets the View.
        /// </summary>
        public View View { get { return this._view; } set { this._view = value; } }

        /// <summary>
        /// Gets or sets a boolean indicating if the mouse is over the preview.
        /// </summary>
        public bool IsMouseOverPreview
        {
            // Stored as a dependency property so XAML bindings can react to PreviewMouseEnter and
            // PreviewMouseLeave.
            get { return (bool)this.GetValue(IsMouseOverPreviewProperty); }
            set { this.SetValue(IsMouseOverPreviewProperty, value); }
        }

        /// <summary>
        /// IsMouseOverPreview Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsMouseOverPreviewProperty =
            DependencyProperty.Register("IsMouseOverPreview", typeof(bool), typeof(ViewDesignerControl), null);

        /// <summary>
        /// Gets the designer services.
        /// </summary>
        public ViewDesignerServices DesignServices
        {
            get
            {
                if (this._designServices == null)
                {
                    // Resolved from the surface's composition container on first access only. The
                    // null check makes the editing-changed subscription happen once, until Dispose
                    // clears the field.
                    this._designServices = this.Surface.Container.GetExportedValue<ViewDesignerServices>();
                    this._designServices.IsEditingEnabledChanged += this.OnIsEditingEnabledChanged;
                }

                return this._designServices;
            }
        }

        /// <summary>
        /// Gets the clipboard manager.
        /// </summary>
        public IClipboardServices ClipboardManager
        {
            get
            {
                // Reading this also triggers the lazy resolution of DesignServices.
                return this.DesignServices.ClipboardServices;
            }
        }

        #endregion public properties

        #region public methods
        /// <summary>
        /// Tears down in a fixed order. Wheel handlers and the view model are detached before the
        /// surface is disposed, and visual children are cleared last. SurfaceInitialized also calls
        /// this when the document is invalid.
        /// </summary>
        public void Dispose()
        {
            this.DataContext = null;

            // Removes the handlers registered at the end of SurfaceInitialized. A new delegate
            // with the same target and method matches the one that was added.
            HorizontalMouseWheelHelper.UnregisterHorizontalMouseWheel(this.Surface, this.OnHorizontalMouseWheel);

            this.Surface.RemoveHandler(
                MouseWheelEvent,
                new MouseWheelEventHandler(this.OnVerticalMouseWheel));

            this.Toolbox.Dispose();

            // Unbinds the view model and drops the subscription that drives states-explorer
            // binding before releasing the reference.
            if (this._viewDesignerViewModel != null)
            {
                this._viewDesignerViewModel.Unbind();
                this._viewDesignerViewModel.PropertyChanged -= this.ViewModelPropertyChanged;
                this._viewDesignerViewModel = null;
            }

            if (this._designServices != null)
            {
                this._designServices.IsEditingEnabledChanged -= this.OnIsEditingEnabledChanged;
                this._designServices = null;
            }

            // Disposed only after the design services reference and its handler are released.
            this.Surface.Dispose();

            this.InteractionsDrawer.Expanded -= this.OnInteractionsDrawerExpanded;
            this.InteractionsDrawer.Collapsed -= this.OnInteractionsDrawerCollapsed;
            this.InteractionsDrawer.ClearStateMinSizes();
            this.InteractionsDrawer.CurrentState = null;
            this.InteractionsDrawer.Header = null;
            this.InteractionsDrawer.Content = null;
            // The drawer field is nulled here, so the control cannot be shown again after Dispose.
            this.InteractionsDrawer = null;

            this.LayoutRoot.Children.Clear();
            this.AnimationsPanelControl.Content = null;
            this.StatesPreviewContainer.Children.Clear();
            // Removes the handler that Loaded attaches, along with the preview's services
            // reference.
            this.StatesPreview.Image.SizeChanged -= this.OnStatesPreviewImageSizeChanged;
            this.StatesPreview.Services = null;
            this.StatesPreview = null;
        }

        #endregion public methods

        #region internal methods

        /// <summary>
        /// With absoluteLocation, the point is given in root-visual coordinates and is shifted by
        /// the surface origin. For example, a surface at (200,100) and a drop at (250,130) give
        /// (50,30). The point is then mapped into model canvas space. Non-image files return false
        /// and leave the surface untouched.
        /// </summary>
        internal bool DropImage(Point location, FileInfo droppedFile, bool absoluteLocation = false)
        {
            if (absoluteLocation)
            {
                var origo = this.Surface.TransformToVisual(Application.Current.RootVisual).Transform(default(Point));
                location.X -= origo.X;
                location.Y -= origo.Y;
            }

            if (File.IsImage(droppedFile.Name))
            {
                // The image control is inserted first. Its source is set afterwards from the copy
                // that ImageServices adds to the active project's images folder.
                var image = new Image();
                this.Surface.InsertControl(
                    image,
                    true,
                    this.Surface.Services.LayerServices.InputToModelViewCanvasTransformation.Transform(location),
                    ViewDesignSurface.InsertKind.ImageDrop);
                image.SourcePath = this.Surface.Services.ImageServices.AddNewImageToImagesFolder(
                    droppedFile,
                    this.Surface.Services.EnvironmentServices.ActiveProject);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Inserts an image at the canvas origin sized to the whole canvas, then points it at the
        /// given path as a document reference.
        /// </summary>
        internal void AddImageBackground(string imagePath)
        {
            var newImage = new Image();
            this.Surface.InsertControl(
                newImage,
                true,
                new Point(),
                ViewDesignSurface.InsertKind.ImageFromStoryboard,
                this.Surface.CanvasSize.Width,
                this.Surface.CanvasSize.Height,
                null,
                false,
                true);
            newImage.SourcePath = new DocRef(imagePath);
        }
        #endregion internal methods

        #region private methods

        /// <summary>
        /// Applies the new editing state directly and overwrites _isToolboxEnabled, which undoes
        /// any earlier false value.
        /// </summary>
        private void OnIsEditingEnabledChanged(object sender, EventArgs e)
        {
            this.UpdateToolboxEnabled(this.DesignServices.IsEditingEnabled);
        }

        /// <summary>
        /// Always detaches the preview size handler. The unload is recorded only once the surface
        /// is initialized, so an unload before initialization sends the next Loaded down the
        /// first-load path.
        /// </summary>
        private void OnViewDesignerControlUnloaded(object sender, RoutedEventArgs e)
        {
            if (this.StatesPreview != null)
            {
                this.StatesPreview.Image.SizeChanged -= this.OnStatesPreviewImageSizeChanged;
            }

            if (!this._wasUnloaded)
            {
                if (this.Surface.IsInitialized)
                {
                    this._wasUnloaded = true;
                }
            }
        }

        private void OnViewDesignerControlLoaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler before adding it keeps repeated Loaded events from stacking
            // duplicate subscriptions.
            this.StatesPreview.Image.SizeChanged -= this.OnStatesPreviewImageSizeChanged;
            this.StatesPreview.Image.SizeChanged += this.OnStatesPreviewImageSizeChanged;

            if (this._wasUnloaded)
            {
                // After a reload, the toolbox and templates are refreshed only while the design
                // services are not disposed. The flag is reset either way.
                if (!this._designServices.IsDisposed)
                {
                    this.UpdateToolboxEnabled();

                    if (this.View is Page)
                    {
                        // Only page views refresh their screen-part templates from the view
                        // currently being edited.
                        this.DesignServices.ScreenPartServices.RefreshTemplates(
                            this.DesignServices.SceneEditorServices.CurrentView);
                    }
                }

                this._wasUnloaded = false;
            }
            else
            {
                // First load: the surface is added only if the container is empty, so it is never
                // added twice.
                if (this.SurfaceContainer.Children.Count == 0)
                {
                    this.SurfaceContainer.Children.Add(this.Surface);
                }
            }
        }

        private void OnInteractionsDrawerCollapsed(object sender, EventArgs e)
        {
            // Both drawer events lead to UpdateTimelineBinding, which reads the drawer's current
            // IsCollapsed value.
            this.UpdateTimelineBinding();
        }

        private void OnInteractionsDrawerExpanded(object sender, EventArgs e)
        {
            this.UpdateTimelineBinding();
        }

        private void OnHorizontalMouseWheel(object sender, Infragistics.Prototypes.Extensions.MouseWheelEventArgs e)
        {
            // Delta is negated and halved. For example, a delta of 120 pans by (-60, 0) before
            // zoom scaling.
            this.Pan(new Point(-e.Delta * WheelPanningSpeed, 0));
        }

        private void OnVerticalMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Wheel events with Shift held do not pan vertically here. Otherwise a delta of 120
            // pans by (0, 60).
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
            {
                this.Pan(new Point(0, e.Delta * WheelPanningSpeed));
            }
        }

        private void UpdateToolboxEnabled()
        {
            // Combines the stored toolbox state with the services' editing flag. If either is
            // false, the toolbox stays disabled.
            this.UpdateToolboxEnabled(this._isToolboxEnabled && this.DesignServices.IsEditingEnabled);
        }

        private void UpdateToolboxEnabled(bool enabled)
        {
            this._isToolboxEnabled = enabled;
            this.Toolbox.IsEnabled = enabled;
        }

        /// <summary>
        /// The timeline is enabled only while the drawer is open. Nothing happens before the view
        /// model exists.
        /// </summary>
        private void UpdateTimelineBinding()
        {
            // Update Timeline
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
        /// Files are placed in a cascade, each one 10 pixels right and down from the one before.
        /// Three files dropped at (100,100) land at (100,100), (110,110) and (120,120). A warning
        /// listing the accepted extensions appears only if none of the files was an image.
        /// </summary>
        private void SurfaceDrop(object sender, DragEventArgs e)
        {
            bool noImage = true;
            // The drop payload is read as an array of FileInfo objects.
            var droppedFiles = (FileInfo[])e.Data.GetData(DataFormats.FileDrop);
            var location = e.GetPosition(this.Surface as UIElement);

            foreach (var droppedFile in droppedFiles)
            {
                if (this.DropImage(location, droppedFile))
                {
                    noImage = false;
                }

                location = new Point(location.X + 10, location.Y + 10);
            }

            if (noImage)
            {
                Surface.Services.NotificationServices.WarningPopup(SR.OnlyImagesFilesAllowed(string.Join(",", File.ImageExtensions)));
            }
        }

        /// <summary>
        /// Called when the surface is initialized.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SurfaceInitialized(object sender, EventArgs e)
        {
            var surface = (ViewDesignSurface)sender;

            // Composes shell services into the container before the surface is initialized. The
            // view model they forward to is only created further down, so calls made through them
            // depend on that step having run.
            Surface.Container.ComposeExportedValue<IViewDesignerShellServices>(new ControlShellServices(this));

            // Dropping onto the surface is switched off here.
            this.Surface.AllowDrop = false;

            // Without a view, all editor setup is skipped and only the states preview container is
            // shown.
            if (this._view != null)
            {
                var renderServices = this.Surface.Container.GetExportedValue<Infragistics.Prototypes.Services.IDataRenderServices>();
                try
                {
                    surface.Initialize(renderServices.GetDataRenderer(Infragistics.Prototypes.Services.RenderStyle.Interactive), this.RenderOwner, this._view);
                    // A non-empty fix report means the document was repaired while loading, and
                    // the user is told so.
                    if (surface.Services.SceneEditorServices.FixReport.Errors.Count > 0)
                    {
                        surface.Services.NotificationServices.InformPopup(SR.DocumentFixerDocumentFixedDescription);
                    }
                }
                catch (Model.Views.Interactions.InvalidViewDocumentException ex)
                {
                    // On an invalid document, a modal error names the content file. Both its OK
                    // action and its closing action raise Closed. The control then disposes itself
                    // and returns, so the remaining setup and the preview visibility change never
                    // run.
                    var contentFile = surface.Services.EnvironmentServices.GetContentFile(this._view);
                    surface.Services.ErrorHandlerServices.ShowModal(
                        Infragistics.Prototypes.Services.ServiceError.InvalidDocument,
                        ErrorSeverity.Critical,
                        ErrorIcon.DocumentError,
                        title: SR.DocumentFixerDocumentCantBeFixedTitle,
                        details: SR.DocumentFixerDocumentCantBeFixedDescription(contentFile.FullName),
                        exception: ex,
                        yesAction: x => this.NotifyClosed(),
                        yesActionLabel: SR.OK,
                        closingAction: new Action(this.NotifyClosed));
                    this.Dispose();
                    return;
                }

                // The toolbox needs the initialized surface and the overlay it draws into.
                this.Toolbox.Initialize(surface, this.SurfaceOverlay);

                var shellServices = this.Surface.Container.GetExportedValue<Infragistics.Prototypes.Services.IShellServices>();
                // The view model depends on the surface services, the phase editor and the shell
                // services. Binding it and subscribing to its changes must come before it becomes
                // DataContext.
                this._viewDesignerViewModel = new ViewDesignerControlBoundViewModel(surface.Services, this.PhaseEditor, shellServices);
                this._viewDesignerViewModel.Bind();
                this._viewDesignerViewModel.PropertyChanged += this.ViewModelPropertyChanged;
                this.DataContext = this._viewDesignerViewModel;

                var sceneEditor = this.DesignServices.SceneEditorServices;

                // The result is materialized once. Each tuple holds a state, a repeater and its
                // operations, in that order.
                var repeatersWithIncorrectOperations = sceneEditor.GetRepeatersWithWrongOperations().ToList();
                if (repeatersWithIncorrectOperations.Count > 0)
                {
                    var repeaterNoticeViewModel = new RepeaterTemplatesProblemNoticeViewModel(this._viewDesignerViewModel.TimelineViewModel, this.Surface.Services);
                    foreach (var repeaterData in repeatersWithIncorrectOperations)
                    {
                        // Each item gets a callback that opens the interactions drawer, so the
                        // user can reach the affected state.
                        repeaterNoticeViewModel.RepeaterStateItems.Add(
                            new RepeaterStateItem(this.Surface.Services, () => this.InteractionsDrawer.OpenDrawer())
                            {
                                State = repeaterData.Item1,
                                Repeater = repeaterData.Item2,
                                Operations = repeaterData.Item3
                            });
                    }

                    Surface.Services.ViewDesignerShellServices.AddNotice(NotificationArea.ActionsBar, repeaterNoticeViewModel);
                    // Records the backward-incompatibility case with the session id.
                    AnalyticsTracker.TrackWithSessionId(AnalyticsTracker.CBackwardIncompatibility, AnalyticsTracker.ARepeaterInvalidOperations);
                }

                if (Surface.Services.ViewDesignerShellServices.HasVersionCompatibilityProblems())
                {
                    Surface.Services.ViewDesignerShellServices.AddNotice(NotificationArea.ActionsBar, new VersionCompatibilityNoticeViewModel());
                }

                // From here on, state edits, layout size, viewport and screen-size changes keep
                // the drawer and scroll bars up to date.
                sceneEditor.EditedStateChanged += this.OnEditedStateChanged;
                this.LayoutRoot.SizeChanged += this.LayoutRootSizeChanged;
                this.UpdateToolboxEnabled();
                surface.ViewportChanged += this.SurfaceViewportChanged;
                surface.Services.ScreenSizeServices.ScreenSizeChanged += this.TreeServicesScreenSizeChanged;

                // The quick actions box is resolved from the container and initialized with the
                // surface services before it is hosted.
                var service = this.Surface.Container.GetExportedValue<QuickActionsBox>();
                service.Initialize(this.Surface.Services);
                this.QuickActionsBoxContainer.Content = service;

                // The drawer starts collapsed unless a transition is being edited or the current
                // scene has at least two key frames. One key frame gives collapsed and two give
                // expanded.
                this.InteractionsDrawer.IsCollapsed = !sceneEditor.IsEditingTransition && sceneEditor.CurrentScene.KeyFrames.Count < 2;
                // The drawer's state and height are set first, so the timeline binding that
                // follows reflects the collapse decision just made.
                this.UpdateInteractionsDrawer();
                this.UpdateTimelineBinding();

                // Margins and scroll bars are computed from the current layout once the surface is
                // initialized.
                this.SetPropertyEditorAdornerMargins();
                this.UpdateScrolls();
                this.HeaderLip.Visibility = Visibility.Visible;

                HorizontalMouseWheelHelper.RegisterHorizontalMouseWheel(this.Surface, this.OnHorizontalMouseWheel, true);

                // The third argument is true, so the surface still pans on wheel events that child
                // elements have already handled.
                this.Surface.AddHandler(
                    MouseWheelEvent,
                    new MouseWheelEventHandler(this.OnVerticalMouseWheel),
                    true);
            }

            this.StatesPreviewContainer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Pans by moving the viewport center against the delta, scaled by 100 over Zoom. At Zoom
        /// 200, a delta of (0, 60) lowers the center Y by 30. At Zoom 50, the same delta lowers it
        /// by 120.
        /// </summary>
        private void Pan(Point delta)
        {
            // Do not pan when multi-selecting.
            if (((Keyboard.Modifiers) & ModifierKeys.Control) == ModifierKeys.Control)
            {
                return;
            }

            var reverser = 100 / this.DesignServices.ViewportServices.Zoom;
            var viewportCenter = this.DesignServices.ViewportServices.ViewportCenter;
            viewportCenter.X -= delta.X * reverser;
            viewportCenter.Y -= delta.Y * reverser; // Movement is in modelview's contrary specs, due to the axis, so we need to invert
            this.DesignServices.ViewportServices.ViewportCenter = viewportCenter;
        }

        /// <summary>
        /// Raised only from the invalid-document dialog's actions.
        /// </summary>
        private void NotifyClosed()
        {
            if (this.Closed != null)
            {
                this.Closed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each margin is the distance from a scroll bar's top or left edge to the container's far
        /// edge. A container 600 tall with the horizontal bar starting at Y 583 gives a vertical
        /// margin of 17.
        /// </summary>
        private void SetPropertyEditorAdornerMargins()
        {
            // Get zero-point in the current element from the root
            var adorner = this.Surface.Container.GetExportedValue<Adorners.PropertyEditorAdornerProvider>();
            var botScrollPoint = this.HorizontalScrollBar.TransformToVisual(this).Transform(new Point(0, 0));
            adorner.Adorner.ScrollBarVerticalMargin = this.SurfaceContainer.ActualHeight - botScrollPoint.Y;
            var sideScrollPoint = this.VerticalScrollBar.TransformToVisual(this).Transform(new Point(0, 0));
            adorner.Adorner.ScrollBarHorizontalMargin = this.SurfaceContainer.ActualWidth - sideScrollPoint.X;
        }

        private void TreeServicesScreenSizeChanged(object sender, BoundsSizeChangedEventArgs e)
        {
            this.UpdateScrolls();
        }

        private void SurfaceViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            this.UpdateScrolls();
        }

        /// <summary>
        /// Maps the screen bounds from model space into surface coordinates, then sizes each bar
        /// against the viewport. Returns early during a scroll-bar drag.
        /// </summary>
        private void UpdateScrolls()
        {
            if (!this._updateScrollsEnabled)
            {
                return;
            }

            var outerBounds = this.Surface.Services.ScreenSizeServices.ScreenBounds;
            var bounds = this.Surface.Services.LayerServices.ModelViewToElementTransformation(Surface).TransformBounds(outerBounds);

            this.UpdateScrollBar(bounds.Y, bounds.Height, this.Surface.Viewport.Height, this.VerticalScrollBar);
            this.UpdateScrollBar(bounds.X, bounds.Width, this.Surface.Viewport.Width, this.HorizontalScrollBar);
        }

        /// <summary>
        /// Shown only when the content starts before 0 or ends past the surface. With start -50,
        /// size 300 and surface 400, Value and Maximum are both 50. With start -50 and size 600,
        /// Maximum becomes 200. With start 100 and size 500, Value is 0 and Maximum is 200. Content
        /// that fits hides the bar.
        /// </summary>
        private void UpdateScrollBar(double contentStart, double contentDimension, double surfaceDimension, ScrollBar scrollBar)
        {
            if (contentStart < 0 || contentStart + contentDimension > surfaceDimension)
            {
                scrollBar.Minimum = 0d;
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
                    scrollBar.Value = 0d;
                    scrollBar.Maximum = (contentStart + contentDimension) - surfaceDimension;
                }
            }
            else
            {
                scrollBar.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns when the surface or its services are gone. The scroll value is scaled to the
        /// world height in proportion to Maximum. With height 1000, Maximum 200 and value 50, the
        /// center Y becomes 250. Scroll updates are suppressed while the center moves.
        /// </summary>
        private void VerticalScrollBarScroll(object sender, ScrollEventArgs e)
        {
            if (this.Surface == null || this.Surface.Services == null)
            {
                return;
            }

            this._updateScrollsEnabled = false;
            var worldSpace = this.Surface.Services.ScreenSizeServices.ScreenBounds;
            var newV = e.NewValue;
            var newValue = (worldSpace.Height * newV / ((ScrollBar)sender).Maximum);

            this.Surface.ViewportCenter = new Point(this.Surface.ViewportCenter.X, newValue);
            this._updateScrollsEnabled = true;
        }

        /// <summary>
        /// Same scaling as the vertical handler, along the width. A width of 800 with Maximum 400
        /// and value 100 gives a center X of 200.
        /// </summary>
        private void HorizontalScrollBarScroll(object sender, ScrollEventArgs e)
        {
            this._updateScrollsEnabled = false;
            var worldSpace = this.Surface.Services.ScreenSizeServices.ScreenBounds;
            var newH = e.NewValue;
            var newValue = (worldSpace.Width * newH / ((ScrollBar)sender).Maximum);

            this.Surface.ViewportCenter = new Point(newValue, this.Surface.ViewportCenter.Y);
            this._updateScrollsEnabled = true;
        }

        /// <summary>
        /// A change of the edited state can change the key frame count, so the drawer is
        /// re-evaluated.
        /// </summary>
        private void OnEditedStateChanged(object sender, Model.Views.Interactions.SceneEditorEventArgs e)
        {
            this.UpdateInteractionsDrawer();
        }

        /// <summary>
        /// Re-applies the key-frame rule only while the drawer is collapsed and the user did not
        /// collapse it, so it can open automatically but is never collapsed here. It then points
        /// the drawer at the current scene and recomputes its height limit.
        /// </summary>
        private void UpdateInteractionsDrawer()
        {
            var sceneEditor = DesignServices.SceneEditorServices;
            if (this.InteractionsDrawer.IsCollapsed && !this.InteractionsDrawer.IsCollapsedByUser)
            {
                this.InteractionsDrawer.IsCollapsed = !sceneEditor.IsEditingTransition && sceneEditor.CurrentScene.KeyFrames.Count < 2;
            }

            this.InteractionsDrawer.CurrentState = sceneEditor.CurrentScene;
            this.UpdateTimelineMaxHeight();
        }

        /// <summary>
        /// Keeps the drawer's height limit in step with the root. It also copies the overlay's
        /// actual size into its content size, truncated to whole pixels.
        /// </summary>
        private void LayoutRootSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateTimelineMaxHeight();

            this.SurfaceOverlayViewContent.ContentWidth = (int)this.SurfaceOverlayViewContent.ActualWidth;
            this.SurfaceOverlayViewContent.ContentHeight = (int)this.SurfaceOverlayViewContent.ActualHeight;
        }

        private void UpdateTimelineMaxHeight()
        {
            // The drawer may grow to the root height minus its collapsed header. A root 800 tall
            // with a 40-pixel header allows 760.
            this.InteractionsDrawer.UserDefinedMaxHeight = this.LayoutRoot.ActualHeight - this.InteractionsDrawer.CollapsedHeight;
        }

        /// <summary>
        /// For mouse dismissals, a click strictly inside any ignored element keeps the preview
        /// open. When the explorer is expanded and no animation preview shows, the preview closes
        /// only for clicks outside StatesFlow, whose edges count as inside. In every other case it
        /// closes.
        /// </summary>
        private void PreviewDismissed(object sender, DismissEventArgs args)
        {
            var mouseArgs = args.InnerEventArgs as MouseEventArgs;
            if (mouseArgs != null)
            {
                foreach (var elementToIgnore in this._ignoreToDismissStateExplorer)
                {
                    var positionRelativeToMenu = mouseArgs.GetPosition(elementToIgnore);
                    var isInside = positionRelativeToMenu.X > 0
                                   && positionRelativeToMenu.X < elementToIgnore.ActualWidth
                                   && positionRelativeToMenu.Y > 0
                                   && positionRelativeToMenu.Y < elementToIgnore.ActualHeight;
                    if (isInside)
                    {
                        return;
                    }
                }

                if (this._viewDesignerViewModel != null)
                {
                    if (!this._viewDesignerViewModel.IsExplorerMinimized
                     && !this._viewDesignerViewModel.PreviewForAnimationsVisible)
                    {
                        var positionRelativeToFlow = mouseArgs.GetPosition(this.StatesFlow);
                        var isInside = positionRelativeToFlow.X >= 0
                                       && positionRelativeToFlow.X <= this.StatesFlow.ActualWidth
                                       && positionRelativeToFlow.Y >= 0
                                       && positionRelativeToFlow.Y <= this.StatesFlow.ActualHeight;
                        if (!isInside)
                        {
                            this._viewDesignerViewModel.StatesPreviewVisible = false;
                        }
                    }
                    else
                    {
                        this._viewDesignerViewModel.StatesPreviewVisible = false;
                    }
                }
            }
            else
            {
                if (this._viewDesignerViewModel != null)
                {
                    // record the current state, before we close the element
                    args.Handled = this._viewDesignerViewModel.StatesPreviewVisible;
                    this._viewDesignerViewModel.StatesPreviewVisible = false;
                }
                else
                {
                    args.Handled = false;
                }
            }
        }

        /// <summary>
        /// Sets the animation end points. Expanding grows from the preview's size to the flow
        /// grid's size, and collapsing runs the reverse.
        /// </summary>
        private void StatesFlowGridSizeChanged(object sender, EventArgs args)
        {
            this.StatesFlowExpandStartWidth.Value = this.StatesPreview.ActualWidth;
            this.StatesFlowExpandEndWidth.Value = this.StatesFlowGrid.ActualWidth;
            this.StatesFlowExpandStartHeight.Value = this.StatesPreview.ActualHeight;
            this.StatesFlowExpandEndHeight.Value = this.StatesFlowGrid.ActualHeight;

            this.StatesFlowCollapseStartWidth.Value = this.StatesFlowGrid.ActualWidth;
            this.StatesFlowCollapseEndWidth.Value = this.StatesPreview.ActualWidth;
            this.StatesFlowCollapseStartHeight.Value = this.StatesFlowGrid.ActualHeight;
            this.StatesFlowCollapseEndHeight.Value = this.StatesPreview.ActualHeight;
        }

        private void ExpandStatesFlowCompleted(object sender, EventArgs e)
        {
            var statesFlow = this.StatesFlow;
            // The flow is laid out again once the expand animation has reached its final size.
            statesFlow.Flow.UpdateFlowLayout();

            _Log.Debug("Expand states flow");
        }

        private void CollapseStatesFlowCompleted(object sender, EventArgs e)
        {
            _Log.Debug("Collapse states flow");
        }

        private void MaximizeClick(object sender, EventArgs e)
        {
            // Maximizing stops the preview's running animations.
            this.StatesPreview.StopAnimations();
        }

        private void OnStatesPreviewImageSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.AdjustPreviewSize();
        }

        private void ViewScreenInteractionsSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizes only while the states preview is hidden. When it is shown, the resize is
            // scheduled from ViewModelPropertyChanged instead.
            if (!this._viewDesignerViewModel.StatesPreviewVisible)
            {
                this.AdjustPreviewSize();
            }
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((e.PropertyName == "StatesPreviewVisible")
                && this._viewDesignerViewModel.StatesPreviewVisible)
            {
                // When the preview becomes visible, its size is adjusted through RunOnUi rather
                // than inline.
                UIElementExtensions.RunOnUi(new Action(this.AdjustPreviewSize), true);
            }

            if (e.PropertyName == "IsExplorerMinimized" || e.PropertyName == "StatesPreviewVisible")
            {
                // The explorer is bound only when the preview is visible and not minimized. The
                // next test is the exact opposite, so each change either binds or unbinds.
                if (!this._viewDesignerViewModel.IsExplorerMinimized && this._viewDesignerViewModel.StatesPreviewVisible)
                {
                    this.BindStatesExplorer();
                }

                if (!this._viewDesignerViewModel.StatesPreviewVisible || this._viewDesignerViewModel.IsExplorerMinimized)
                {
                    this.UnbindStatesExplorer();
                }
            }
        }

        private void UnbindStatesExplorer()
        {
            this.StatesFlow.Unbind();
        }

        private void BindStatesExplorer()
        {
            this.StatesFlow.Bind();
        }

        /// <summary>
        /// Skipped when the interactions area is not in the visual tree. Otherwise the preview
        /// border gets a minimum width that puts its right edge at the interactions area's right
        /// edge, but never less than the image width. A border at X 100 with width 200,
        /// interactions ending at 350 and an image 180 wide give a MinWidth of 250.
        /// </summary>
        private void AdjustPreviewSize()
        {
            if (!this.ViewScreenInteractions.IsInVisualTree(true))
            {
                return;
            }

            var viewInteractionsOrigin = this.ViewScreenInteractions.TransformToVisual(Application.Current.RootVisual).Transform(default(Point));
            var previewOrigin = this.StatesPreview.StatesPreviewBorder.TransformToVisual(Application.Current.RootVisual).Transform(default(Point));
            var viewInteractionsEndX = viewInteractionsOrigin.X + this.ViewScreenInteractions.ActualWidth;
            var previewEndX = previewOrigin.X + this.StatesPreview.StatesPreviewBorder.ActualWidth;
            var difference = this.StatesPreview.StatesPreviewBorder.ActualWidth + viewInteractionsEndX - previewEndX;

            this.StatesPreview.StatesPreviewBorder.MinWidth = (difference < this.StatesPreview.Image.Width) ? this.StatesPreview.Image.Width : difference;
        }

        private void PreviewMouseEnter(object sender, MouseEventArgs args)
        {
            this.IsMouseOverPreview = true;
        }

        private void PreviewMouseLeave(object sender, MouseEventArgs args)
        {
            this.IsMouseOverPreview = false;
        }

        private void RunCurrentLoaded(object sender, RoutedEventArgs e)
        {
            // On a Mac no tooltip is set. Elsewhere a tooltip using the application's TooltipStyle
            // resource is attached to the sender.
            if (!((Infragistics.Prototypes.Extensions.EnvironmentHelper.IsMac)))
            {
                System.Windows.Controls.ToolTipService.SetToolTip((DependencyObject)sender, new System.Windows.Controls.ToolTip
                    {
                        Content = SR.ViewDesignerControlPreviewFromCurrentState,
                        Style = System.Windows.Application.Current.Resources["TooltipStyle"] as System.Windows.Style
                    });
            }
        }

        #endregion private methods
        #region Events

        /// <summary>
        /// Raised when the user dismisses the invalid-document error dialog.
        /// </summary>
        public event EventHandler<EventArgs> Closed;

        #endregion Events
        #region Logger

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ViewDesignerControl));

        #endregion Logger

        /// <summary>
        /// Passes the surface services' shell calls (timeline flag and notices) to the control's
        /// view model. The field is read at each call, so the calls always reach whichever view
        /// model the control holds at that moment.
        /// </summary>
        private class ControlShellServices : IViewDesignerShellServices
        {
            private readonly ViewDesignerControl _control;

            public ControlShellServices(ViewDesignerControl control)
            {
                this._control = control;
            }

            public bool IsTimelineEnabled
            {
                get
                {
                    return this._control._viewDesignerViewModel.IsTimelineEnabled;
                }
                set
                {
                    this._control._viewDesignerViewModel.IsTimelineEnabled = value;
                }
            }

            public IDesignerNotice AddNotice(
                NotificationArea area,
                string title,
                string description,
                Model.Views.ViewElement relativeTo,
                NoticeSeverity severity,
                bool dismissOnInteraction = false,
                string okLabel = null,
                Action okAction = null)
            {
                return this._control._viewDesignerViewModel.AddNotice(
                    area,
                    title,
                    description,
                    relativeTo,
                    severity,
                    dismissOnInteraction,
                    okLabel,
                    okAction);
            }

            public IDesignerNotice AddNotice(NotificationArea area, DesignerNoticeViewModel notice)
            {
                return this._control._viewDesignerViewModel.AddNotice(area, notice);
            }

            public bool RemoveNotice(IDesignerNotice notice)
            {
                return this._control._viewDesignerViewModel.RemoveNotice(notice);
            }

            public void RemoveNoticesFromState(string id)
            {
                this._control._viewDesignerViewModel.RemoveNoticesFromState(id);
            }

            public bool HasVersionCompatibilityProblems()
            {
                return this._control._viewDesignerViewModel.HasVersionCompatibilityProblems();
            }
        }
    }
}
