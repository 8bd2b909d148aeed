/*
 * Draws the scene-and-transition flow of a view as a graph on a bitmap-backed image and keeps that
 * graph in step with the designer services it is given. Scene, transition and viewport events that
 * arrive during an undoable transaction are only recorded in pending sets. When the transaction
 * ends, they are replayed as add or remove animations, or as a full rebuild of the graph. While an
 * animation runs (the popup storyboard or the animation manager's loop), reloads are held back,
 * and OnAnimationEnded catches up afterwards. Mouse handlers hit-test the rendered nodes to show a
 * hover preview, select a state on click, and offer a delete menu on right click.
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
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Rendering;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Errors;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public partial class StatesPreview
    {
        // WPF makes no fields for named resources: the storyboard and its animations are read from Resources.
        private Storyboard AddDescriptionStoryboard { get { return (Storyboard)Resources["AddDescriptionStoryboard"]; } }
        /// <summary>
        /// The four animations are taken by position in the storyboard's Children: 0 width, 1
        /// height, 2 left, 3 top. Reordering them in the resource would silently swap which
        /// property each one drives.
        /// </summary>
        private DoubleAnimation WidthAnimation { get { return (DoubleAnimation)AddDescriptionStoryboard.Children[0]; } }
        private DoubleAnimation HeightAnimation { get { return (DoubleAnimation)AddDescriptionStoryboard.Children[1]; } }
        private DoubleAnimation LeftAnimation { get { return (DoubleAnimation)AddDescriptionStoryboard.Children[2]; } }
        private DoubleAnimation TopAnimation { get { return (DoubleAnimation)AddDescriptionStoryboard.Children[3]; } }

        /// <summary>
        /// UpdateDefaultStateSize fits the view content into this width when the content is wider
        /// than it is tall, and into DefaultHeight otherwise.
        /// </summary>
        public const Int32 DefaultWidth = 260;
        public const Int32 DefaultHeight = 195;
        /// <summary>
        /// Size of the label nodes that AddState creates for transitions other than owner forward
        /// or disconnected ones.
        /// </summary>
        public const Int32 DefaultLabelHeight = 55;
        public const Int32 DefaultLabelWidth = 260;
        /// <summary>
        /// MinScale keeps the image at least this fraction of the flow's bounds, and MaxProportion
        /// keeps it at most this fraction of the root host's size (see UpdateImage).
        /// </summary>
        public const Double MinScale = 0.08;
        public const Double MaxProportion = 0.5;

        /// <summary>
        /// Raises AnimationLoopEnded once, 500 ms after the last animation has settled and the
        /// graph has been rebuilt. A new animation loop stops it first.
        /// </summary>
        private readonly DispatcherTimer _animationEndedDelayTimer;
        private readonly AnimationManager _animationManager;
        private readonly CenterAlignedLayout _layout;
        private readonly FlowVisual _flow;
        /// <summary>
        /// Maps each scene instance to the node drawn for it, so a scene reached again through an
        /// owner path reuses its node instead of being drawn twice.
        /// </summary>
        private readonly Dictionary<SceneInstance, TargetVisual> _states;
        /// <summary>
        /// Keyed by TransitionEntry, which compares transitions by content rather than by
        /// reference. Several transitions to one target can map to the same connector.
        /// </summary>
        private readonly Dictionary<TransitionEntry, ConnectorVisual> _connectors;

        private readonly Int32 _selectedBorderThickness;
        private readonly Int32 _targetBorderThickness;
        private readonly Int32 _labelBorderThickness;
        private readonly Color _targetFillColor;
        private readonly Color _targetBorderColor;
        private readonly Color _selectedBorderColor;
        private readonly Color _connectorStrokeColor;
        private readonly OptionConverter _targetKindToFillColorConverter;
        private readonly OptionConverter _targetKindToBorderColorConverter;
        /// <summary>
        /// Transitions added or removed during the current transaction. Adding and then removing
        /// the same entry cancels out, so only the net change is animated when the transaction
        /// ends.
        /// </summary>
        private readonly HashSet<TransitionEntry> _addedTargets;
        private readonly HashSet<TransitionEntry> _removedTargets;
        /// <summary>
        /// Only whether these scene sets are empty matters: any entry makes OnTransactionEnded
        /// rebuild the graph.
        /// </summary>
        private readonly HashSet<Scene> _addedScenes;
        private readonly HashSet<Scene> _removedScenes;

        private readonly StatesRenderer _statesRenderer;
        private readonly WriteableBitmapDrawingCanvas _canvas;
        private readonly FrameworkElement _host;
        /// <summary>
        /// True between the animation manager's loop-started and loop-ended events; it blocks
        /// reloads, right-click menus and deletes.
        /// </summary>
        private Boolean _isAnimatingAddRemove;
        /// <summary>
        /// Popup waiting for layout or currently playing. None and a freshly built request both
        /// report IsPending; IsNone is true only when the request has no target.
        /// </summary>
        private StartAddPopupRequest _startAddPopupRequest;
        /// <summary>
        /// Set when the viewport changes mid-transaction, so the rebuild waits for the transaction
        /// to end.
        /// </summary>
        private Boolean _viewportChanged;
        /// <summary>
        /// Scaled size of full scene nodes, computed from the view's content size on each reload.
        /// </summary>
        private Int32 _contentWidth;
        private Int32 _contentHeight;
        /// <summary>
        /// Animations from the last selection change, forced to finish before the next one starts.
        /// </summary>
        private IAnimation[] _selectAnimation;

        /// <summary>
        /// Setting this property moves every event subscription from the old services to the new
        /// ones and rebuilds the graph.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
                DependencyProperty.Register("Services", typeof(ViewDesignerServices), typeof(StatesPreview), new PropertyMetadata(null, OnServicesChanged));

        public ViewDesignerServices Services
        {
            get => (ViewDesignerServices)GetValue(ServicesProperty);
            set => SetValue(ServicesProperty, value);
        }

        /// <summary>
        /// Set from a left click on a node; nothing in this control reads it back.
        /// </summary>
        public static readonly DependencyProperty SelectedTargetProperty =
            DependencyProperty.Register("SelectedTarget", typeof(TargetVisual), typeof(StatesPreview), new PropertyMetadata(null));

        public TargetVisual SelectedTarget
        {
            get => (TargetVisual)GetValue(SelectedTargetProperty);
            set => SetValue(SelectedTargetProperty, value);
        }

        /// <summary>
        /// Mirrors the pointer entering and leaving the whole control.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register("IsMouseOver", typeof(Boolean), typeof(StatesPreview), null);

        public Boolean IsMouseOver
        {
            get => (Boolean)GetValue(IsMouseOverProperty);
            set => SetValue(IsMouseOverProperty, value);
        }

        /// <summary>
        /// Node currently under the pointer. Mouse-move compares against it by reference, so info
        /// is loaded only when the node changes.
        /// </summary>
        private TargetVisual HoveredTarget
        {
            get;
            set;
        }

        /// <summary>
        /// True while the add popup is playing or the animation manager is looping; reloads
        /// triggered by events wait until both are done.
        /// </summary>
        private Boolean IsAnimationInProgress
        {
            get => _startAddPopupRequest.IsPlaying || _isAnimatingAddRemove;
        }

        /// <summary>
        /// False until layout gives ImageHost a non-zero size. Until then popups are stored instead
        /// of shown, and root host resizes are ignored.
        /// </summary>
        private Boolean ImageLoaded
        {
            get => ImageHost.ActualWidth > 0 && ImageHost.ActualHeight > 0;
        }

        /// <summary>
        /// The collections are created before InitializeComponent. Resources and named elements
        /// (Image, ImageHost and so on) are only read after it, because InitializeComponent is what
        /// fills them in.
        /// </summary>
        public StatesPreview()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnload;

            _states = new Dictionary<SceneInstance, TargetVisual>();
            _connectors = new Dictionary<TransitionEntry, ConnectorVisual>();
            _addedTargets = new HashSet<TransitionEntry>();
            _removedTargets = new HashSet<TransitionEntry>();
            _addedScenes = new HashSet<Scene>();
            _removedScenes = new HashSet<Scene>();

            InitializeComponent();

            Image.MouseMove += OnImageMouseMove;
            Image.MouseLeave += OnImageMouseLeave;
            Image.MouseLeftButtonDown += OnImageMouseLeftButtonDown;

            // Retrieve resources:
            _targetFillColor = GetResource<Color>("TargetFillColor");
            _targetBorderColor = GetResource<Color>("TargetBorderColor");
            _selectedBorderColor = GetResource<Color>("SelectedBorderColor");
            // These converters map a transition kind to a brush; GetColor turns the brush into a
            // plain color for label nodes.
            _targetKindToFillColorConverter = GetResource<OptionConverter>("TransitionKindToFillColorConverter");
            _targetKindToBorderColorConverter = GetResource<OptionConverter>("TransitionKindToBorderColorConverter");
            _connectorStrokeColor = GetResource<Color>("ConnectorStrokeColor");
            _labelBorderThickness = GetResource<Int32>("LabelBorderThickness");
            _targetBorderThickness = GetResource<Int32>("TargetBorderThickness");
            _selectedBorderThickness = GetResource<Int32>("SelectedBorderThickness");

            _animationEndedDelayTimer = new DispatcherTimer();
            _animationEndedDelayTimer.Tick += OnAnimationEndedDelayElapsed;
            _animationEndedDelayTimer.Interval = TimeSpan.FromMilliseconds(500);
            _animationManager = new AnimationManager();
            _animationManager.AnimationLoopStarted += OnAnimationLoopStarted;
            _animationManager.AnimationLoopEnded += OnAnimationLoopEnded;

            // The root host's size caps the image through MaxProportion, so the image is resized
            // whenever the host changes size.
            _host = (FrameworkElement)Application.Current.RootVisual;
            _flow = new FlowVisual();
            _flow.SelectedThickness = _selectedBorderThickness;
            _flow.SelectedColor = _selectedBorderColor;
            // The canvas starts at the Image's declared size; UpdateImage resizes it once real
            // dimensions are known.
            _canvas = new WriteableBitmapDrawingCanvas(Image, (int)Image.Width, (int)Image.Height);
            _statesRenderer = new StatesRenderer(_flow, _canvas);
            _layout = new CenterAlignedLayout { StateHorizontalSpacing = 50, StateVerticalSpacing = 50 };

            ImageHost.SizeChanged += OnImageHostSizeChanged;
            // When the popup storyboard completes, the popup is hidden and deferred work may run
            // (see OnAnimationEnded).
            AddDescriptionStoryboard.Completed += OnAddDescriptionStoryboardCompleted;
            MouseEnter += StatesPreviewMouseEnter;
            MouseLeave += StatesPreviewMouseLeave;
            MouseRightButtonDown += OnMouseRightButtonDown;
            // LayoutUpdated is used to hide the context menu whenever the view model reports the
            // preview as hidden.
            LayoutUpdated += OnLayoutUpdated;
        }

        /// <summary>
        /// Cancels the delayed loop-ended notification, finishes manager animations at once and
        /// removes the popup; unloading runs this.
        /// </summary>
        public void StopAnimations()
        {
            _animationEndedDelayTimer.Stop();
            _animationManager.CompleteAll();
            StopAddPopup();
        }

        private static void OnServicesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StatesPreview)d).UpdateServices((ViewDesignerServices)e.OldValue, (ViewDesignerServices)e.NewValue);
        }

        /// <summary>
        /// Ranks a transition by kind: next is 0, disconnected is 1, anything else is 2. The lowest
        /// rank wins when one transition must stand for several to the same target, or when
        /// GetHitModel picks one for a node.
        /// </summary>
        private static Int64 GetTypeIndex(SceneTransition transition)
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
        /// Orders outgoing transitions by creation time: the target scene's ticks when it has a
        /// scene, otherwise the command's ticks. This fixes the order in which child nodes are
        /// added.
        /// </summary>
        private static Int64 GetSortIndex(SceneTransition transition)
        {
            if (transition.TargetScene != null)
            {
                return transition.TargetScene.Created.Ticks;
            }

            return transition.Command.Created.Ticks;
        }

        /// <summary>
        /// Clamps actual into [min, max], lowering min to max when they cross. Example: min 400,
        /// max 300 and actual 350 gives 300, because max wins.
        /// </summary>
        private static Double GetImageDimension(Double min, Double max, Double actual)
        {
            if (min > max)
            {
                min = max;
            }

            if (actual < min)
            {
                return min;
            }

            if (actual > max)
            {
                return max;
            }

            return actual;
        }

        private void OnLayoutUpdated(Object sender, EventArgs e)
        {
            // Only a view model of this type can hide the menu; any other DataContext leaves it as
            // is.
            var viewModel = DataContext as ViewDesignerControlBoundViewModel;
            if (viewModel != null && !viewModel.StatesPreviewVisible && FakeContextMenu.Visibility == Visibility.Visible)
            {
                FakeContextMenu.Visibility = Visibility.Collapsed;
            }
        }

        private void StatesPreviewMouseLeave(Object sender, MouseEventArgs e)
        {
            IsMouseOver = false;
        }

        private void StatesPreviewMouseEnter(Object sender, MouseEventArgs e)
        {
            IsMouseOver = true;
        }

        private void OnLoaded(Object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps a second Loaded event from subscribing the handler
            // twice.
            _host.SizeChanged -= OnHostSizeChanged;
            _host.SizeChanged += OnHostSizeChanged;
        }

        private void OnUnload(Object sender, RoutedEventArgs e)
        {
            StopAnimations();
            _host.SizeChanged -= OnHostSizeChanged;
        }

        /// <summary>
        /// A missing key and a value of another type both end in the thrown argument error that
        /// names the key.
        /// </summary>
        private T GetResource<T>(String name)
        {
            Object resource = Resources[name];
            if (resource is T)
            {
                return (T)resource;
            }

            throw DataContract.RaiseArgumentException("name", "No such resource: {0}", new Object[] { name });
        }

        /// <summary>
        /// Every handler removed here mirrors one added below, so switching services never leaves
        /// the old ones calling in. With null new services, ReloadFlow leaves an empty graph.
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
                oldServices.PageViewportServices.ViewportChanged -= OnViewportChanged;
            }

            if (newServices != null)
            {
                newServices.UndoRedoServices.Ended += OnTransactionEnded;
                newServices.SceneEditorServices.SceneAdded += OnSceneAdded;
                newServices.SceneEditorServices.SceneRemoved += OnSceneRemoved;
                newServices.SceneEditorServices.TransitionAdded += OnTransitionAddedDeferred;
                newServices.SceneEditorServices.TransitionRemoved += OnTransitionRemovedDeferred;
                newServices.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
                newServices.PageViewportServices.ViewportChanged += OnViewportChanged;
            }

            StopAddPopup();
            ReloadFlow();
        }

        /// <summary>
        /// Outside a transaction the graph is rebuilt at once, unless an animation is running; in
        /// that case OnAnimationEnded rebuilds it later.
        /// </summary>
        private void OnViewportChanged(Object sender, EventArgs e)
        {
            ViewDesignerServices services = Services;
            if (services == null)
            {
                return;
            }

            if (services.UndoRedoServices.IsTransactionInProgress)
            {
                _viewportChanged = true;
            }
            else if (!IsAnimationInProgress)
            {
                ReloadFlow();
            }
        }

        /// <summary>
        /// Transition changes win: any running animation is cut short, then the changes are
        /// animated. Scene-only or viewport changes just rebuild, and only when nothing is
        /// animating. The scene and viewport flags are always cleared here, while the transition
        /// sets are cleared in AnimateAddAndRemove.
        /// </summary>
        private void OnTransactionEnded(Object sender, UndoableTransactionEndedEventArgs e)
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

            _viewportChanged = false;
            _addedScenes.Clear();
            _removedScenes.Clear();
        }

        /// <summary>
        /// Re-runs a stored or playing popup so it is placed against the node's bounds at the new
        /// image size.
        /// </summary>
        private void OnImageHostSizeChanged(Object sender, SizeChangedEventArgs e)
        {
            UpdateImage();

            if (_startAddPopupRequest.IsPending || _startAddPopupRequest.IsPlaying)
            {
                StartAddPopup(_startAddPopupRequest.Target, _startAddPopupRequest.TransitionKind, _startAddPopupRequest.IsOwnerTransition, _startAddPopupRequest.Label);
            }
        }

        private void OnHostSizeChanged(Object sender, SizeChangedEventArgs e)
        {
            // Host resizes before the first layout of ImageHost are dropped; the ImageHost size
            // change that follows runs UpdateImage anyway.
            if (!ImageLoaded)
            {
                return;
            }

            UpdateImage();
        }

        /// <summary>
        /// Example: flow bounds 2000x1000, host 1200x800, ImageHost 700x300. Width is clamped into
        /// [160, 600], giving 600, and height into [80, 400], leaving 300. The popup host and
        /// canvas then take the same size, and the renderer redraws.
        /// </summary>
        private void UpdateImage()
        {
            Double width = GetImageDimension(_flow.Bounds.Width * MinScale, _host.ActualWidth * MaxProportion, ImageHost.ActualWidth);
            Double height = GetImageDimension(_flow.Bounds.Height * MinScale, _host.ActualHeight * MaxProportion, ImageHost.ActualHeight);

            Image.Width = width;
            Image.Height = height;
            PopupHost.Width = Image.Width;
            PopupHost.Height = Image.Height;
            _canvas.SetSize((Int32)Image.Width, (Int32)Image.Height, false);
            _statesRenderer.Update();
        }

        /// <summary>
        /// A scene removed and re-added in one transaction only leaves the removed set; it is not
        /// counted as added.
        /// </summary>
        private void OnSceneAdded(Object sender, SceneGraphEventArgs e)
        {
            Scene scene = e.Scene.Scene;
            if (!_removedScenes.Remove(scene))
            {
                _addedScenes.Add(scene);
            }
        }

        /// <summary>
        /// A scene added and then removed in one transaction leaves no trace in either set.
        /// </summary>
        private void OnSceneRemoved(Object sender, SceneGraphEventArgs e)
        {
            Scene scene = e.Scene.Scene;
            if (!_addedScenes.Remove(scene))
            {
                _removedScenes.Add(scene);
            }
        }

        /// <summary>
        /// Null in gives null out. A fresh TransitionEntry finds the connector because lookup uses
        /// content equality, not the stored instance.
        /// </summary>
        private ConnectorVisual GetConnector(SceneTransition transition)
        {
            if (transition == null)
            {
                return null;
            }

            ConnectorVisual connector;
            return _connectors.TryGetValue(new TransitionEntry(transition), out connector) ? connector : null;
        }

        /// <summary>
        /// Null in gives null out; a missing scene instance also gives null.
        /// </summary>
        private TargetVisual GetTarget(SceneInstance target)
        {
            if (target == null)
            {
                return null;
            }

            TargetVisual node;
            return _states.TryGetValue(target, out node) ? node : null;
        }

        /// <summary>
        /// Only recorded here; the visual change waits for the transaction to end.
        /// </summary>
        private void OnTransitionAddedDeferred(Object sender, SceneTransitionEventArgs e)
        {
            var entry = new TransitionEntry(e.Transition);
            if (!_removedTargets.Remove(entry))
            {
                _addedTargets.Add(entry);
            }
        }

        private void OnTransitionRemovedDeferred(Object sender, SceneTransitionEventArgs e)
        {
            var entry = new TransitionEntry(e.Transition);
            if (!_addedTargets.Remove(entry))
            {
                _removedTargets.Add(entry);
            }
        }

        /// <summary>
        /// The hover text is refreshed on every edit-state change. The selection animation runs
        /// only when the target scene changed or a reload is forced, and only when nodes exist for
        /// both the old and the new scene.
        /// </summary>
        private void OnEditedStateChanged(Object sender, SceneEditorEventArgs e)
        {
            if (HoveredTarget != null)
            {
                UpdateHoveredTarget();
            }

            if (e.OldTargetScene != e.TargetScene || e.ForceReload)
            {
                CompleteCurrentSelectAnimation();
                ConnectorVisual oldConnector = GetConnector(e.OldTransition);
                TargetVisual oldTarget = GetTarget(Services.SceneEditorServices.GetSceneInstance(e.OldTargetScene));
                ConnectorVisual newConnector = GetConnector(e.NewTransition);
                TargetVisual newTarget = GetTarget(Services.SceneEditorServices.GetSceneInstance(e.TargetScene));

                if (oldTarget != null && newTarget != null)
                {
                    _selectAnimation = StatesRendererAnimations.AnimateChangeSelection(
                        _statesRenderer,
                        _animationManager,
                        oldConnector,
                        oldTarget,
                        newConnector,
                        newTarget,
                        0L,
                        0d);
                }
            }
        }

        /// <summary>
        /// Passes the hovered scene, or null, together with the current scene. The flag is true
        /// when the target has a scene or is a navigate target.
        /// </summary>
        private void UpdateHoveredTarget()
        {
            SceneInstance target = HoveredTarget.Target;
            if (target == null)
            {
                StatePreview.UpdateHoveredTargetText(null, Services.SceneEditorServices.CurrentScene, false);
            }
            else
            {
                StatePreview.UpdateHoveredTargetText(target.Scene, Services.SceneEditorServices.CurrentScene, target.Scene != null || target is NavigateTarget);
            }
        }

        /// <summary>
        /// Removals are animated first, and only they. Pending additions stay queued until
        /// OnAnimationEnded calls this again, so the two never animate over each other.
        /// </summary>
        private void AnimateAddAndRemove()
        {
            if (_removedTargets.Count > 0)
            {
                foreach (TransitionEntry entry in _removedTargets)
                {
                    OnTransitionRemoved(entry.Transition);
                }

                _removedTargets.Clear();
            }
            else if (_addedTargets.Count > 0)
            {
                // Additions rebuild the graph first, so the new nodes and connectors exist before
                // they are animated in.
                ReloadFlow();
                foreach (TransitionEntry entry in _addedTargets)
                {
                    OnTransitionAdded(entry.Transition);
                }

                _addedTargets.Clear();
            }
        }

        /// <summary>
        /// The popup waits on the asynchronous target-info load and shows only if that load
        /// succeeds. The connector animation starts right away.
        /// </summary>
        private void OnTransitionAdded(SceneTransition transition)
        {
            StopAddPopup();

            TargetVisual target = GetTarget(transition.Target);
            if (target != null)
            {
                TargetInfoLoader.GetTargetInfo(Services, transition.Target, result =>
                {
                    if (result.Succeeded)
                    {
                        var info = result.Data;
                        StartAddPopup(target, transition.Kind, transition.IsOwnerTransition, info.Label);
                    }
                });
            }

            ConnectorVisual connector = GetConnector(transition);
            if (connector != null)
            {
                StatesRendererAnimations.AnimateAddConnector(_statesRenderer, _animationManager, connector);
            }
        }

        private void OnTransitionRemoved(SceneTransition transition)
        {
            // If the target has any other inputs, only the connector is removed.
            // That way, if you delete Page2 via page1.next -> page2 -> back, Page1 stays on the graph.
            if (transition.Target.GetSourceTransitions().Any() || (transition.Target.Scene != null && transition.Target.Scene.IsRootScene))
            {
                ConnectorVisual connector = GetConnector(transition);
                if (connector != null)
                {
                    StatesRendererAnimations.AnimateRemoveConnector(_statesRenderer, _animationManager, connector);
                }
            }
            else
            {
                // Otherwise the node fades out together with its connector; the connector may be
                // null if the lookup missed.
                TargetVisual target = GetTarget(transition.Target);
                if (target != null)
                {
                    ConnectorVisual connector = GetConnector(transition);
                    StatesRendererAnimations.AnimateRemoveTarget(_statesRenderer, _animationManager, connector, target);
                }
            }
        }

        /// <summary>
        /// Forces unfinished selection animations to their end state so a new selection starts from
        /// final visuals.
        /// </summary>
        private void CompleteCurrentSelectAnimation()
        {
            if (_selectAnimation != null)
            {
                foreach (IAnimation animation in _selectAnimation)
                {
                    if (!animation.IsDone)
                    {
                        animation.Complete();
                    }
                }
            }

            _selectAnimation = null;
        }

        /// <summary>
        /// Revert and Back use fixed text without a label. A Switch that is an owner transition
        /// reads as an addition. Any kind not listed gives an empty string.
        /// </summary>
        private String GetAddTransitionPopupText(TransitionKind transitionKind, Boolean isOwnerTransition, String label)
        {
            switch (transitionKind)
            {
                case TransitionKind.NavigateTo:
                    return SR.StatesPreviewNavigatedToPopup(label);
                case TransitionKind.Forward:
                    return SR.StatesPreviewAddedPopup(label);
                case TransitionKind.OpenUrl:
                    return SR.StatesPreviewOpenUrlPopup(label);
                case TransitionKind.Revert:
                    return SR.StatesPreviewBackPopup;
                case TransitionKind.Back:
                    return SR.StatesPreviewClosePopup;
                case TransitionKind.Switch:
                    if (isOwnerTransition)
                    {
                        return SR.StatesPreviewAddedPopup(label);
                    }

                    return SR.StatesPreviewSwitchToPopup(label);
            }

            return String.Empty;
        }

        /// <summary>
        /// Before layout, only the request is stored, and OnImageHostSizeChanged replays it. When
        /// the node has empty bounds, nothing happens and the current request is left unchanged.
        /// </summary>
        private void StartAddPopup(TargetVisual target, TransitionKind transitionKind, Boolean isOwnerTransition, String label)
        {
            if (_startAddPopupRequest.IsPlaying)
            {
                AddDescriptionStoryboard.Pause();
            }

            if (!ImageLoaded)
            {
                _startAddPopupRequest = new StartAddPopupRequest(target, transitionKind, isOwnerTransition, label);
                return;
            }

            Rect bounds = _statesRenderer.GetBounds(target);
            if (bounds.IsEmpty)
            {
                return;
            }

            // Left and Top are set to the node's corner before the animations read them, so their
            // From and To values match and the popup grows and shrinks in place.
            Canvas.SetLeft(ActionDescriptionPopup, bounds.X);
            Canvas.SetTop(ActionDescriptionPopup, bounds.Y);

            ActionDescriptionText.Text = GetAddTransitionPopupText(transitionKind, isOwnerTransition, label);
            ActionDescriptionPopup.Visibility = Visibility.Visible;
            ActionDescriptionPopup.Height = 30;
            ActionDescriptionPopup.Width = Double.NaN;
            // Measuring with unlimited space gives the text's natural size, so the popup can start
            // large enough to show it.
            ActionDescriptionPopup.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            LeftAnimation.From = Canvas.GetLeft(ActionDescriptionPopup);
            LeftAnimation.To = bounds.X;
            TopAnimation.From = Canvas.GetTop(ActionDescriptionPopup);
            TopAnimation.To = bounds.Y;

            // Example: node 120x90 and text 200x30. The width animates from 200 down to 120, and
            // the height from 90 to 91, because the target height adds one.
            Double oldWidth = bounds.Width;
            ActionDescriptionPopup.Width = Math.Max(oldWidth, ActionDescriptionPopup.DesiredSize.Width);
            WidthAnimation.From = ActionDescriptionPopup.Width;
            WidthAnimation.To = oldWidth;

            Double oldHeight = bounds.Height;
            ActionDescriptionPopup.Height = Math.Max(oldHeight, ActionDescriptionPopup.DesiredSize.Height);
            HeightAnimation.From = ActionDescriptionPopup.Height;
            HeightAnimation.To = oldHeight + 1;

            AddDescriptionStoryboard.Resume();

            // A playing popup was paused at entry and is resumed with its new values; otherwise
            // the storyboard starts fresh.
            if (_startAddPopupRequest.IsPlaying)
            {
                AddDescriptionStoryboard.Resume();
            }
            else
            {
                AddDescriptionStoryboard.Begin();
            }

            // The replaced request must be Pending for MarkAsPlaying, which a freshly built one
            // always is.
            _startAddPopupRequest = new StartAddPopupRequest(target, transitionKind, isOwnerTransition, label);
            _startAddPopupRequest.MarkAsPlaying();
        }

        /// <summary>
        /// Clears the request and hides the popup; stopping the storyboard means its Completed
        /// handler won't run for this popup.
        /// </summary>
        private void StopAddPopup()
        {
            _startAddPopupRequest = StartAddPopupRequest.None;
            ActionDescriptionPopup.Visibility = Visibility.Collapsed;
            AddDescriptionStoryboard.Stop();
        }

        /// <summary>
        /// Reached from both popup completion and the manager's loop end, and it does nothing until
        /// both are idle. Queued transitions are animated next. Otherwise the graph is rebuilt to
        /// its final state and the delayed loop-ended notification is armed.
        /// </summary>
        private void OnAnimationEnded()
        {
            if (IsAnimationInProgress)
            {
                return;
            }

            if (_addedTargets.Count > 0 || _removedTargets.Count > 0)
            {
                AnimateAddAndRemove();
                return;
            }

            ReloadFlow();
            _animationEndedDelayTimer.Start();
        }

        /// <summary>
        /// Layout runs only when there is a root node, and the image is resized only once it has a
        /// real size.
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
        /// Open-URL nodes are selected only on a double click. Other nodes are selected on every
        /// click and also raise Closed on a double click. The event is always handled and the
        /// context menu hidden.
        /// </summary>
        private void OnImageMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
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

            e.Handled = true;
            FakeContextMenu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closed is raised with null arguments, unlike the other events here.
        /// </summary>
        private void NotifyClosed()
        {
            var handler = Closed;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        private void NotifyStateSelected()
        {
            var handler = StateSelected;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// During an add/remove animation the drawn graph can be stale. A scene with no parent
        /// element counts as no hit, and a non-root scene's node gets the lowest-ranked transition
        /// that now leads to it, or no hit when none does. This changes the node's Transition in
        /// place.
        /// </summary>
        private TargetVisual GetHitModel(Point point)
        {
            TargetVisual control = _statesRenderer.HitModels((Int32)point.X, (Int32)point.Y).OfType<TargetVisual>().FirstOrDefault();
            if (control != null && _isAnimatingAddRemove && control.Target != null && control.Target.Scene != null)
            {
                if (control.Target.Scene.ParentElement == null)
                {
                    return null;
                }

                if (!control.Target.Scene.IsRootScene)
                {
                    SceneTransition transition = Services.SceneEditorServices.GetTransitionsTo(control.Target.Scene).OrderBy(GetTypeIndex).FirstOrDefault();
                    if (transition != null)
                    {
                        control.Transition = transition;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return control;
        }

        private void OnImageMouseLeave(Object sender, MouseEventArgs e)
        {
            PreviewPopupContent.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The hover text updates at once, while the preview's target info fills in when the
        /// asynchronous load succeeds.
        /// </summary>
        private void OnImageMouseMove(Object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(Image);
            TargetVisual target = _statesRenderer.HitModels((Int32)point.X, (Int32)point.Y).OfType<TargetVisual>().FirstOrDefault();
            if (target == HoveredTarget)
            {
                return;
            }

            HoveredTarget = target;

            if (HoveredTarget != null)
            {
                UpdateHoveredTarget();
                TargetInfoLoader.GetTargetInfo(Services, HoveredTarget.Target, result =>
                {
                    if (result.Succeeded)
                    {
                        StatePreview.TargetInfo = result.Data;
                    }
                });

                PreviewPopupContent.Visibility = Visibility.Visible;
            }
            else
            {
                PreviewPopupContent.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// One-shot: raises AnimationLoopEnded, then stops the timer until OnAnimationEnded starts
        /// it again.
        /// </summary>
        private void OnAnimationEndedDelayElapsed(Object sender, EventArgs e)
        {
            var handler = AnimationLoopEnded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            _animationEndedDelayTimer.Stop();
        }

        /// <summary>
        /// Cleared before OnAnimationEnded so IsAnimationInProgress reflects the finished loop.
        /// </summary>
        private void OnAnimationLoopEnded(Object sender, EventArgs e)
        {
            _isAnimatingAddRemove = false;
            OnAnimationEnded();
        }

        /// <summary>
        /// A new loop stops the delayed end notice, so listeners see started without a stale ended
        /// after it.
        /// </summary>
        private void OnAnimationLoopStarted(Object sender, EventArgs e)
        {
            _isAnimatingAddRemove = true;
            _animationEndedDelayTimer.Stop();

            var handler = AnimationLoopStarted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Throws away every node and connector and rebuilds from the root scene. Any exception is
        /// shown in a modal error dialog and leaves whatever part of the graph was built.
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
                    _flow.RootItem = AddState(_flow, Services.SceneEditorServices.RootScene, null);
                    UpdateRenderedModel();
                }
                catch (Exception ex)
                {
                    Services.ErrorHandlerServices.ShowModal(
                        ServiceError.Unexpected,
                        ErrorSeverity.Error,
                        ErrorIcon.Warning,
                        innerException: ex,
                        onOK: result => { });
                }
            }
        }

        /// <summary>
        /// The scale comes from the wider side: wider-than-tall content is scaled by DefaultWidth
        /// over its width, otherwise by DefaultHeight over its height. The other side keeps the
        /// content's proportions.
        /// </summary>
        private void UpdateDefaultStateSize()
        {
            Single scale;
            View view = Services.View;
            if (view.Content.Width > view.Content.Height)
            {
                scale = DefaultWidth / view.Content.Width;
            }
            else
            {
                scale = DefaultHeight / view.Content.Height;
            }

            _contentWidth = (Int32)(view.Content.Width * scale);
            _contentHeight = (Int32)(view.Content.Height * scale);
        }

        /// <summary>
        /// Depth-first build of the graph from a scene instance. Root and owner paths reuse an
        /// existing node for a scene already seen, which stops cycles. Non-owner transitions always
        /// get a fresh label node and are not followed further, so links such as back edges never
        /// recurse.
        /// </summary>
        private INode AddState(FlowVisual flow, SceneInstance sceneInstance, SceneTransition sourceTransition)
        {
            if (sceneInstance.Scene != null && (sourceTransition == null || sourceTransition.IsOwnerTransition))
            {
                TargetVisual node;
                if (_states.TryGetValue(sceneInstance, out node))
                {
                    return node;
                }
            }

            // Only full scene nodes use this, drawing the current scene with the selected border.
            Boolean isCurrentScene = Services.SceneEditorServices.CurrentScene == sceneInstance.Scene;

            TargetVisual state;
            // Root nodes and owner forward or disconnected transitions get full-size scene nodes.
            // Every other transition gets a smaller label node colored by its kind.
            if (sourceTransition == null || ((sourceTransition.IsForward || sourceTransition.IsDisconnected) && sourceTransition.IsOwnerTransition))
            {
                state = new TargetVisual(flow)
                {
                    DefaultBorderColor = _targetBorderColor,
                    DefaultBorderThickness = _targetBorderThickness,
                    BorderColor = isCurrentScene ? _selectedBorderColor : _targetBorderColor,
                    BorderThickness = isCurrentScene ? _selectedBorderThickness : _targetBorderThickness,
                    FillColor = _targetFillColor,
                    Width = _contentWidth,
                    Height = _contentHeight,
                    Opacity = 1
                };
            }
            else
            {
                Color borderColor = GetColor(_targetKindToBorderColorConverter, sourceTransition.Kind);
                Color fillColor = GetColor(_targetKindToFillColorConverter, sourceTransition.Kind);

                state = new TargetVisual(flow)
                {
                    DefaultBorderColor = borderColor,
                    DefaultBorderThickness = _labelBorderThickness,
                    BorderColor = borderColor,
                    BorderThickness = _labelBorderThickness,
                    FillColor = fillColor,
                    Width = DefaultLabelWidth,
                    Height = DefaultLabelHeight,
                    Opacity = 1
                };
            }

            state.Target = sceneInstance;
            state.Transition = sourceTransition;

            // Only add the state to the dictionary if the state was not there
            if (sceneInstance.Scene == null || sourceTransition == null || sourceTransition.IsOwnerTransition)
            {
                _states.Add(sceneInstance, state);
            }

            // Only load transitions of elements that have not been loaded, or whose transitions are different
            // to the ones of the first iteration.
            if (sourceTransition == null || sourceTransition.IsOwnerTransition)
            {
                LoadTransitions(flow, sceneInstance, state);
            }

            return state;
        }

        /// <summary>
        /// The brush's opacity is folded into alpha. Example: alpha 255 with opacity 0.5 gives 127.
        /// A converter result that is not a solid brush gives black.
        /// </summary>
        private Color GetColor(OptionConverter converter, TransitionKind kind)
        {
            var brush = converter.Convert(kind, typeof(SolidColorBrush), null, CultureInfo.CurrentCulture) as SolidColorBrush;
            if (brush == null)
            {
                return Colors.Black;
            }

            Color brushColor = brush.Color;
            return Color.FromArgb((Byte)(brushColor.A * brush.Opacity), brushColor.R, brushColor.G, brushColor.B);
        }

        /// <summary>
        /// Revert transitions are left out and the rest are ordered by creation time, then grouped
        /// by target in that order. When several transitions share a target, the lowest-ranked one
        /// builds the node and connector. Every transition in the group is keyed to that same
        /// connector, so a lookup through any of them finds it.
        /// </summary>
        private void LoadTransitions(FlowVisual flow, SceneInstance sceneInstance, TargetVisual state)
        {
            foreach (IGrouping<SceneInstance, SceneTransition> targetTransitions in sceneInstance.GetTransitions().Where(IncludeTransition).OrderBy(GetSortIndex).GroupBy(t => t.Target).ToArray())
            {
                // In case there are multiple transitions to the same target, draw ONLY one transition.
                SceneTransition[] sortedTransitions = targetTransitions.ToArray();
                if (sortedTransitions.Length > 1)
                {
                    Array.Sort(sortedTransitions, (a, b) => GetTypeIndex(a).CompareTo(GetTypeIndex(b)));
                    SceneTransition transition = sortedTransitions[0];
                    INode targetNode = AddState(flow, transition.Target, transition);
                    if (sortedTransitions.Any(IncludeTransition))
                    {
                        ConnectorVisual connector = AddConnector(transition, state, targetNode);
                        foreach (SceneTransition t in sortedTransitions)
                        {
                            _connectors.Add(new TransitionEntry(t), connector);
                        }

                        // The connector is highlighted when any transition in the group is the one
                        // being edited.
                        Boolean isSelected = sortedTransitions.Any(t => t == Services.SceneEditorServices.EditedTransition);
                        connector.StrokeColor = isSelected ? _selectedBorderColor : _connectorStrokeColor;
                        state.AddEdge(connector);
                    }
                }
                else
                {
                    SceneTransition transition = sortedTransitions[0];
                    INode targetNode = AddState(flow, transition.Target, transition);
                    if (IncludeTransition(transition))
                    {
                        ConnectorVisual connector = AddConnector(transition, state, targetNode);
                        _connectors.Add(new TransitionEntry(transition), connector);

                        Boolean isSelected = Services.SceneEditorServices.EditedTransition == transition;
                        connector.StrokeColor = isSelected ? _selectedBorderColor : _connectorStrokeColor;
                        state.AddEdge(connector);
                    }
                }
            }
        }

        /// <summary>
        /// Disconnected transitions get a fully transparent connector, so they still link nodes for
        /// layout but are not seen.
        /// </summary>
        private ConnectorVisual AddConnector(SceneTransition transition, INode fromState, INode toState)
        {
            // Only add the connector if it wasn't there yet.
            ConnectorVisual connector;
            if (!_connectors.TryGetValue(new TransitionEntry(transition), out connector))
            {
                connector = new ConnectorVisual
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
        /// Revert transitions are never drawn.
        /// </summary>
        private Boolean IncludeTransition(SceneTransition transition)
        {
            return !transition.IsRevert;
        }

        /// <summary>
        /// Hides the finished popup, then lets OnAnimationEnded decide whether queued work or a
        /// rebuild comes next.
        /// </summary>
        private void OnAddDescriptionStoryboardCompleted(Object sender, EventArgs e)
        {
            StopAddPopup();
            OnAnimationEnded();
        }

        /// <summary>
        /// The menu opens at the click point, only over a node, and never during an add/remove
        /// animation.
        /// </summary>
        private void OnMouseRightButtonDown(Object sender, MouseButtonEventArgs e)
        {
            FakeContextMenu.Visibility = Visibility.Collapsed;
            Point point = e.GetPosition(Image);
            TargetVisual hit = GetHitModel(point);
            if (hit != null && !_isAnimatingAddRemove)
            {
                FakeContextMenu.Margin = new Thickness(point.X, point.Y, 0, 0);
                FakeContextMenu.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The menu's margin holds the right-click point, so this hits the same node again. The
        /// node's transition is sent in a one-item list through StateDeleted.
        /// </summary>
        private void DeleteClick(Object sender, RoutedEventArgs e)
        {
            if (_isAnimatingAddRemove)
            {
                return;
            }

            Point point = new Point(FakeContextMenu.Margin.Left, FakeContextMenu.Margin.Top);
            TargetVisual hit = GetHitModel(point);
            if (hit == null)
            {
                FakeContextMenu.Visibility = Visibility.Collapsed;
                return;
            }

            var viewmodel = new StateViewModel
            {
                Transition = hit.Transition
            };

            var handler = StateDeleted;
            var list = new List<Object>
            {
                viewmodel
            };
            var deletedArgs = new StatesDeletedEventArgs(list);
            if (handler != null)
            {
                handler(this, deletedArgs);
            }

            FakeContextMenu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Describes one add popup. As a struct it is copied on assignment, so state changes must
        /// be made on the field itself, as StartAddPopup does. MarkAsPlaying throws
        /// ArgumentException unless the request is still pending.
        /// </summary>
        private struct StartAddPopupRequest
        {
            public static readonly StartAddPopupRequest None = new StartAddPopupRequest(null, default(TransitionKind), false, null);
            private readonly TargetVisual _target;
            private readonly TransitionKind _transitionKind;
            private readonly Boolean _isOwnerTransition;
            private readonly String _label;
            private AnimationState _animationState;

            public StartAddPopupRequest(TargetVisual target, TransitionKind transitionKind, Boolean isOwnerTransition, String label)
            {
                _animationState = AnimationState.Pending;
                _target = target;
                _transitionKind = transitionKind;
                _isOwnerTransition = isOwnerTransition;
                _label = label;
            }

            public Boolean IsPending => _animationState == AnimationState.Pending;
            public Boolean IsPlaying => _animationState == AnimationState.Playing;
            public Boolean IsNone => _target == null;
            public TargetVisual Target => _target;
            public TransitionKind TransitionKind => _transitionKind;
            public Boolean IsOwnerTransition => _isOwnerTransition;
            public String Label => _label;

            public void MarkAsPlaying()
            {
                if (!IsPending)
                {
                    throw new ArgumentException();
                }

                _animationState = AnimationState.Playing;
            }
        }

        /// <summary>
        /// Dictionary and set key that makes two transition objects with the same content count as
        /// one.
        /// </summary>
        private struct TransitionEntry
        {
            private readonly SceneTransition _transition;

            public TransitionEntry(SceneTransition transition)
            {
                _transition = transition;
            }

            public SceneTransition Transition => _transition;

            public static Boolean operator ==(TransitionEntry op1, TransitionEntry op2)
            {
                // The following properties are considered when comparing transitions:
                // SourceScene, EventName and Kind,
                // then Root, Trigger, Condition and Command,
                // or the Target when the transition is disconnected.
                return
                    op1._transition.SourceScene == op2._transition.SourceScene
                    && op1._transition.EventName == op2._transition.EventName
                    && op1._transition.Kind == op2._transition.Kind
                    && ((!op1._transition.IsDisconnected && op1._transition.Root == op2._transition.Root
                            && op1._transition.Trigger == op2._transition.Trigger
                            && op1._transition.MatchesCondition(op2._transition.Condition)
                            && op1._transition.MatchesCommand(op2._transition.Command))
                        || (op1._transition.IsDisconnected && op1._transition.Target == op2._transition.Target));
            }

            public static Boolean operator !=(TransitionEntry op1, TransitionEntry op2)
            {
                return !(op1 == op2);
            }

            public override Boolean Equals(Object obj)
            {
                if (obj is TransitionEntry)
                {
                    var other = (TransitionEntry)obj;
                    return this == other;
                }

                return false;
            }

            /// <summary>
            /// Mixes masked bits of the fields that == compares. Disconnected transitions use the
            /// source scene's id and the target scene. Others use the command, root and trigger,
            /// with the event name's full hash OR'd over them.
            /// </summary>
            public override Int32 GetHashCode()
            {
                if (_transition.IsDisconnected)
                {
                    return (Int32)(_transition.SourceScene.Id.GetHashCode() & (Int64)0xff000000) | (_transition.TargetScene.GetHashCode() & 0x0000ff00);
                }

                return (Int32)(_transition.Command.GetHashCode() & (Int64)0xff000000) | (_transition.Root.GetHashCode() & 0x0000ff00) | (_transition.Trigger.GetHashCode() & 0x00ff0000) | _transition.EventName.GetHashCode();
            }
        }

        /// <summary>
        /// Pending is the zero value, so a default request also reads as pending.
        /// </summary>
        private enum AnimationState
        {
            Pending,
            Playing
        }

        /// <summary>
        /// Raised on node clicks as set out in OnImageMouseLeftButtonDown.
        /// </summary>
        public event EventHandler StateSelected;

        /// <summary>
        /// Raised by the delay timer after animations finish and the graph is rebuilt.
        /// </summary>
        public event EventHandler AnimationLoopEnded;

        public event EventHandler AnimationLoopStarted;

        public event EventHandler Closed;

        /// <summary>
        /// Carries a one-item list with the view model of the state chosen from the context menu.
        /// </summary>
        public event EventHandler<StatesDeletedEventArgs> StateDeleted;
    }
}
