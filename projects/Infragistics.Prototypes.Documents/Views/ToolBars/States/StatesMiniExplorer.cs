/*
 * Draws a miniature map of scenes and the transitions between them into a bitmap image, animates
 * changes to that map, and lets the user hover, select, open or delete states from it. Once
 * Services is set, the control subscribes to its scene, undo/redo and viewport events and rebuilds
 * the graph with ReloadFlow. ReloadFlow walks from the root scene through AddState and
 * LoadTransitions, lays the result out with CenterAlignedLayout and renders it through
 * StatesRenderer onto a WriteableBitmapDrawingCanvas. Scene and transition changes made inside an
 * undoable transaction are collected in add/remove sets and acted on only when the transaction
 * ends: removals animate first, then additions reload the graph, grow the new connectors and show
 * a description popup over the new target. Each finished animation step calls OnAnimationEnded,
 * which either runs the next pending step or reloads and, after a half-second quiet period, raises
 * AnimationLoopEnded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Rendering;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Documents;
using Infragistics.UX;
using Infragistics.Models.Data.Transactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public partial class StatesMiniExplorer : UserControl
    {
        // WPF makes no fields for named resources: the storyboard and its animations are read from Resources.
        private Storyboard AddDescriptionStoryboard { get { return (Storyboard)Resources["AddDescriptionStoryboard"]; } }
        /// <summary>
        /// The storyboard's children are read by index as width, height, left and top, so their
        /// order in the XAML resource must match these four properties or the casts pick the wrong
        /// animation.
        /// </summary>
        private DoubleAnimation WidthAnimation { get { return (DoubleAnimation)AddDescriptionStoryboard.Children[0]; } }
        private DoubleAnimation HeightAnimation { get { return (DoubleAnimation)AddDescriptionStoryboard.Children[1]; } }
        private DoubleAnimation LeftAnimation { get { return (DoubleAnimation)AddDescriptionStoryboard.Children[2]; } }
        private DoubleAnimation TopAnimation { get { return (DoubleAnimation)AddDescriptionStoryboard.Children[3]; } }

        /// <summary>
        /// Box that a state thumbnail is fitted into: UpdateDefaultStateSize scales the page
        /// viewport by GetRatioToFit against these two values to get _contentWidth and
        /// _contentHeight.
        /// </summary>
        public const int MaxThumbWidth = 260;
        public const int MaxThumbHeight = 195;
        /// <summary>
        /// Fixed size of the label-style visuals that AddState makes for targets not reached
        /// through the root or a forward or disconnected owner transition.
        /// </summary>
        public const int DefaultLabelHeight = 55;
        public const int DefaultLabelWidth = 260;
        /// <summary>
        /// Bounds for UpdateImage: the image may shrink to 8% of the laid-out flow size but never
        /// grow past 50% of the host window size.
        /// </summary>
        public const double MinScale = 8.0 / 100;
        public const double MaxProportion = 50.0 / 100;

        /// <summary>
        /// Changing Services rewires all event subscriptions and rebuilds the graph through
        /// OnServicesChanged and UpdateServices.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register(
            "Services",
            typeof(ViewDesignerServices),
            typeof(StatesMiniExplorer),
            new PropertyMetadata(null, OnServicesChanged));

        public static readonly DependencyProperty SelectedTargetProperty = DependencyProperty.Register(
            "SelectedTarget",
            typeof(TargetVisual),
            typeof(StatesMiniExplorer),
            new PropertyMetadata(null));

        /// <summary>
        /// Set true on MouseEnter and false on MouseLeave of the whole control.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register(
            "IsMouseOver",
            typeof(bool),
            typeof(StatesMiniExplorer),
            null);

        /// <summary>
        /// Started each time an animation sequence settles; if no new loop starts within its
        /// half-second interval, it raises AnimationLoopEnded once and stops.
        /// </summary>
        private readonly DispatcherTimer _animationEndedDelayTimer = null;
        private readonly AnimationManager _animationManager = null;
        private readonly CenterAlignedLayout _layout = null;
        private readonly FlowVisual _flow = null;
        /// <summary>
        /// Visual per scene instance for the root and for targets reached by owner transitions;
        /// AddState uses it as a cache so a scene reached twice gets one visual. Cleared on every
        /// ReloadFlow.
        /// </summary>
        private readonly Dictionary<SceneInstance, TargetVisual> _states;
        /// <summary>
        /// Connector per transition; several transitions to the same target share one connector,
        /// each under its own key. Keys compare by TransitionEntry equality, not by reference.
        /// </summary>
        private readonly Dictionary<TransitionEntry, ConnectorVisual> _connectors;
        private readonly int _selectedBorderThickness = 0;
        private readonly int _targetBorderThickness = 0;
        private readonly int _labelBorderThickness = 0;
        private readonly Color _targetFillColor;
        private readonly Color _targetBorderColor;
        private readonly Color _selectedBorderColor;
        private readonly Color _connectorStrokeColor;
        private readonly OptionConverter _targetKindToFillColorConverter;
        private readonly OptionConverter _targetKindToBorderColorConverter;

        /// <summary>
        /// True between the AnimationManager's loop start and loop end; while set, reloads wait,
        /// the context menu is refused and hit tests re-resolve transitions.
        /// </summary>
        private bool _isAnimatingAddRemove = false;
        /// <summary>
        /// Thumbnail size in pixels, recomputed by UpdateDefaultStateSize before each rebuild.
        /// </summary>
        private int _contentWidth = 0;
        private int _contentHeight = 0;

        /// <summary>
        /// Transitions added or removed during the current transaction, held until
        /// OnTransactionEnded. An add followed by a remove of an equal entry, or the reverse,
        /// cancels out and leaves neither set holding it.
        /// </summary>
        private readonly HashSet<TransitionEntry> _addedTargets;
        private readonly HashSet<TransitionEntry> _removedTargets;
        /// <summary>
        /// Scenes added or removed during the transaction; they only decide whether the graph is
        /// reloaded when it ends, and are cleared every time.
        /// </summary>
        private readonly HashSet<Scene> _addedScenes;
        private readonly HashSet<Scene> _removedScenes;
        private readonly StatesRenderer _statesRenderer = null;
        private readonly WriteableBitmapDrawingCanvas _canvas = null;
        private readonly FrameworkElement _host;
        /// <summary>
        /// Animations started by the last selection change, kept so the next change can complete
        /// them first.
        /// </summary>
        private IAnimation[] _selectAnimation = null;
        /// <summary>
        /// Tracks the description popup: a request is Pending while it waits for the image host to
        /// get a size and Playing while the storyboard runs.
        /// </summary>
        private StartAddPopupRequest _startAddPopupRequest = StartAddPopupRequest.None;
        /// <summary>
        /// Set when the viewport changes inside a transaction so that OnTransactionEnded reloads
        /// the graph once instead of on every change.
        /// </summary>
        private bool _viewportChanged = false;

        /// <summary>
        /// Obtained from the container of the current Services and dropped when Services changes;
        /// while null, no description popup or hover preview is loaded.
        /// </summary>
        private TargetInfoLoader _targetInfoLoader;

        public StatesMiniExplorer()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnload;

            _states = new Dictionary<SceneInstance, TargetVisual>();
            _connectors = new Dictionary<TransitionEntry, ConnectorVisual>();

            _addedTargets = new HashSet<TransitionEntry>();
            _removedTargets = new HashSet<TransitionEntry>();
            _addedScenes = new HashSet<Scene>();
            _removedScenes = new HashSet<Scene>();

            // Image, ImageHost, the popups and the Resources dictionary come from the XAML, so
            // every access to them below must follow this call.
            InitializeComponent();

            Image.MouseMove += OnImageMouseMove;
            Image.MouseLeave += OnImageMouseLeave;
            Image.MouseLeftButtonDown += OnImageMouseLeftButtonDown;

            _targetFillColor = GetResource<Color>("TargetFillColor");
            _targetBorderColor = GetResource<Color>("TargetBorderColor");
            _selectedBorderColor = GetResource<Color>("SelectedBorderColor");
            _targetKindToFillColorConverter = GetResource<OptionConverter>("TransitionKindToFillColorConverter");
            _targetKindToBorderColorConverter = GetResource<OptionConverter>("TransitionKindToBorderColorConverter");
            _connectorStrokeColor = GetResource<Color>("ConnectorStrokeColor");

            _labelBorderThickness = GetResource<int>("LabelBorderThickness");
            _targetBorderThickness = GetResource<int>("TargetBorderThickness");
            _selectedBorderThickness = GetResource<int>("SelectedBorderThickness");

            _animationEndedDelayTimer = new DispatcherTimer();
            _animationEndedDelayTimer.Tick += OnAnimationEndedDelayElapsed;
            _animationEndedDelayTimer.Interval = TimeSpan.FromSeconds(0.5);

            _animationManager = new AnimationManager();
            _animationManager.AnimationLoopStarted += OnAnimationLoopStarted;
            _animationManager.AnimationLoopEnded += OnAnimationLoopEnded;

            // The application's root visual is the host whose size limits the image; its
            // SizeChanged handler is attached in OnLoaded, not here.
            _host = (FrameworkElement)Application.Current.RootVisual;

            _flow = new FlowVisual();
            _flow.SelectedThickness = _selectedBorderThickness;
            _flow.SelectedColor = _selectedBorderColor;

            // The drawing canvas starts at the image's XAML size; UpdateImage resizes it whenever
            // the image is resized.
            _canvas = new WriteableBitmapDrawingCanvas(Image, (int)Image.Width,
                (int)Image.Height);
            _statesRenderer = new StatesRenderer(_flow, _canvas);

            _layout = new CenterAlignedLayout
            {
                StateHorizontalSpacing = 50,
                StateVerticalSpacing = 50
            };

            ImageHost.SizeChanged += OnImageHostSizeChanged;

            // When the description popup finishes animating, OnAddDescriptionStoryboardCompleted
            // hides it and moves on to the next pending change or a reload.
            AddDescriptionStoryboard.Completed += OnAddDescriptionStoryboardCompleted;

            MouseEnter += StatesPreviewMouseEnter;
            MouseLeave += StatesPreviewMouseLeave;

            MouseRightButtonDown += OnMouseRightButtonDown;
            // Layout updates serve as a frequent hook to hide the context menu once the shell no
            // longer shows the mini explorer.
            LayoutUpdated += OnLayoutUpdated;
        }

        public TargetVisual SelectedTarget
        {
            get { return (TargetVisual)GetValue(SelectedTargetProperty); }
            set { SetValue(SelectedTargetProperty, value); }
        }

        public ViewDesignerServices Services
        {
            get { return (ViewDesignerServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            set { SetValue(IsMouseOverProperty, value); }
        }

        private TargetVisual HoveredTarget { get; set; }

        /// <summary>
        /// Cancels a waiting AnimationLoopEnded notification, jumps every running AnimationManager
        /// animation to its end and hides the description popup. OnUnload calls it.
        /// </summary>
        public void StopAnimations()
        {
            _animationEndedDelayTimer.Stop();
            _animationManager.CompleteAll();
            StopAddPopup();
        }

        /// <summary>
        /// Static callback required by the property metadata; it passes both old and new values so
        /// UpdateServices can unsubscribe from the old ones.
        /// </summary>
        private static void OnServicesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StatesMiniExplorer)d).UpdateServices((ViewDesignerServices)e.OldValue, (ViewDesignerServices)e.NewValue);
        }

        /// <summary>
        /// True while the description popup is playing or an add/remove animation loop is running;
        /// reloads wait for OnAnimationEnded while it holds.
        /// </summary>
        private bool IsAnimationInProgress
        {
            get { return _startAddPopupRequest.IsPlaying || _isAnimatingAddRemove; }
        }

        /// <summary>
        /// Ranks transitions so sorting prefers Next (0), then Disconnected (1), then any other
        /// kind (2); used to pick which of several transitions to one target represents it.
        /// </summary>
        private static long GetTypeIndex(SceneTransition transition)
        {
            if (transition.IsNext)
            {
                return 0;
            }
            if (transition.IsDisconnected)
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// Creation-time sort key: the target scene's Created ticks, or the command's when there is
        /// no target scene, so LoadTransitions visits older targets first.
        /// </summary>
        private static long GetSortIndex(SceneTransition transition)
        {
            if (transition.TargetScene != null)
            {
                return transition.TargetScene.Created.Ticks;
            }

            return transition.Command.Created.Ticks;
        }

        /// <summary>
        /// Clamps actual into [min, max], lowering min to max when the range is inverted so max
        /// wins. Example: min 80, max 600, actual 700 gives 600; min 700, max 600, actual 300 gives
        /// 600.
        /// </summary>
        private static double GetImageDimension(double min, double max, double actual)
        {
            if (min > max)
            {
                min = max;
            }
            if (actual < min)
            {
                actual = min;
            }
            else
            {
                if (actual > max)
                {
                    actual = max;
                }
            }

            return actual;
        }

        /// <summary>
        /// The image host has a size only after layout; until then popups are deferred and
        /// refitting on window resize is skipped.
        /// </summary>
        private bool ImageLoaded
        {
            get
            {
                return ImageHost.ActualWidth > 0 && ImageHost.ActualHeight > 0;
            }
        }

        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            UpdateContextMenuVisibility();
        }

        /// <summary>
        /// Hides the fake context menu when Services reports the mini explorer as not visible; with
        /// no Services it does nothing.
        /// </summary>
        private void UpdateContextMenuVisibility()
        {
            if (Services == null || Services.ViewDesignerShellServices.IsMiniExplorerVisible)
            {
                return;
            }

            if (FakeContextMenu.Visibility == Visibility.Visible)
            {
                FakeContextMenu.Visibility = Visibility.Collapsed;
            }
        }

        private void StatesPreviewMouseLeave(object sender, MouseEventArgs e)
        {
            IsMouseOver = false;
        }

        private void StatesPreviewMouseEnter(object sender, MouseEventArgs e)
        {
            IsMouseOver = true;
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription when Loaded is raised more than
        /// once.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _host.SizeChanged -= OnHostSizeChanged;
            _host.SizeChanged += OnHostSizeChanged;
        }

        /// <summary>
        /// Detaching from the root visual stops it from holding this control through the event
        /// handler after unload.
        /// </summary>
        private void OnUnload(object sender, RoutedEventArgs e)
        {
            StopAnimations();

            _host.SizeChanged -= OnHostSizeChanged;
        }

        /// <summary>
        /// Looks up a XAML resource by key and throws an argument error if it is missing or not of
        /// type T, so a misnamed resource fails during construction.
        /// </summary>
        private T GetResource<T>(string name)
        {
            var resource = Resources[name];
            if (resource is T)
            {
                return (T)resource;
            }
            throw Infragistics.Models.Data.DataContract.RaiseArgumentException("name", "No such resource: {0}", name);
        }

        /// <summary>
        /// Moves all event subscriptions from the old services to the new ones so only one set
        /// drives the control, then resets the popup and rebuilds the graph from the new root
        /// scene, or leaves it empty when the new services are null.
        /// </summary>
        private void UpdateServices(ViewDesignerServices oldServices, ViewDesignerServices newServices)
        {
            if (oldServices != null)
            {
                oldServices.UndoRedoServices.Ended -= OnTransactionEnded;
                oldServices.SceneEditorServices.SceneAdded -= OnSceneAdded;
                oldServices.SceneEditorServices.SceneRemoved -= OnSceneRemoved;
                oldServices.SceneEditorServices.TransitionAdded -= OnTransitionAddedDeferred;
                oldServices.SceneEditorServices.TransitionRemoved -= OnTransitionRemovedDeferred;
                oldServices.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
                oldServices.SceneEditorServices.ScreenPartInvalidated -= OnScreenPartInvalidated;
                oldServices.PageViewportServices.ViewportChanged -= OnViewportChanged;

                _targetInfoLoader = null;
            }
            if (newServices != null)
            {
                newServices.UndoRedoServices.Ended += OnTransactionEnded;
                newServices.SceneEditorServices.SceneAdded += OnSceneAdded;
                newServices.SceneEditorServices.SceneRemoved += OnSceneRemoved;
                newServices.SceneEditorServices.TransitionAdded += OnTransitionAddedDeferred;
                newServices.SceneEditorServices.TransitionRemoved += OnTransitionRemovedDeferred;
                newServices.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
                newServices.SceneEditorServices.ScreenPartInvalidated += OnScreenPartInvalidated;
                newServices.PageViewportServices.ViewportChanged += OnViewportChanged;

                // Resolved per services instance; OnTransitionAdded and OnImageMouseMove use it to
                // fetch labels and preview info asynchronously.
                _targetInfoLoader = newServices.ContainerServices.GetExportedValue<TargetInfoLoader>();

                var scene = newServices.SceneEditorServices.CurrentScene;
                StatePreview.CurrentScene = scene;
            }
            else
            {
                StatePreview.CurrentScene = null;
            }

            StopAddPopup();
            ReloadFlow();
        }

        /// <summary>
        /// Outside a transaction, a viewport change reloads at once, since thumbnail size depends
        /// on the viewport, unless an animation is running; inside one it is only flagged for
        /// OnTransactionEnded.
        /// </summary>
        private void OnViewportChanged(object sender, EventArgs e)
        {
            ViewDesignerServices services = Services;
            if (services == null)
            {
                return;
            }

            if (services.UndoRedoServices.IsTransactionInProgress)
            {
                _viewportChanged = true;
                return;
            }

            if (!IsAnimationInProgress)
            {
                ReloadFlow();
            }
        }

        /// <summary>
        /// Acts on everything collected during the transaction. Transition changes win: running
        /// animations are completed at once so the new add/remove sequence starts from a settled
        /// graph. Otherwise scene or viewport changes trigger a plain reload, skipped while
        /// animating because OnAnimationEnded reloads anyway.
        /// </summary>
        private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            if (_removedTargets.Count > 0 || _addedTargets.Count > 0)
            {
                if (IsAnimationInProgress)
                {
                    StopAddPopup();
                    _animationManager.CompleteAll();
                }

                AnimateAddAndRemove();
            }
            else if (_addedScenes.Count > 0 || _removedScenes.Count > 0 || _viewportChanged)
            {
                if (!IsAnimationInProgress)
                {
                    ReloadFlow();
                }
            }

            // Scene and viewport flags are reset whether or not they were used; the transition
            // sets are cleared by AnimateAddAndRemove as it consumes them.
            _viewportChanged = false;
            _addedScenes.Clear();
            _removedScenes.Clear();
        }

        /// <summary>
        /// Once the image host gets a size, a popup that was waiting for it, or playing at the old
        /// size, is restarted so it lines up with the resized image.
        /// </summary>
        private void OnImageHostSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateImage();
            if (_startAddPopupRequest.IsPending || _startAddPopupRequest.IsPlaying)
            {
                StartAddPopup(
                    _startAddPopupRequest.Target,
                    _startAddPopupRequest.TransitionKind,
                    _startAddPopupRequest.IsOwnerTransition,
                    _startAddPopupRequest.Label);
            }
        }

        /// <summary>
        /// Window resizes change the 50% upper bound, so the image is refitted, but only once the
        /// image host has been laid out.
        /// </summary>
        private void OnHostSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ImageLoaded)
            {
                UpdateImage();
            }
        }

        /// <summary>
        /// Fits the image between MinScale of the flow bounds and MaxProportion of the host, sizes
        /// the popup layer to match, resizes the canvas and redraws. Example: flow 1000 wide, host
        /// 1200 wide and image host 700 wide give bounds 80 and 600, so the image becomes 600 wide.
        /// </summary>
        private void UpdateImage()
        {
            double w_min = _flow.Bounds.Width * MinScale,
                w_max = _host.ActualWidth * MaxProportion,
                h_min = _flow.Bounds.Height * MinScale,
                h_max = _host.ActualHeight * MaxProportion;

            var aw = GetImageDimension(w_min, w_max, ImageHost.ActualWidth);
            var ah = GetImageDimension(h_min, h_max, ImageHost.ActualHeight);

            Image.Width = aw;
            Image.Height = ah;
            PopupHost.Width = Image.Width;
            PopupHost.Height = Image.Height;
            // Width and height are truncated to whole pixels for the bitmap.
            _canvas.SetSize((int)Image.Width, (int)Image.Height, false);
            _statesRenderer.Update();
        }

        /// <summary>
        /// A scene removed and then re-added within one transaction cancels out; otherwise it is
        /// recorded as added.
        /// </summary>
        private void OnSceneAdded(object sender, SceneGraphEventArgs e)
        {
            Scene scene = e.Scene.Scene;
            if (!_removedScenes.Remove(scene))
            {
                _addedScenes.Add(scene);
            }
        }

        /// <summary>
        /// Mirror of OnSceneAdded: an add earlier in the same transaction cancels this removal.
        /// </summary>
        private void OnSceneRemoved(object sender, SceneGraphEventArgs e)
        {
            Scene scene = e.Scene.Scene;
            if (!_addedScenes.Remove(scene))
            {
                _removedScenes.Add(scene);
            }
        }

        /// <summary>
        /// Finds the connector through an equal TransitionEntry key, so a different but matching
        /// transition object finds it too; null for a null or unknown transition.
        /// </summary>
        private ConnectorVisual GetConnector(SceneTransition transition)
        {
            if (transition == null)
            {
                return null;
            }

            ConnectorVisual result;
            return _connectors.TryGetValue(new TransitionEntry(transition), out result) ? result : null;
        }

        private TargetVisual GetTarget(SceneInstance target)
        {
            if (target == null)
            {
                return null;
            }

            TargetVisual result;
            return _states.TryGetValue(target, out result) ? result : null;
        }

        /// <summary>
        /// Records an added transition for OnTransactionEnded; if an equal entry was removed
        /// earlier in the same transaction, the two cancel and nothing is recorded.
        /// </summary>
        private void OnTransitionAddedDeferred(object sender, SceneTransitionEventArgs e)
        {
            TransitionEntry entry = new TransitionEntry(e.Transition);
            if (!_removedTargets.Remove(entry))
            {
                _addedTargets.Add(entry);
            }
        }

        private void OnTransitionRemovedDeferred(object sender, SceneTransitionEventArgs e)
        {
            TransitionEntry entry = new TransitionEntry(e.Transition);
            if (!_addedTargets.Remove(entry))
            {
                _removedTargets.Add(entry);
            }
        }

        private void OnScreenPartInvalidated(object sender, EventArgs e)
        {
            // trigger next animation in the sequence
            AnimateAddAndRemove();
        }

        /// <summary>
        /// Keeps the preview on the edited scene and, when the target scene changes or a reload is
        /// forced, animates the selection from the old target and connector to the new ones.
        /// </summary>
        private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            StatePreview.CurrentScene = e.TargetScene;
            if (!ReferenceEquals(e.OldTargetScene, e.TargetScene) || e.ForceReload)
            {
                // Any unfinished selection animation is completed first so the new one starts from
                // its end state.
                CompleteCurrentSelectAnimation();

                ConnectorVisual oldConnector = GetConnector(e.OldTransition);
                TargetVisual oldTarget = GetTarget(Services.SceneEditorServices.GetSceneInstance(e.OldTargetScene));
                ConnectorVisual newConnector = GetConnector(e.NewTransition);
                TargetVisual newTarget = GetTarget(Services.SceneEditorServices.GetSceneInstance(e.TargetScene));

                // Animation runs only when both scenes have visuals; either connector may be null.
                if (oldTarget != null && newTarget != null)
                {
                    _selectAnimation = StatesRendererAnimations.AnimateChangeSelection(_statesRenderer, _animationManager, oldConnector, oldTarget, newConnector, newTarget, 0L, 0d);
                }
            }
        }

        /// <summary>
        /// Runs one step of the deferred change sequence. Removals go first and are cleared;
        /// additions wait for a later call, from OnAnimationEnded or ScreenPartInvalidated, while
        /// any removal is pending.
        /// </summary>
        private void AnimateAddAndRemove()
        {
            if (_removedTargets.Count > 0)
            {
                bool animationStarted = false;
                foreach (TransitionEntry entry in _removedTargets)
                {
                    if (OnTransitionRemoved(entry.Transition))
                    {
                        animationStarted = true;
                    }
                }
                _removedTargets.Clear();

                // No removal had a visual to animate, so the graph is rebuilt directly instead of
                // waiting for an animation to end.
                if (!animationStarted)
                {
                    ReloadFlow();
                }
            }
            else
            {
                if (_addedTargets.Count > 0)
                {
                    // Reloading before the loop creates the new target and connector visuals that
                    // OnTransitionAdded looks up.
                    ReloadFlow();

                    foreach (TransitionEntry entry in _addedTargets)
                    {
                        OnTransitionAdded(entry.Transition);
                    }
                    _addedTargets.Clear();
                }
            }
        }

        /// <summary>
        /// Shows the description popup over the new target once its label has loaded and grows the
        /// new connector; any current popup is stopped first.
        /// </summary>
        private void OnTransitionAdded(SceneTransition transition)
        {
            // start description popup animation
            StopAddPopup();
            TargetVisual target = GetTarget(transition.Target);
            if (target != null && _targetInfoLoader != null)
            {
                // The label loads asynchronously and a failed result shows no popup; the target
                // visual is captured before the call.
                _targetInfoLoader.GetTargetInfo(transition.Target, result => {
                    if (result.Succeeded)
                    {
                        TargetInfo info = result.Data;
                        StartAddPopup(target, transition.Kind, transition.IsOwnerTransition, info.Label);
                    }
                });
            }

            // start connector grow animation
            ConnectorVisual connector = GetConnector(transition);
            // The grow animation runs only if the reload produced a connector for this transition.
            if (connector != null)
            {
                StatesRendererAnimations.AnimateAddConnector(_statesRenderer, _animationManager, connector);
            }
        }

        /// <summary>
        /// Animates one removal and reports whether an animation started. If the target keeps other
        /// incoming transitions or is the root scene, only the connector is removed; otherwise the
        /// target visual goes together with its connector.
        /// </summary>
        private bool OnTransitionRemoved(SceneTransition transition)
        {
            if (transition.Target.GetSourceTransitions().Any() ||
                    (transition.Target.Scene != null && transition.Target.Scene.IsRootScene))
            {
                ConnectorVisual connector = GetConnector(transition);
                if (connector != null)
                {
                    StatesRendererAnimations.AnimateRemoveConnector(_statesRenderer, _animationManager, connector);
                    return true;
                }
            }
            else
            {
                TargetVisual target = GetTarget(transition.Target);
                if (target != null)
                {
                    ConnectorVisual connector = GetConnector(transition);
                    StatesRendererAnimations.AnimateRemoveTarget(_statesRenderer, _animationManager, connector, target);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Completes each unfinished selection animation and forgets the set, so nothing from an
        /// earlier selection is left running.
        /// </summary>
        private void CompleteCurrentSelectAnimation()
        {
            if (_selectAnimation != null)
            {
                foreach (IAnimation animation in _selectAnimation)
                {
                    if (animation.IsDone == false)
                    {
                        animation.Complete();
                    }
                }
            }
            _selectAnimation = null;
        }

        /// <summary>
        /// Builds the popup text from the transition kind: Back and Next share one message, Forward
        /// depends on whether the transition owns its target, and any unlisted kind gives an empty
        /// string.
        /// </summary>
        private string GetAddTransitionPopupText(TransitionKind transitionKind, bool isOwnerTransition, string label)
        {
            switch (transitionKind)
            {
                case TransitionKind.Back:
                case TransitionKind.Next:
                    return SR.StatesPreviewNavigatedToPopup(label);
                case TransitionKind.OpenUrl:
                    return SR.StatesPreviewOpenUrlPopup(label);
                case TransitionKind.Close:
                    return SR.StatesPreviewBackPopup;
                case TransitionKind.Dismiss:
                    return SR.StatesPreviewClosePopup;

                case TransitionKind.Forward:
                    if (isOwnerTransition)
                    {
                        return SR.StatesPreviewAddedPopup(label);
                    }
                    return SR.StatesPreviewSwitchToPopup(label);
            }
            return String.Empty;
        }

        /// <summary>
        /// Record of the popup request that StartAddPopup and OnImageHostSizeChanged use to replay
        /// or restart the popup. It lives in a non-readonly field, so MarkAsPlaying changes the
        /// stored value in place; called on a copy it would have no effect.
        /// </summary>
        private struct StartAddPopupRequest
        {
            /// <summary>
            /// Holds no target or label; StopAddPopup resets the field to it.
            /// </summary>
            internal static readonly StartAddPopupRequest None = new StartAddPopupRequest(
                null,
                TransitionKind.Forward,
                false,
                null);

            private readonly TargetVisual _target;
            private readonly TransitionKind _transitionKind;
            private readonly bool _isOwnerTransition;
            private readonly string _label;
            private AnimationState _animationState;

            public StartAddPopupRequest(TargetVisual target, TransitionKind transitionKind, bool isOwnerTransition, string label)
                : this()
            {
                _animationState = AnimationState.Pending;
                _target = target;
                _transitionKind = transitionKind;
                _isOwnerTransition = isOwnerTransition;
                _label = label;
            }

            public bool IsPending
            {
                get { return _animationState == AnimationState.Pending; }
            }

            public bool IsPlaying
            {
                get { return _animationState == AnimationState.Playing; }
            }

            public TargetVisual Target
            {
                get { return _target; }
            }

            public TransitionKind TransitionKind
            {
                get { return _transitionKind; }
            }

            public bool IsOwnerTransition
            {
                get { return _isOwnerTransition; }
            }

            public string Label
            {
                get { return _label; }
            }

            /// <summary>
            /// Moves a Pending request to Playing and throws if it is in any other state.
            /// </summary>
            public void MarkAsPlaying()
            {
                if (IsPending == false)
                {
                    throw new ArgumentException();
                }

                _animationState = AnimationState.Playing;
            }
        }

        /// <summary>
        /// Places the description popup over the target's bounds, sizes it to fit its text and
        /// shrinks it to the target's size with the storyboard. If the image host has no size yet,
        /// the request is only stored as Pending; if the target has no rendered bounds, nothing is
        /// shown.
        /// </summary>
        private void StartAddPopup(TargetVisual target, TransitionKind transitionKind, bool isOwnerTransition, string label)
        {
            // in case an earlier story board is still running pause it first
            if (_startAddPopupRequest.IsPlaying)
            {
                AddDescriptionStoryboard.Pause();
            }

            // postpone starting the story board until we know the size of the images
            // because we need to resize the image to align it
            if (ImageLoaded == false)
            {
                _startAddPopupRequest = new StartAddPopupRequest(target, transitionKind, isOwnerTransition, label);
                return;
            }

            Rect targetBounds = _statesRenderer.GetBounds(target);
            if (targetBounds.IsEmpty)
            {
                return;
            }

            Canvas.SetLeft(ActionDescriptionPopup, targetBounds.X);
            Canvas.SetTop(ActionDescriptionPopup, targetBounds.Y);

            string text = GetAddTransitionPopupText(transitionKind, isOwnerTransition, label);
            ActionDescriptionText.Text = text;
            ActionDescriptionPopup.Visibility = Visibility.Visible;

            // Fixed height with automatic width, followed by an unbounded Measure, yields the
            // width the text needs in DesiredSize.
            ActionDescriptionPopup.Height = 30;
            ActionDescriptionPopup.Width = Double.NaN;
            ActionDescriptionPopup.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            // From is read after the SetLeft and SetTop calls above, so From and To both equal the
            // target position.
            LeftAnimation.From = Canvas.GetLeft(ActionDescriptionPopup);
            LeftAnimation.To = targetBounds.X;

            TopAnimation.From = Canvas.GetTop(ActionDescriptionPopup);
            TopAnimation.To = targetBounds.Y;

            // The popup starts wide enough for both text and target and narrows to the target.
            // Example: target 120 wide and text needing 180 animate the width from 180 to 120; a
            // 200-wide target animates from 200 to 200.
            double width = targetBounds.Width;
            ActionDescriptionPopup.Width = Math.Max(width, ActionDescriptionPopup.DesiredSize.Width);
            WidthAnimation.From = ActionDescriptionPopup.Width;
            WidthAnimation.To = width;

            // Height animates from the larger of the target and measured heights to one pixel more
            // than the target's height.
            double height = targetBounds.Height;
            ActionDescriptionPopup.Height = Math.Max(height, ActionDescriptionPopup.DesiredSize.Height);
            HeightAnimation.From = ActionDescriptionPopup.Height;
            HeightAnimation.To = height + 1;

            AddDescriptionStoryboard.Resume();

            if (_startAddPopupRequest.IsPlaying)
            {
                AddDescriptionStoryboard.Resume();
            }
            else
            {
                AddDescriptionStoryboard.Begin();
            }

            // A fresh request is stored and marked Playing, so IsAnimationInProgress holds until
            // the storyboard completes or is stopped.
            _startAddPopupRequest = new StartAddPopupRequest(target, transitionKind, isOwnerTransition, label);
            _startAddPopupRequest.MarkAsPlaying();
        }

        /// <summary>
        /// Resets the request, hides the popup and stops the storyboard; runs before each new popup
        /// from OnTransitionAdded, on service changes, on unload and after the storyboard
        /// completes.
        /// </summary>
        private void StopAddPopup()
        {
            _startAddPopupRequest = StartAddPopupRequest.None;
            ActionDescriptionPopup.Visibility = Visibility.Collapsed;
            AddDescriptionStoryboard.Stop();
        }

        /// <summary>
        /// Called after the animation loop or the popup storyboard ends, and acts only when neither
        /// is still running: pending changes go to the next AnimateAddAndRemove step, otherwise the
        /// graph is reloaded to the model's final state and the half-second timer starts.
        /// </summary>
        private void OnAnimationEnded()
        {
            if (IsAnimationInProgress == false)
            {
                if (_addedTargets.Count > 0 || _removedTargets.Count > 0)
                {
                    AnimateAddAndRemove();
                    return;
                }

                ReloadFlow();

                _animationEndedDelayTimer.Start();
            }
        }

        /// <summary>
        /// Lays out the flow and redraws it at the fitted size; with no root item nothing happens,
        /// and without a host size only layout runs.
        /// </summary>
        private void UpdateRenderedModel()
        {
            if (_flow.RootItem != null)
            {
                _layout.Layout(_flow);
                if (ImageLoaded)
                {
                    UpdateImage();
                }
            }
        }
        
        /// <summary>
        /// Selects the state under the cursor. A target reached by an OpenUrl transition is
        /// reported only on double-click; any other state is reported on each click, and a
        /// double-click also raises Closed.
        /// </summary>
        private void OnImageMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TargetVisual hit = GetHitModel(e.GetPosition(Image));
            if (hit != null)
            {
                SelectedTarget = hit;

                if (hit.Transition != null && hit.Transition.IsOpenUrl)
                {
                    if (e.ClickCount == 2)
                    {
                        NotifyStateSelected();
                    }
                }
                else
                {
                    NotifyStateSelected();

                    if (e.ClickCount > 1)
                    {
                        NotifyClosed();
                    }
                }
            }
            // The click is always handled and the context menu hidden, even when nothing was hit.
            e.Handled = true;
            FakeContextMenu.Visibility = Visibility.Collapsed;
        }

        public event EventHandler StateSelected;

        public event EventHandler AnimationLoopEnded;
        public event EventHandler AnimationLoopStarted;

        public event EventHandler Closed;

        private void NotifyClosed()
        {
            if (Closed != null)
            {
                // Closed is raised with null event args.
                Closed(this, null);
            }
        }

        /// <summary>
        /// Raised when the content is dismissed: a click outside it or Escape.
        /// </summary>
        public event EventHandler<DismissEventArgs> Dismissed;

        /// <summary>
        /// Raised when the maximize button is clicked, before its ShowExplorer command opens the explorer.
        /// </summary>
        public event EventHandler MaximizeClick;

        /// <summary>
        /// Passes the dismiss args on unchanged, with this control as sender.
        /// </summary>
        private void OnDismiss(object sender, DismissEventArgs e)
        {
            if (Dismissed != null)
            {
                Dismissed(this, e);
            }
        }

        private void MaximizeButtonClick(object sender, RoutedEventArgs e)
        {
            if (MaximizeClick != null)
            {
                MaximizeClick(this, EventArgs.Empty);
            }
        }

        private void NotifyStateSelected()
        {
            if (StateSelected != null)
            {
                StateSelected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hit-tests the rendered visuals at a point in image coordinates and returns the first
        /// TargetVisual found, or null.
        /// </summary>
        private TargetVisual GetHitModel(Point point)
        {
            TargetVisual stateModel = _statesRenderer.HitModels((int)point.X, (int)point.Y)
                .OfType<TargetVisual>().FirstOrDefault();

            // During an add/remove animation the drawn visual may show a scene already gone from
            // the model, so it is checked against the model first.
            if (stateModel != null && _isAnimatingAddRemove &&
                    stateModel.Target != null && stateModel.Target.Scene != null)
            {
                // A scene without a parent element counts as removed and cannot be hit.
                if (stateModel.Target.Scene.ParentElement == null)
                {
                    return null;
                }
                else
                {
                    // if we are mid-animating, target scene might have been removed already
                    // so check all transitions to targetScene and pick the first one by type
                    // if no transition is found then ignore that state model
                    if (!stateModel.Target.Scene.IsRootScene)
                    {
                        // Picks a surviving transition to the scene, preferring Next, then
                        // Disconnected, and writes it back onto the visual so later handlers see a
                        // transition that still exists.
                        SceneTransition transition =
                            Services.SceneEditorServices.GetTransitionsTo(stateModel.Target.Scene)
                                .OrderBy(GetTypeIndex)
                                .FirstOrDefault();
                        if (transition != null)
                        {
                            stateModel.Transition = transition;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }
            return stateModel;
        }

        private void OnImageMouseLeave(object sender, MouseEventArgs e)
        {
            PreviewPopupContent.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the preview popup for the hovered state. Moves within the same state return early,
        /// so target info is requested only when the hovered state changes; leaving all states
        /// clears the preview.
        /// </summary>
        private void OnImageMouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(Image);
            var hover = _statesRenderer.HitModels((int)point.X, (int)point.Y)
                .OfType<TargetVisual>().FirstOrDefault();

            if (hover == HoveredTarget)
            {
                return;
            }

            HoveredTarget = hover;
            if (HoveredTarget != null && _targetInfoLoader != null)
            {
                // Info arrives asynchronously; the popup is shown right away and filled when a
                // successful result comes back.
                _targetInfoLoader.GetTargetInfo(HoveredTarget.Target, result => {
                    if (result.Succeeded)
                    {
                        StatePreview.TargetInfo = result.Data;
                    }
                });

                PreviewPopupContent.Visibility = Visibility.Visible;
            }
            else
            {
                StatePreview.TargetInfo = null;
                PreviewPopupContent.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Raises AnimationLoopEnded once after the quiet period; stopping the timer keeps it from
        /// repeating.
        /// </summary>
        private void OnAnimationEndedDelayElapsed(object sender, EventArgs e)
        {
            if (AnimationLoopEnded != null)
            {
                AnimationLoopEnded(this, EventArgs.Empty);
            }

            _animationEndedDelayTimer.Stop();
        }

        /// <summary>
        /// Clears the flag first so OnAnimationEnded sees no add/remove animation running.
        /// </summary>
        private void OnAnimationLoopEnded(object sender, EventArgs e)
        {
            _isAnimatingAddRemove = false;
            OnAnimationEnded();
        }

        /// <summary>
        /// Stopping the timer cancels an AnimationLoopEnded still waiting from the previous loop,
        /// so chained steps produce one start/end pair for listeners.
        /// </summary>
        private void OnAnimationLoopStarted(object sender, EventArgs e)
        {
            _isAnimatingAddRemove = true;

            _animationEndedDelayTimer.Stop();

            if (AnimationLoopStarted != null)
            {
                AnimationLoopStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rebuilds the whole graph from the root scene: both maps and the root item are cleared,
        /// the thumbnail size recomputed, states and connectors rebuilt recursively, then laid out
        /// and drawn. Any exception while building is shown as a modal error through the error
        /// handler services; with no Services the graph stays empty.
        /// </summary>
        private void ReloadFlow()
        {
            _states.Clear();
            _connectors.Clear();

            _flow.RootItem = null;
            if (Services != null)
            {
                try
                {
                    UpdateDefaultStateSize();
                    _flow.RootItem = AddState(_flow, this.Services.SceneEditorServices.RootScene, null);

                    UpdateRenderedModel();
                }
                catch (Exception ex)
                {
                    // The empty callback ignores the dialog's result.
                    Services.ErrorHandlerServices.ShowModal<ServiceError>(
                        0,
                        ErrorSeverity.Error,
                        ErrorIcon.Stop,
                        null,
                        null,
                        null,
                        null,
                        ex,
                        null,
                        null,
                        result => { });
                }
            }
        }

        /// <summary>
        /// Derives the thumbnail size from the page viewport scaled by GetRatioToFit against the
        /// 260 by 195 box; the values are truncated to whole pixels.
        /// </summary>
        private void UpdateDefaultStateSize()
        {
            Dimensions viewport = Services.View.Content.ViewportSize;
            double scale = viewport.GetRatioToFit(MaxThumbWidth, MaxThumbHeight);
            _contentWidth = (int)(viewport.Width * scale);
            _contentHeight = (int)(viewport.Height * scale);
        }

        /// <summary>
        /// Creates or reuses the visual for a scene instance reached through sourceTransition,
        /// which is null for the root, registers it, and for the root or owner transitions recurses
        /// into that scene's transitions. A non-owner transition yields a leaf visual without
        /// recursion, so a shared target is expanded only from its owner.
        /// </summary>
        private INode AddState(FlowVisual flow, SceneInstance sceneInstance, SceneTransition sourceTransition)
        {
            // Root and owner-reached scenes are looked up first; because the visual enters _states
            // before LoadTransitions runs, a cycle of owner transitions back to a scene returns
            // the visual being built.
            if (sceneInstance.Scene != null && (sourceTransition == null || sourceTransition.IsOwnerTransition))
            {
                TargetVisual cachedState;
                if (_states.TryGetValue(sceneInstance, out cachedState))
                {
                    return cachedState;
                }
            }
            // The current scene gets the selected border.
            bool selected = (Services.SceneEditorServices.CurrentScene == sceneInstance.Scene);

            TargetVisual state;
            // The root and forward or disconnected owner transitions show a scene thumbnail; every
            // other case shows a fixed-size label coloured by transition kind.
            if (sourceTransition == null || (sourceTransition.IsForward || sourceTransition.IsDisconnected) && sourceTransition.IsOwnerTransition)
            {
                state = new TargetVisual(flow)
                {
                    DefaultBorderColor = _targetBorderColor,
                    DefaultBorderThickness = _targetBorderThickness,
                    BorderColor = selected ? _selectedBorderColor : _targetBorderColor,
                    BorderThickness = selected ? _selectedBorderThickness : _targetBorderThickness,
                    FillColor = _targetFillColor,
                    Width = _contentWidth,
                    Height = _contentHeight,
                    Opacity = 1.0
                };
            }
            else
            {
                // Label colours come from the kind converters, with the brush opacity folded into
                // the alpha.
                Color color = GetColor(_targetKindToBorderColorConverter, sourceTransition.Kind);
                Color fill = GetColor(_targetKindToFillColorConverter, sourceTransition.Kind);

                state = new TargetVisual(flow)
                {
                    DefaultBorderColor = color,
                    DefaultBorderThickness = _labelBorderThickness,
                    BorderColor = color,
                    BorderThickness = _labelBorderThickness,
                    FillColor = fill,
                    Width = DefaultLabelWidth,
                    Height = DefaultLabelHeight,
                    Opacity = 1.0
                };
            }
            state.Target = sceneInstance;
            state.Transition = sourceTransition;

            // Only reusable visuals are registered; labels for non-owner transitions to real
            // scenes stay out of the cache.
            if (sceneInstance.Scene == null || sourceTransition == null || sourceTransition.IsOwnerTransition)
            {
                _states.Add(sceneInstance, state);
            }

            if (sourceTransition == null || sourceTransition.IsOwnerTransition)
            {
                LoadTransitions(flow, sceneInstance, state);
            }
            return state;
        }

        /// <summary>
        /// Converts a transition kind to a colour through a converter that returns a
        /// SolidColorBrush, falling back to black for any other result.
        /// </summary>
        private Color GetColor(OptionConverter converter, TransitionKind kind)
        {
            SolidColorBrush brush = converter.Convert(kind, typeof(SolidColorBrush), null, CultureInfo.CurrentCulture) as SolidColorBrush;
            if (brush == null)
            {
                return Colors.Black;
            }
            else
            {
                // adjust for opacity
                Color c = brush.Color;
                // Example: alpha 255 with brush opacity 0.5 gives 127.5, truncated to 127.
                return Color.FromArgb((byte)(c.A * brush.Opacity), c.R, c.G, c.B);
            }
        }

        /// <summary>
        /// Adds a visual and a connector for each target reached from a scene. Revert transitions
        /// are skipped and the rest are sorted by creation time and grouped by target, so each
        /// target gets one visual and one connector however many transitions lead to it.
        /// </summary>
        private void LoadTransitions(FlowVisual flow, SceneInstance sceneInstance, TargetVisual state)
        {
            foreach (IGrouping<SceneInstance, SceneTransition> transitionGroup in
                sceneInstance.GetTransitions().Where(IncludeTransition).OrderBy(GetSortIndex).GroupBy(t => t.Target).ToArray())
            {
                SceneTransition[] transitions = transitionGroup.ToArray();
                if (transitions.Length > 1)
                {
                    // Sorting by type index puts a Next transition, then a Disconnected one,
                    // first; that transition decides the target's visual style and the connector's
                    // opacity.
                    Array.Sort(transitions, (a, b) => GetTypeIndex(a).CompareTo(GetTypeIndex(b)));

                    SceneTransition first = transitions[0];
                    INode target = AddState(flow, first.Target, first);

                    if (transitions.Any(IncludeTransition))
                    {
                        ConnectorVisual connector = AddConnector(first, state, target);

                        foreach (SceneTransition transition in transitions)
                        {
                            // Every transition in the group maps to the shared connector, so
                            // lookups by any of them find it.
                            _connectors.Add(new TransitionEntry(transition), connector);
                        }

                        // The shared connector is highlighted when any transition in the group is
                        // the one being edited.
                        bool selectedTransition =
                            transitions.Any(t => ReferenceEquals(t, Services.SceneEditorServices.EditedTransition));

                        connector.StrokeColor = selectedTransition ? _selectedBorderColor : _connectorStrokeColor;
                        state.AddEdge(connector);
                    }
                }
                else
                {
                    SceneTransition transition = transitions[0];
                    INode target = AddState(flow, transition.Target, transition);

                    if (IncludeTransition(transition))
                    {
                        ConnectorVisual connector = AddConnector(transition, state, target);
                        _connectors.Add(new TransitionEntry(transition), connector);

                        // A single transition is highlighted only if it is itself the edited one.
                        bool selectedTransition = ReferenceEquals(Services.SceneEditorServices.EditedTransition, transition);

                        connector.StrokeColor = selectedTransition ? _selectedBorderColor : _connectorStrokeColor;
                        state.AddEdge(connector);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the connector already stored for an equal transition, or creates one between the
        /// two nodes; the new connector is not stored here, callers do that.
        /// </summary>
        private ConnectorVisual AddConnector(SceneTransition transition, INode fromState, INode toState)
        {
            ConnectorVisual connector;

            if (!_connectors.TryGetValue(new TransitionEntry(transition), out connector))
            {
                // Disconnected transitions get a fully transparent connector, so the link is drawn
                // invisible.
                connector = new ConnectorVisual()
                {
                    DefaultStrokeColor = _connectorStrokeColor,
                    Opacity = transition.IsDisconnected ? 0 : 1,
                    Source = fromState,
                    Target = toState,
                    ArrowHeight = 9,
                    ArrowWidth = 12,
                    ArrowType = ArrowType.Jagged,
                    ArrowSource = ArrowSource.Right
                };
            }
            return connector;
        }

        /// <summary>
        /// Revert transitions are left out of the graph.
        /// </summary>
        private bool IncludeTransition(SceneTransition transition)
        {
            return !transition.IsRevert;
        }

        /// <summary>
        /// The popup is stopped before OnAnimationEnded so IsAnimationInProgress no longer counts
        /// it.
        /// </summary>
        private void OnAddDescriptionStoryboardCompleted(object sender, EventArgs e)
        {
            StopAddPopup();

            OnAnimationEnded();
        }

        /// <summary>
        /// Shows the fake context menu at the click point only over a state and only when no
        /// add/remove animation is running.
        /// </summary>
        private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            FakeContextMenu.Visibility = Visibility.Collapsed;
            Point point = e.GetPosition(Image);
            TargetVisual stateModel = GetHitModel(point);
            if (stateModel != null && _isAnimatingAddRemove == false)
            {
                FakeContextMenu.Margin = new Thickness(point.X, point.Y, 0, 0);
                FakeContextMenu.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Deletes the state under the context menu by hit-testing again at the stored menu
        /// position, then raises StateDeleted with a StateViewModel holding that visual's
        /// transition. Ignored during add/remove animation; a miss just hides the menu.
        /// </summary>
        private void DeleteClick(object sender, RoutedEventArgs e)
        {
            if (_isAnimatingAddRemove)
            {
                return;
            }

            // The menu margin holds the right-click point in image coordinates.
            Thickness margin = FakeContextMenu.Margin;
            Point point = new Point(margin.Left, FakeContextMenu.Margin.Top);

            TargetVisual stateModel = GetHitModel(point);
            if (stateModel == null)
            {
                FakeContextMenu.Visibility = Visibility.Collapsed;
                return;
            }
            StateViewModel state = new StateViewModel {Transition = stateModel.Transition};
            StatesDeletedEventArgs args = new StatesDeletedEventArgs(new List<object> { state });
            if (StateDeleted != null)
            {
                StateDeleted(this, args);
            }

            FakeContextMenu.Visibility = Visibility.Collapsed;
        }

        public event EventHandler<StatesDeletedEventArgs> StateDeleted;

        /// <summary>
        /// States of a StartAddPopupRequest.
        /// </summary>
        private enum AnimationState
        {
            Pending,
            Playing
        }

        /// <summary>
        /// Key wrapping a transition with value equality, so separate transition objects describing
        /// the same link match in the connector map and in the add/remove sets.
        /// </summary>
        private struct TransitionEntry
        {
            private readonly SceneTransition _transition;

            public TransitionEntry(SceneTransition transition)
            {
                _transition = transition;
            }

            public SceneTransition Transition
            {
                get { return _transition; }
            }

            /// <summary>
            /// Entries match when they share the source scene by reference, the event name and the
            /// kind, and then either, for a connected first operand, the same trigger, condition
            /// and command, or, for a disconnected first operand, the same target instance.
            /// </summary>
            public static bool operator ==(TransitionEntry op1, TransitionEntry op2)
            {
                return ReferenceEquals(op1._transition.SourceScene, op2._transition.SourceScene) &&
                    op1._transition.EventName == op2._transition.EventName &&
                    op1._transition.Kind == op2._transition.Kind &&
                    (
                    (!op1._transition.IsDisconnected &&
                    op1._transition.Trigger == op2._transition.Trigger &&
                    op1._transition.MatchesCondition(op2._transition.Condition) &&
                    op1._transition.MatchesCommand(op2._transition.Command))

                    || (op1._transition.IsDisconnected && ReferenceEquals(op1._transition.Target, op2._transition.Target))
                    )
                    ;
            }

            public static bool operator !=(TransitionEntry op1, TransitionEntry op2)
            {
                return !(op1 == op2);
            }

            /// <summary>
            /// Objects of any other type are never equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is TransitionEntry)
                {
                    TransitionEntry other = (TransitionEntry)obj;
                    return this == other;
                }

                return false;
            }

            /// <summary>
            /// Builds the hash from parts equal entries share. Disconnected: top byte of the source
            /// scene id's hash ORed with the second byte of the target scene's hash. Otherwise: top
            /// byte of the command's hash, third byte of the trigger's hash and the full event name
            /// hash, combined with OR.
            /// </summary>
            public override int GetHashCode()
            {
                if (_transition.IsDisconnected)
                {
                    // The mask is a long literal, so the AND is done in 64 bits and the int cast
                    // keeps the low 32 bits, top byte included.
                    return ((int)(_transition.SourceScene.Id.GetHashCode() & 0xFF000000L) |
                            ((_transition.TargetScene.GetHashCode() & 0x0000FF00)));
                }

                return ((int)(_transition.Command.GetHashCode() & 0xFF000000L) |
                    ((_transition.Trigger.GetHashCode() & 0x00FF0000)) |
                    _transition.EventName.GetHashCode());
            }
        }
    }
}
