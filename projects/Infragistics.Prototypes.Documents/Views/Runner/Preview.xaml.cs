/*
 * Plays a designed View inside a modal ChildWindow. Initialize stores the source view, renderer,
 * services and user profile, and it must run before any OpenPreview. OpenPreview deep-clones the
 * view, attaches a ViewHost, renders it, navigates to the starting scene, sizes the window and
 * shows it. As the renderer adds and removes children, the window tracks two groups: elements with
 * interaction handlers, which get a glow and the interactions style, and annotations, whose
 * combined bounds widen the window margin. Animations hide the highlights until the last running
 * one ends, and navigation reconfigures the same host for the next view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Grid = System.Windows.Controls.Grid;
using HotSpot = Infragistics.Prototypes.Model.Views.Controls.HotSpot;


namespace Infragistics.Prototypes.Documents.Views.Runner
{
    public partial class Preview : ChildWindow, INotifyPropertyChanged
    {
        #region Constants
        /// <summary>
        /// Style name assigned to a model Control while interaction highlighting is on; the style
        /// is reset to an empty string when highlighting is off.
        /// </summary>
        internal const string InteractionsStyleKey = "#Interactions";
        /// <summary>
        /// Added to the content width in UpdatePreviewWindowSize to leave room for the tool strip;
        /// the height gets no such addition.
        /// </summary>
        private const int ToolbarWidth = 42;
        #endregion Constants

        #region Class DependencyProperites
        /// <summary>
        /// Bound to ShowAnnotations on each rendered annotation element. Null or true leaves the
        /// element unclipped, and false clips it to an empty rectangle, which hides it without
        /// taking it out of layout.
        /// </summary>
        public static readonly DependencyProperty ShowAnnotationsByClippingProperty =
            DependencyProperty.RegisterAttached("ShowAnnotationsByClipping", typeof(bool?), typeof(Preview),
            new PropertyMetadata(null, OnShowAnnotationsByClippingChanged));

        /// <summary>
        /// Scene id that the parameterless OpenPreview starts from; Initialize sets it from
        /// initialSceneName.
        /// </summary>
        public static readonly DependencyProperty DefaultStartStateProperty =
            DependencyProperty.Register("DefaultStartState", typeof(string), typeof(Preview), new PropertyMetadata(default(string)));
        #endregion Class DependencyProperites

        #region Private Members
        /// <summary>
        /// The window's only Content. OpenPreview puts each fresh rendering into it, so a restart
        /// swaps only this control's content.
        /// </summary>
        private readonly ContentControl _previewRenderedContentControl = new ContentControl();
        /// <summary>
        /// Data objects known to have at least one design event with a handler. ChangeEffects walks
        /// this set, and DisposeRenderedPreview empties it.
        /// </summary>
        private readonly HashSet<DataObject> _elementsWithInteractions = new HashSet<DataObject>();
        /// <summary>
        /// One shared glow: zero depth and direction with blur 12 give an even halo rather than an
        /// offset shadow. The colour is read from application resources when a Preview is
        /// constructed, so that resource must already exist.
        /// </summary>
        private readonly DropShadowEffect _effect = new DropShadowEffect
            {
                BlurRadius = 12,
                Color = (Color)Application.Current.Resources["InteractionsHighlightColor"],
                Direction = 0,
                Opacity = 1,
                ShadowDepth = 0
            };
        
        /// <summary>
        /// Annotations whose PositionChanged is subscribed. Being a set, it lets RegisterAnnotation
        /// use the Add result to avoid subscribing twice.
        /// </summary>
        private readonly HashSet<IVisualAnnoation> _annotations;
        
        private DataRenderer _render;
        private IRepositoryServices _repositoryServices;
        
        private bool _showAnnotations = true;
        /// <summary>
        /// Both flags start true but are overwritten from the profile in Initialize.
        /// </summary>
        private bool _showInteractiveElements = true;
        
        private IErrorHandler _errorHander;
        /// <summary>
        /// The view currently being played: first the clone made by OpenPreview, later whatever
        /// view the host navigates to.
        /// </summary>
        private View _currentView;

        /// <summary>
        /// Source view as designed. It is only cloned, never played directly.
        /// </summary>
        private View _view;
        /// <summary>
        /// Scene passed to the last OpenPreview; Restart replays from it.
        /// </summary>
        private string _startedFromScene;
        
        /// <summary>
        /// Last size written to Width/Height, compared so unchanged sizes skip the resize.
        /// </summary>
        private Size _actualSize;
        private ViewHost _host;
        private DataDocument _dataDocument;
        private AnimationManager _animationManager;
        /// <summary>
        /// Number of animations currently running. Highlighting is restored only when it falls back
        /// to zero.
        /// </summary>
        private int _animationCount;
        private Thickness _annotationsMargin;
        /// <summary>
        /// Together with _topLeft, the bounding box of all annotations. Its corners are never past
        /// the origin inward, because UpdateAnnotationBounds starts from zero.
        /// </summary>
        private Point _bottomRight;
        private Point _topLeft;
        /// <summary>
        /// Tools popup taken from the template; its open state is managed by hand rather than by
        /// the window.
        /// </summary>
        private Popup _tools;
        private Profile _userProfile;
        #endregion Private Members

        #region Constructor
        /// <summary>
        /// Replaces the XAML content with the rendered-content host and hooks Closed to dispose the
        /// rendering.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            Style = (Style)Resources["PreviewChildWindowStyle"];
            Closed += OnClosed;
            Content = _previewRenderedContentControl;
            _annotations = new HashSet<IVisualAnnoation>();
        }
        #endregion

        #region Public Properties
        public RenderedObject PreviewViewRendered { get; private set; }
        public View View { get { return _currentView; } }

        /// <summary>
        /// The tooltip wording differs between the full application and the standalone player.
        /// </summary>
        public string RestartText
        {
            get
            {
                if (AttachedPlayerProperties.IsFullApplication)
                {
                    return SR.RestartPrototypeTooltip;
                }
                return SR.Player_RestartPrototypeTooltip;
            }
        }
        /// <summary>
        /// The setter writes through to the user profile, so it needs Initialize to have stored a
        /// profile first. Bounds are recomputed on the dispatcher after the current call returns.
        /// </summary>
        public bool ShowAnnotations
        {
            get { return _showAnnotations; }
            set
            {
                _showAnnotations = value;
                _userProfile.ShowNotes = value;
                OnPropertyChanged("ShowAnnotations");
                OnPropertyChanged("ShowAnnotationsTooltip");
                Deployment.Current.Dispatcher.BeginInvoke(new Action(UpdateAnnotationBounds));
            }
        }
        
        /// <summary>
        /// Raised through PropertyChanged so bindings against the window, which OpenPreview makes
        /// its own DataContext, pick up the new margin.
        /// </summary>
        public Thickness AnnotationsMargin
        {
            get { return _annotationsMargin; }
            set
            {
                _annotationsMargin = value;
                OnPropertyChanged("AnnotationsMargin");
            }
        }

        public string ShowAnnotationsTooltip
        {
            get
            {
                if (_showAnnotations)
                {
                    return SR.HideAnnotationsTooltip;
                }
                return SR.ShowAnnotationsTooltip;
            }
        }

        /// <summary>
        /// The setter also writes the profile and immediately reapplies or removes the glow on
        /// every tracked element.
        /// </summary>
        public bool ShowInteractiveElements
        {
            get { return _showInteractiveElements; }
            set 
            { 
                _showInteractiveElements = value;
                _userProfile.HighlightInteractions = value;
                
                OnPropertyChanged("ShowInteractiveElements");
                OnPropertyChanged("ShowInteractiveElementsTooltip");
                ChangeEffects(value); 
            }
        }

        public string ShowInteractiveElementsTooltip
        {
            get
            {
                if (_showInteractiveElements)
                {
                    return SR.HideInteractiveElementsTooltip;
                }
                return SR.HighlightInteractiveElementsTooltip;
            }
        }

        public string DefaultStartState
        {
            get { return (string)GetValue(DefaultStartStateProperty); }
            set { SetValue(DefaultStartStateProperty, value); }
        }
        #endregion

        #region Internal Properties
        internal DataRenderer Render { get { return _render; } }
        internal Effect HighlightEffect { get { return _effect; } }
        #endregion
        
        #region OnApplyTemplate
        /// <summary>
        /// Closes the previous popup before taking the new template's one, so a re-applied template
        /// leaves no stray popup open.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_tools != null)
            {
                _tools.IsOpen = false;
            }
            _tools = (Popup)GetTemplateChild("Tools");
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Convenience overload that wraps the notification services in a PreviewErrorHandler.
        /// </summary>
        public void Initialize(View view, string initialSceneName, DataRenderer render, IRepositoryServices repositoryServices, INotificationServices notificationServices, Profile userProfile)
        {
            Initialize(view, initialSceneName, render, repositoryServices, new PreviewErrorHandler(notificationServices), userProfile);
        }

        /// <summary>
        /// The profile is stored before the two flags are set, because their setters write back
        /// into it.
        /// </summary>
        public void Initialize(View view, string initialSceneName, DataRenderer render, IRepositoryServices repositoryServices, IErrorHandler errorHandler, Profile userProfile)
        {
            _view = view;
            DefaultStartState = initialSceneName;
            _render = render;
            _repositoryServices = repositoryServices;
            _errorHander = errorHandler;
            _userProfile = userProfile;
            ShowAnnotations = _userProfile.ShowNotes;
            ShowInteractiveElements =_userProfile.HighlightInteractions;
        }

        public void OpenPreview()
        {
            OpenPreview(DefaultStartState);
        }

        /// <summary>
        /// Starts from the view's default scene, ignoring DefaultStartState.
        /// </summary>
        public void OpenPreviewFromStart()
        {
            OpenPreview(((ViewElement)_view.DefaultScene).Id);
        }

        /// <summary>
        /// Plays a deep clone, so nothing done during the preview touches the designed view. The
        /// document id is copied onto the clone explicitly.
        /// </summary>
        public void OpenPreview(string fromScene)
        {
            _startedFromScene = fromScene;
            View viewClone = _view.Clone(true);
            DocRef.SetDocumentId(viewClone, DocRef.GetDocumentId(_view));
            ConfigureCurrentView(viewClone, true);
            // The third GoTo argument is true only when starting at the default scene. For
            // example, start scene "B" on a view whose default is "A" passes false.
            if (fromScene == ((ViewElement)_view.DefaultScene).Id)
            {
                SceneManager.GoTo(fromScene, _currentView, true, true);
            }
            else
            {
                SceneManager.GoTo(fromScene, _currentView, false, true);
            }
            _previewRenderedContentControl.Content = PreviewViewRendered.Representation;
            HasCloseButton = AttachedPlayerProperties.IsFullApplication;
            // The overlay behind the window is opaque only in the full application and transparent
            // in the player.
            OverlayOpacity = AttachedPlayerProperties.IsFullApplication ? 1 : 0;
            // Template bindings such as ShowAnnotations, the tooltips and AnnotationsMargin
            // resolve against the window itself.
            DataContext = this;
            UpdatePreviewWindowSize();
            Visibility = Visibility.Visible;
            Show();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Opens the tools popup, relying on OnApplyTemplate having already set _tools.
        /// </summary>
        protected override void OnOpened()
        {
            base.OnOpened();
            _tools.IsOpen = true;
            // Silverlight's ChildWindow took the keyboard focus as it opened: F5 and Escape (OnKeyDown) reach the
            // preview only with it.
            Focus();
        }

        /// <summary>
        /// F5 restarts in every mode. Escape closes only in the full application, and all other
        /// keys go to the base handling.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                Restart();
                return;
            }
            if(AttachedPlayerProperties.IsFullApplication && e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// The tools popup is closed here because OnOpened opened it by hand.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            _tools.IsOpen = false;
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Base closing runs first, then the application root visual is enabled again.
            Application.Current.EnableRootVisual();
        }

        /// <summary>
        /// Handling the right button press keeps Silverlight's default context menu from appearing
        /// over the preview.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion

        #region Callbacks
        private static void OnShowAnnotationsByClippingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            var newValue = (bool?)e.NewValue;
            element.Clip = newValue == null || newValue == true
                               ? null
                               : new RectangleGeometry { Rect = new Rect(0, 0, 0, 0) };
        }
        #endregion

        #region Attached Property Accessors
        public static void SetShowAnnotationsByClipping(UIElement element, bool? value)
        {
            element.SetValue(ShowAnnotationsByClippingProperty, value);
        }

        public static bool? GetShowAnnotationsByClipping(UIElement element)
        {
            return (bool?)element.GetValue(ShowAnnotationsByClippingProperty);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Applies or removes highlighting on every object in _elementsWithInteractions.
        /// </summary>
        private void ChangeEffects(bool display)
        {
            foreach (var element in _elementsWithInteractions)
            {
                SetHighlightingStyleForElement(display, element);
            }
        }

        /// <summary>
        /// Every event source is unsubscribed before it is replaced, so handlers never pile up on
        /// old documents, hosts or animation managers. createHost is false when called from
        /// BeforeNavigate: the existing host and rendering stay, and only the view-level
        /// subscriptions move to the new view.
        /// </summary>
        private void ConfigureCurrentView(View view, bool createHost)
        {
            // Resets the counter because the previous view's animation manager is unsubscribed
            // below and will report no more ends here.
            _animationCount = 0;
            _currentView = view;
            if (_dataDocument != null)
            {
                _dataDocument.CollectionChanged -= DataDocumentCollectionChanged;
            }
            _dataDocument = new DataDocument(_currentView);
            _dataDocument.CollectionChanged += DataDocumentCollectionChanged;
            if (createHost)
            {
                if (_host != null)
                {
                    _host.BeforeNavigate -= BeforeNavigate;
                }
                // The new host is attached to the clone with a preview context, and its
                // BeforeNavigate drives later view switches.
                _host = ViewHost.Attach(_currentView, new PreviewViewContext(_repositoryServices), _errorHander);
                _host.BeforeNavigate += BeforeNavigate;
                if (PreviewViewRendered != null)
                {
                    // The old rendering is disposed before the new host is rendered.
                    PreviewViewRendered.Dispose();
                }
                PreviewViewRendered = _render.Render(_host, null, new RenderSettings
                    {
                        StoreMappings = true,
                        OnChildAdded = OnChildAdded,
                        OnChildRemoved = OnChildRemoved
                    });
                // The renderer adds the children while it renders, before PreviewViewRendered is set: the interactive
                // elements it tracked then are highlighted now.
                ChangeEffects(ShowInteractiveElements);
            }

            if (_animationManager != null)
            {
                _animationManager.AnimationStarted -= AnimationStarted;
                _animationManager.AnimationEnded -= AnimationEnded;
            }
            // Hooks this view's animation manager so highlights are hidden while animations run.
            _animationManager = AnimationManager.GetAnimationManager(_currentView, false);
            _animationManager.AnimationStarted += AnimationStarted;
            _animationManager.AnimationEnded += AnimationEnded;
        }

        /// <summary>
        /// ToUIElement yields one task per UI element mapped to the data object, and each
        /// continuation runs synchronously when its task completes. The model Control's style is
        /// set right away, independent of those tasks.
        /// </summary>
        private void SetHighlightingStyleForElement(bool display, DataObject element)
        {
            if(PreviewViewRendered == null)
            {
                return;
            }
            PreviewViewRendered.ToUIElement(element).ForEach(
                t => t.ContinueWith(
                    task =>
                    {
                        // Tasks whose result is null are skipped.
                        if (task.IsCompleted && task.Result != null)
                        {
                            UIElement e = task.Result;
                            var highlightEffects = BindingExtensions.GetUseDefaultInteractionHighlightEffect(e);
                            var targetName = BindingExtensions.GetInteractionHighlightEffectTarget(e);
                            // When the element names a highlight target child, that child is shown
                            // or collapsed and then receives the effect in place of the element.
                            if (!string.IsNullOrEmpty(targetName))
                            {
                                var target = e.FindVisualChildByType<FrameworkElement>(c => c.Name == targetName, true);
                                if (target != null)
                                {
                                    target.Visibility = display ? Visibility.Visible : Visibility.Collapsed;
                                    e = target;
                                }
                            }
                            // The glow is applied only to elements that opt into the default
                            // highlight effect; otherwise only the target visibility and style
                            // change.
                            if (highlightEffects)
                            {
                                e.Effect = display ? _effect : null;
                            }
                        }
                    },
                    TaskContinuationOptions.ExecuteSynchronously));

            var control = element as Infragistics.Prototypes.Model.Views.Control;
            if (control != null)
            {
                control.Style = display ? InteractionsStyleKey : string.Empty;
            }
        }

        /// <summary>
        /// Raised by the host before a navigation. It rebinds document and animation handlers to
        /// the host's view without re-rendering, then resizes the window.
        /// </summary>
        private void BeforeNavigate(object sender, EventArgs e)
        {
            ConfigureCurrentView(_host.View, false);
            UpdatePreviewWindowSize();
        }
        
        /// <summary>
        /// For example, an 800x600 content gives viewSize 842x600. Annotations spanning (-30,-10)
        /// to (900,650) give a margin of left 30, top 10, right 900-842=58 and bottom 650-600=50.
        /// With annotations hidden, the margin is zero.
        /// </summary>
        private void UpdatePreviewWindowSize()
        {
            if(_currentView == null)
            {
                return;
            }
            var viewSize = new Size(_currentView.Content.Width + ToolbarWidth, _currentView.Content.Height);
            var annotationsMargin = ShowAnnotations ? new Thickness(
                                                            -_topLeft.X, 
                                                            -_topLeft.Y,
                                                            _bottomRight.X > viewSize.Width ? _bottomRight.X - viewSize.Width : 0,
                                                            _bottomRight.Y > viewSize.Height ? _bottomRight.Y - viewSize.Height : 0
                                                          )
                                                    : new Thickness(0);
            // Width, Height and the margin are written only when size or margin changed. The popup
            // is still raised on every call.
            if (viewSize != _actualSize || annotationsMargin != AnnotationsMargin)
            {
                AnnotationsMargin = annotationsMargin;
                _actualSize = viewSize;
                Width = viewSize.Width;
                Height = viewSize.Height;

                var root = (Grid) GetTemplateChild("ContentRoot");
                // when setting the window size, force setting up render transform
                // as it helps to have it setup so you get proper scaling
                if (root != null)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(
                        () =>
                            {
                                root.RenderTransform = new TransformGroup
                                    {
                                        Children = new TransformCollection
                                            {
                                                new ScaleTransform (),
                                                new SkewTransform(),
                                                new RotateTransform(),
                                                new TranslateTransform()
                                            }
                                    };
                            });
                }
            }
            // Deferred so the popup is raised after the resize has been processed.
            Deployment.Current.Dispatcher.BeginInvoke(ToolsOnTop);
        }

        /// <summary>
        /// Closing and reopening an open popup places it above the content again; a closed popup is
        /// left closed.
        /// </summary>
        private void ToolsOnTop()
        {
            if (_tools != null && _tools.IsOpen)
            {
                _tools.IsOpen = false;
                _tools.IsOpen = true;
            }
        }

        /// <summary>
        /// Every start hides all highlights and counts one running animation.
        /// </summary>
        private void AnimationStarted(object sender, AnimationStartedEventArgs e)
        {
            _animationCount++;
            ChangeEffects(false);
        }

        /// <summary>
        /// The size is updated at every end, but highlights return only when the count reaches
        /// zero. With two overlapping animations the count goes 1, 2, 1 (still hidden) and then 0
        /// (restored).
        /// </summary>
        private void AnimationEnded(object sender, AnimationEndedEventArgs e)
        {
            UpdatePreviewWindowSize();
            _animationCount--;
            if(_animationCount == 0)
            {
                ChangeEffects(ShowInteractiveElements);
            }
        }

        /// <summary>
        /// Only changes to an event-handler collection matter. Its owner is re-checked so adding
        /// its first handler or removing its last one toggles highlighting.
        /// </summary>
        private void DataDocumentCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            var handlersCollection = sender as DataCollection<IDataEventCommand>;
            if (handlersCollection != null)
            {
                UpdateShowInteractionsForObject(handlersCollection.OwnerObject);
            }
        }

        /// <summary>
        /// Annotation children get their clip bound to ShowAnnotations and, if they report a
        /// position, join the bounds calculation. Every child is then checked for interaction
        /// handlers.
        /// </summary>
        private void OnChildAdded(object sender, RenderedObjectEventArgs e)
        {
            DataType dataType = e.DataObject.GetDataType();
            DesignMetadata designMetadata = dataType.GetMetadata<DesignMetadata>(true);
            FrameworkElement element = e.Element as FrameworkElement;
            if (designMetadata != null && designMetadata.IsAnnotation)
            {
                var showAnnotationsByClippingBinding = new Binding("ShowAnnotations") { Source = this };
                element.SetBinding(ShowAnnotationsByClippingProperty, showAnnotationsByClippingBinding);
                var annoation = element as IVisualAnnoation;
                if (annoation != null)
                {
                    RegisterAnnotation(annoation);
                }
            }
            AddInteractionAdornersForObject(e.DataObject);
        }

        /// <summary>
        /// Interaction tracking is dropped for every removed child first, even one whose element is
        /// not a Control. Only Control elements have bindings cleared, and hotspots get the clip
        /// property cleared as well.
        /// </summary>
        private void OnChildRemoved(object sender, RenderedObjectEventArgs e)
        {
            DataType dataType = e.DataObject.GetDataType();
            DesignMetadata designMetadata = dataType.GetMetadata<DesignMetadata>(true);
            RemoveInteractionsAdornersForObject(e.DataObject);
            System.Windows.Controls.Control element = e.Element as System.Windows.Controls.Control;
            if (element == null)
            {
                return;
            }
            if (designMetadata != null && designMetadata.IsAnnotation)
            {
                element.ClearValue(ShowAnnotationsByClippingProperty);
                var annoation = element as IVisualAnnoation;
                if (annoation != null)
                {
                    UnregisterAnnotation(annoation);
                }
            }

            if (dataType == HotSpot.DataTypeInstance)
            {
                element.ClearValue(ShowAnnotationsByClippingProperty);
            }
        }

        private void RegisterAnnotation(IVisualAnnoation x)
        {
            if (_annotations.Add(x))
            {
                x.PositionChanged += OnPositionChanged;
            }
        }

        /// <summary>
        /// Removing an annotation shrinks the bounds, so both the bounds and the window size are
        /// recomputed.
        /// </summary>
        private void UnregisterAnnotation(IVisualAnnoation x)
        {
            _annotations.Remove(x);
            x.PositionChanged -= OnPositionChanged;
            UpdateAnnotationBounds();
            UpdatePreviewWindowSize();
        }

        private void OnPositionChanged(object sender, EventArgs eventArgs)
        {
            UpdateAnnotationBounds();
        }

        /// <summary>
        /// The box starts at zero, so it always contains the origin, and an empty set gives all
        /// zeros. For example, annotations at (-20,5) of size 100x40 and at (300,-15) of size 50x50
        /// give top-left (-20,-15) and bottom-right (350,45).
        /// </summary>
        private void UpdateAnnotationBounds()
        {
            double minX = 0.0;
            double minY = 0.0;
            double maxX = 0.0;
            double maxY = 0.0;
            foreach (IVisualAnnoation annotation in _annotations)
            {
                if (annotation.Origin.X < minX)
                    minX = annotation.Origin.X;
                if (annotation.Origin.Y < minY)
                    minY = annotation.Origin.Y;

                if (annotation.Origin.X + annotation.Size.Width > maxX)
                    maxX = annotation.Origin.X + annotation.Size.Width;
                if (annotation.Origin.Y + annotation.Size.Height > maxY)
                    maxY = annotation.Origin.Y + annotation.Size.Height;
            }
            _topLeft = new Point(minX, minY);
            _bottomRight = new Point(maxX, maxY);
            UpdatePreviewWindowSize();
        }

        /// <summary>
        /// Re-checks an object whose handlers changed and either tracks it with its highlight or
        /// untracks it and removes the highlight.
        /// </summary>
        private void UpdateShowInteractionsForObject(DataObject obj)
        {
            if (HasInteractions(obj))
            {
                AddInteractionAdornersForObject(obj);
            }
            else
            {
                RemoveInteractionsAdornersForObject(obj);
            }
        }

        private void AddInteractionAdornersForObject(DataObject obj)
        {
            var hasInteractions = HasInteractions(obj);
            if (!hasInteractions)
            {
                return;
            }
            InitializeAdornerForObject(obj);
        }
        
        /// <summary>
        /// The object leaves the set even when nothing is rendered, and its highlight is removed
        /// only if it has a mapped UI element.
        /// </summary>
        private void RemoveInteractionsAdornersForObject(DataObject obj)
        {
            _elementsWithInteractions.Remove(obj);
            if(PreviewViewRendered == null)
            {
                return;
            }
            var viewModelElementMappingTask = PreviewViewRendered.ToUIElement(obj).FirstOrDefault();
            if (viewModelElementMappingTask == null)
            {
                return;
            }
            SetHighlightingStyleForElement(false, obj);
        }
        
        /// <summary>
        /// The object is recorded even with no rendering yet, which is the case for each child
        /// during the initial Render call.
        /// </summary>
        private void InitializeAdornerForObject(DataObject obj)
        {
            _elementsWithInteractions.Add(obj);
            if (PreviewViewRendered == null)
            {
                return;
            }
            SetHighlightingStyleForElement(ShowInteractiveElements, obj);
        }

        private bool HasInteractions(DataObject obj)
        {
            return GetInteractionsWithHandlers(obj).Any();
        }

        /// <summary>
        /// Only events carrying DesignEventMetadata count. The sequence is lazy, so HasInteractions
        /// stops at the first event with a handler.
        /// </summary>
        private IEnumerable<DataEvent> GetInteractionsWithHandlers(DataObject obj)
        {
            IEnumerable<DataEvent> interactionEvents = obj.GetDataType().GetMembers<DataEvent>(true).Where(e => e.GetMetadata<DesignEventMetadata>() != null);
            foreach (DataEvent interactionEvent in interactionEvents)
            {
                if (Commands.HasHandler(obj, interactionEvent, null))
                {
                    yield return interactionEvent;
                }
            }
        }

        #endregion

        #region Event Handlers
        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void RestartClick(object sender, RoutedEventArgs e)
        {
            Restart();
        }

        /// <summary>
        /// Drops the current rendering, replays from the same start scene, then raises Restarted
        /// after the window is shown again.
        /// </summary>
        private void Restart()
        {
            DisposeRenderedPreview();
            OpenPreview(_startedFromScene);
            if (Restarted != null)
            {
                Restarted(this, EventArgs.Empty);
            }
        }

        private void ShowAnnotationsClick(object sender, RoutedEventArgs e)
        {
            ShowAnnotations = !ShowAnnotations;
        }

        private void ShowInteractiveElementsClick(object sender, RoutedEventArgs e)
        {
            ShowInteractiveElements = !ShowInteractiveElements;
        }

        /// <summary>
        /// Attached to Closed in the constructor; it frees the rendering and hides the window.
        /// </summary>
        private void OnClosed(object sender, EventArgs e)
        {
            DisposeRenderedPreview();
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The null check makes a second call harmless, since both Restart and closing call this.
        /// Tracked interaction objects are cleared with the rendering.
        /// </summary>
        private void DisposeRenderedPreview()
        {
            if(PreviewViewRendered == null)
            {
                return;
            }
            PreviewViewRendered.Dispose();
            PreviewViewRendered = null;
            _elementsWithInteractions.Clear();
        }
        #endregion

        #region Native property change events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Raised after each restart, once the preview has been reopened.
        /// </summary>
        public event EventHandler Restarted;
    }
}
