/*
 * Builds and maintains a node-and-connector graph of a view's scenes and the interactions between
 * them, so the flow can be laid out, zoomed and highlighted. RefreshFlow rebuilds everything from
 * the root scene: AddState and LoadTransitions recurse through transitions, AddConnector and
 * AddTrigger attach edges, and the based-on links and source triggers are added once all nodes
 * exist. Three dictionaries (_states, _connectors, _triggers) are the shared lookup tables that
 * every later pass reads. Editor events set flags or queue work: graph edits force a full rebuild
 * when the next undoable transaction ends, while viewport and zoom changes go through a 500 ms
 * timer that requests sharper thumbnails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using AsyncCallback = Infragistics.Prototypes.Services.AsyncCallback;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States {
    public class StatesFlowBoundViewModel : StatesFlowViewModel, IGraph, IFlowLayout, Controls.IContentElement {
        /// <summary>
        /// Size of the info panel that RelayoutSingleStateInfoFlowItem places beside a lone state.
        /// </summary>
        private const int DefaultInfoItemHeight = 245;
        private const int DefaultInfoItemWidth = 380;

        /// <summary>
        /// File of the scene editor's view, captured once; its Content is what server-side
        /// thumbnails and viewport upgrades are rendered from.
        /// </summary>
        private readonly File _currentViewFile;
        /// <summary>
        /// One-shot debounce timer: QueueViewportUpdate starts it only when idle, and
        /// OnViewportUpdateTick stops it after a single update.
        /// </summary>
        private readonly DispatcherTimer _viewportUpdateTimer;
        /// <summary>
        /// Holds only owner nodes (the root and targets reached by owner transitions); switch-to
        /// and action targets are never stored here, so GetTarget returns null for them.
        /// </summary>
        private readonly Dictionary<ISceneInstance, TargetViewModel> _states;
        /// <summary>
        /// Every transition of a target group maps to the same connector, disconnected transitions
        /// included.
        /// </summary>
        private readonly Dictionary<SceneTransition, Connector> _connectors;
        /// <summary>
        /// One trigger per non-disconnected transition; AddTrigger uses Add, so a transition
        /// registered twice would throw.
        /// </summary>
        private readonly Dictionary<SceneTransition, ConnectorTrigger> _triggers;
        /// <summary>
        /// Node size for thumbnail states, scaled from the view content in the constructor.
        /// </summary>
        private readonly int _contentWidth;
        private readonly int _contentHeight;

        /// <summary>
        /// Set as soon as a thumbnail pass starts, so later calls with invalidate false return
        /// without rendering.
        /// </summary>
        private bool _thumbsValid;

        /// <summary>
        /// While true, undoable transactions that do not change the graph skip the thumbnail
        /// refresh in OnTransactionEnded.
        /// </summary>
        internal bool IsUpdatingStateLabel { get;set; }

        public StatesFlowBoundViewModel(Prototypes.Documents.Views.Services.ViewDesignerServices services) {
            Services = services;
            // The view file must be resolved here because thumbnail requests read its Content
            // later.
            _currentViewFile = this.Services.EnvironmentServices.GetContentFile(this.Services.SceneEditorServices.View);
            _viewportUpdateTimer = new DispatcherTimer();
            _viewportUpdateTimer.Stop();
            _viewportUpdateTimer.Tick += new EventHandler(OnViewportUpdateTick);
            // 500 ms: zoom or viewport changes arriving within this window collapse into one
            // UpdateViewport call.
            _viewportUpdateTimer.Interval = new TimeSpan(500 * TimeSpan.TicksPerMillisecond);
            _thumbsValid = false;
            _states = new Dictionary<ISceneInstance, TargetViewModel>();
            _connectors = new Dictionary<SceneTransition, Connector>();
            _triggers = new Dictionary<SceneTransition, ConnectorTrigger>();

            Prototypes.Model.Views.View view = services.View;
            // Fits the content's longer side into the node box. For 1024x768 content, scale =
            // 260/1024, giving 260 x (195 + 22) = 260x217; for 768x1024, scale = 217/1024, giving
            // 162 x (217 + 22) = 162x239. Equal sides take the height branch.
            float scale;
            if (view.Content.Width > view.Content.Height)
            {
                scale = 260f / view.Content.Width;
            }
            else
            {
                scale = 217f / view.Content.Height;
            }
            this._contentWidth = (int)(view.Content.Width * scale);
            // The same 22 is added to the content height in GetMaximumZoom, so both use the same
            // node proportions.
            this._contentHeight = (int)(view.Content.Height * scale) + 22;

            this.Layout = new CenterAlignedLayout
            {
                StateHorizontalSpacing = 100,
                StateVerticalSpacing = 50
            };

            ScreenName = this.Services.EnvironmentServices.ActiveDocument.File.NameWithoutExtension;
            EnableInteractionHighlight = new DelegateCommand<ConnectorTrigger>(trigger => this.SetInteractionHighlight(trigger, true));
            DisableInteractionHighlight = new DelegateCommand<ConnectorTrigger>(trigger => this.SetInteractionHighlight(trigger, false));
            ShowTargetDetail = new DelegateCommand<TargetViewModel>(this.SetTargetDetail);
            ClearTargetDetail = new DelegateCommand(this.OnClearTargetDetail);
            SetStateRoot = new DelegateCommand<StateViewModel>(this.OnSetStateRoot);
            ToggleExpanded = new DelegateCommand(this.OnToggleExpanded);

            // Must be read before RefreshFlow, because AddState picks thumbnail or label nodes
            // from ShowThumbnails.
            ShowThumbnails = Services.EnvironmentServices.Profile.ShowThumbnailsOnInteractionExplorer;

            // Builds the full graph immediately so Items, RootState, CurrentSource and
            // CurrentTarget are populated before the first bind.
            RefreshFlow(true);
        }

        /// <summary>
        /// Center of the node for the editor's current scene; that scene must be present in
        /// _states, or GetTarget returns null and dereferencing it throws.
        /// </summary>
        public Point DefaultCenter {
            get { 
                ISceneInstance scene = this.Services.SceneEditorServices.GetSceneInstance(this.Services.SceneEditorServices.CurrentScene);
                return GetTarget(scene).Bounds.GetCenterPosition();
            }
        }

        #region IGraph
        public IGraphLayout Layout { get; set; }
        public INode RootItem {
            get { return RootState; }
            set { RootState = (TargetViewModel)value; }
        }
        /// <summary>
        /// A single-rooted graph: yields RootItem exactly once.
        /// </summary>
        public IEnumerable<INode> RootItems {
            get { yield return RootItem; }
        }
        #endregion

        /// <summary>
        /// Returns null instead of throwing when the scene has no owner node.
        /// </summary>
        public TargetViewModel GetTarget(ISceneInstance scene) {
            TargetViewModel target;
            if (!this._states.TryGetValue(scene, out target)) {
                return null;
            }
            return target;
        }
        /// <summary>
        /// Returns null when the transition was filtered out by IncludeTransition or belongs to no
        /// loaded scene.
        /// </summary>
        public Connector GetConnector(SceneTransition transition) {
            Connector connector;
            if (!this._connectors.TryGetValue(transition, out connector)) {
                return null;
            }
            return connector;
        }
        /// <summary>
        /// Returns null for disconnected transitions, which get a connector but no trigger.
        /// </summary>
        public ConnectorTrigger GetTrigger(SceneTransition transition) {
            ConnectorTrigger trigger;
            if (!this._triggers.TryGetValue(transition, out trigger)) {
                return null;
            }
            return trigger;
        }

        /// <summary>
        /// Resizes nodes for a new zoom and keeps the graph visually anchored. The node closest to
        /// translatePosition is chosen first and its old bounds copied; after layout,
        /// translatePosition is shifted by the delta between that node's old and new centers, so
        /// the same node stays under the same point.
        /// </summary>
        public void Relayout(double scale, ref Point translatePosition)
        {
            TargetViewModel closestTarget = this.GetClosestTarget(translatePosition);

            // Rect is a struct, so this keeps the pre-layout bounds even after closestTarget is
            // moved.
            Rect bounds = closestTarget.Bounds;
            foreach (StateViewModel state in Items.OfType<StateViewModel>())
            {
                if (state.IsShownAsLabel)
                {
                    // Label nodes keep a fixed 260x42 size at every zoom; only thumbnail nodes
                    // scale, e.g. scale 2 turns 260x217 into 520x434.
                    state.Height = 42;
                    state.Width = 260;
                }
                else
                {
                    state.Height = (int)(this._contentHeight * scale);
                    state.Width = (int)(this._contentWidth * scale);
                }
            }
            this.Relayout();

            translatePosition = translatePosition.MoveBy(bounds.GetCenterPosition().GetDelta(closestTarget.Bounds.GetCenterPosition()));
        }

        /// <summary>
        /// Connectors are updated after Layout.Layout because their geometry depends on the node
        /// positions just computed; the info item is placed last for the same reason.
        /// </summary>
        public void Relayout() {
            Layout.Layout(this);
            foreach (Connector item in Items.OfType<Connector>()) {
                item.Update();
            }

            LayoutSingleStateInfoFlowItem();

            NotifyContentChanged();
        }

        /// <summary>
        /// Returns the zoom percent at which the root node fills the viewport minus a 50-unit
        /// margin on its limiting side. For 1024x768 content the document ratio is 1024/790 ≈ 1.30;
        /// a 1600x900 viewport (ratio 1.78) is height-limited, so with RootState.Height 217 the
        /// result is (int)(850/217*100) = 391.
        /// </summary>
        public int GetMaximumZoom(double viewportRealWidth, double viewportRealHeight)
        {
            double viewDocRatio = (double)Services.View.Content.Width / (Services.View.Content.Height + 22d);
            double viewportRatio = viewportRealWidth / viewportRealHeight;
            if (viewDocRatio < viewportRatio)
            {
                return (int)((viewportRealHeight - 50d) / RootState.Height * 100d);
            }
            else
            {
                return (int)((viewportRealWidth - 50d) / RootState.Width * 100d);
            }
        }

        /// <summary>
        /// Refreshes connector geometry only, without re-running the layout, so node positions are
        /// left as they are.
        /// </summary>
        void IFlowLayout.ReapplyParameters()
        {
            foreach (Connector item in Items.OfType<Connector>())
            {
                item.Update();
            }
        }

        #region Overrides
        protected override void OnBind()
        {
            // Items bind before the event subscriptions, so the first graph or transaction event
            // finds bound items.
            foreach (IFlowItem item in Items)
            {
                item.Bind();
            }

            Services.SceneEditorServices.SceneAdded += OnGraphChanged;
            Services.SceneEditorServices.SceneRemoved += OnGraphChanged;
            Services.SceneEditorServices.TransitionAdded += OnGraphChanged;
            Services.SceneEditorServices.TransitionRemoved += OnGraphChanged;
            Services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
            Services.UndoRedoServices.Ended += OnTransactionEnded;

            // Thumbnail rendering is marshalled onto the UI thread; the completion callback is
            // empty because nothing waits for it.
            UIElementExtensions.RunOnUi(() =>
                this.RefreshThumbnails(true, delegate(AsyncResult result) {
                }), true);
        }

        protected override void OnUnbind()
        {
            // A snapshot is taken so Items can be emptied first and each former item then unbound
            // and disposed while the collection is no longer enumerated.
            IFlowItem[] subitems = Items.ToArray();
            Items.Clear();
            foreach (IFlowItem item in subitems)
            {
                item.Unbind();
                item.Dispose();
            }
            Services.SceneEditorServices.SceneAdded -= OnGraphChanged;
            Services.SceneEditorServices.SceneRemoved -= OnGraphChanged;
            Services.SceneEditorServices.TransitionAdded -= OnGraphChanged;
            Services.SceneEditorServices.TransitionRemoved -= OnGraphChanged;
            Services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
            Services.UndoRedoServices.Ended -= OnTransactionEnded;
        }

        protected override void OnPropertyChanged(string property) {
            // Persists the choice to the profile and rebuilds the flow, since AddState creates a
            // different node type and size depending on ShowThumbnails; false keeps already valid
            // thumbnails.
            if (property == "ShowThumbnails") {
                Services.EnvironmentServices.Profile.ShowThumbnailsOnInteractionExplorer = ShowThumbnails;
                foreach (TargetViewModel target in Items.OfType<TargetViewModel>()) {
                    target.IsThumbnailVisible = ShowThumbnails;
                }

                this.RefreshFlow(false);
            }
            else if (property == "CurrentZoom" || property == "CurrentViewport") {
                // Debounced rather than immediate, so continuous zooming or panning triggers at
                // most one thumbnail upgrade per timer interval.
                this.QueueViewportUpdate();
            }

            base.OnPropertyChanged(property);
        }
        #endregion Overrides

        #region Interaction event functions

        /// <summary>
        /// Orders transitions by creation time of their target scene, or of the command when there
        /// is no target scene, so sibling order stays stable as scenes are added.
        /// </summary>
        private static long GetSortIndex(SceneTransition transition)
        {
            if (transition.TargetScene != null) {
                return transition.TargetScene.Created.Ticks;
            }
            return transition.Command.Created.Ticks;
        }

        /// <summary>
        /// Chooses which transition represents a target group: IsNext (0) wins over IsDisconnected
        /// (1), and anything else ranks 2; LoadTransitions takes the lowest.
        /// </summary>
        private static long GetTypeIndex(SceneTransition transition)
        {
            if (transition.IsNext) return 0;
            if (transition.IsDisconnected) return 1;
            return 2;
        }

        #endregion

        #region Event Methods
        private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            // Editor events may arrive off the UI thread, while CurrentSource and CurrentTarget
            // are bound UI state.
            UIElementExtensions.RunOnUi(() =>
            {
                UpdateCurrentTargetAndSource();
            }, true);
        }

        /// <summary>
        /// Uses the dictionary indexer, so it throws KeyNotFoundException if the source or current
        /// scene has no owner node in the flow.
        /// </summary>
        private void UpdateCurrentTargetAndSource()
        {
            CurrentSource = this._states[this.Services.SceneEditorServices.GetSceneInstance(this.Services.SceneEditorServices.SourceScene)];
            CurrentTarget = this._states[this.Services.SceneEditorServices.GetSceneInstance(this.Services.SceneEditorServices.CurrentScene)];
        }

        /// <summary>
        /// Linear scan by center distance; First() throws InvalidOperationException when Items
        /// contains no TargetViewModel. Ties keep the earlier item because only a strictly smaller
        /// distance replaces it.
        /// </summary>
        private TargetViewModel GetClosestTarget(Point point)
        {
            TargetViewModel closestTarget = Items.OfType<TargetViewModel>().First();
            double minimumDistance = double.MaxValue;
            foreach (TargetViewModel target in Items.OfType<TargetViewModel>())
            {
                var distance = target.Bounds.GetCenterPosition().GetDistance(point);
                if (distance < minimumDistance) {
                    closestTarget = target;
                    minimumDistance = distance;
                }
            }
            return closestTarget;
        }

        /// <summary>
        /// Set by any scene or transition add or remove, and consumed at the end of the next
        /// undoable transaction so a batch of edits causes a single rebuild.
        /// </summary>
        private bool _graphChanged;
        private void OnGraphChanged(object sender, EventArgs e)
        {
            _graphChanged = true;
        }

        private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            // Only transactions that reach the undo stack trigger work; a structural change needs
            // a full rebuild, while any other edit only needs fresh thumbnails.
            if (e.AffectsUndoRedoStack == true)
            {
                if (_graphChanged == true)
                {
                    RefreshFlow(true);
                } else 
                {
                    if (!IsUpdatingStateLabel) {
                        this.RefreshThumbnails(true, result => {});
                    }
                }
            }
        }

        private void OnViewportUpdateTick(object sender, EventArgs e) {
            // A tick after unbinding does nothing, but the timer is still stopped so it stays
            // one-shot.
            if (IsBound) {
                UpdateViewport();
            }

            _viewportUpdateTimer.Stop();
        }

        private void QueueViewportUpdate() {
            // Restarting a running timer is avoided, so the first change in a burst fixes when the
            // update runs.
            if (!_viewportUpdateTimer.IsEnabled)
            {
                _viewportUpdateTimer.Start();
            }
        }

        private void UpdateViewport() {
            // CurrentZoom is a percent; 0 is treated as 100%, e.g. 150 gives scale 1.5.
            double scale = this.CurrentZoom == 0 ? 1 : this.CurrentZoom / 100d;
            Size optimalSize = Size.Empty;
            // Only thumbnail nodes that intersect the visible viewport are considered; label nodes
            // have no image to sharpen.
            foreach (StateViewModel state in Items.OfType<StateViewModel>().Where(t => !t.IsShownAsLabel && this.CurrentViewport.OverlapsWith(t.Bounds))) {
                // Computed once from the first visible node, since every thumbnail node shares the
                // same size.
                if (optimalSize.IsEmpty) {
                    optimalSize = this.Services.ThumbnailServices.GetThumbnailSize((int)(state.Width * scale), (int)(state.Height * scale), (float)this.Services.View.Content.Width / this.Services.View.Content.Height, 128, 256, 768);
                }

                BitmapSource thumbnail = state.Thumbnail as BitmapSource;
                var requestedSize = state.LastRequestedThumbnailSize;
                // A new render is requested only when a bitmap already exists and the last
                // requested size is smaller in either dimension, so zooming out never downgrades a
                // thumbnail.
                if (thumbnail != null && (requestedSize.Width < optimalSize.Width || requestedSize.Height < optimalSize.Height))
                {
                    var options = new ViewThumbnailRenderOptions(state.Target.Id, null, (int)optimalSize.Width, (int)optimalSize.Height) {
                        UseOldThumbnailIfAvailable = true,
                        UpdateDiskCache = false,
                        Priority = ThumbnailPriority.High,
                    };
                    // Recording the size before the request stops later ticks from asking again
                    // for the same size.
                    state.LastRequestedThumbnailSize = optimalSize;
                    state.Thumbnail = this.Services.ThumbnailServices.GetThumbnail(this._currentViewFile.Content, options);
                }
            }
        }

        /// <summary>
        /// Loads or renders a thumbnail for every state reachable by TraverseDepthFirst from
        /// RootState and completes callback when done. It returns immediately, still calling
        /// callback.Ok, when the flow is unbound, thumbnails are hidden or disabled, or thumbnails
        /// are valid and invalidate is false.
        /// </summary>
        private void RefreshThumbnails(bool invalidate, AsyncCallback callback)
        {
            if (!IsBound || !ShowThumbnails || (_thumbsValid && !invalidate) || !Services.ThumbnailServices.IsEnabled) {
                callback.Ok();
                return;
            }
            // Set before any work, so re-entrant calls with invalidate false (including the one in
            // renderCallback) complete at once.
            _thumbsValid = true;

            if (Services.ThumbnailServices.IsServerSideThumbnailsEnabled)
            {
                // Server path: requests each thumbnail by scene target id from the view file's
                // content and completes callback synchronously after the loop.
                foreach (TargetViewModel state in TraverseDepthFirst(RootState)) {
                    // The flow can be unbound while iterating; remaining states are then skipped
                    // rather than given new thumbnails.
                    if (!IsBound) {
                        continue;
                    }

                    if (state.Target == null) {
                        continue;
                    }
           
                    Size optimalSize = GetThumbnailSize(state);
                    var options = new ViewThumbnailRenderOptions(state.Target.Id, null, (int)optimalSize.Width, (int)optimalSize.Height) {
                        UseOldThumbnailIfAvailable = true,
                        UpdateDiskCache = false,
                    };

                    if (Services.ThumbnailServices.IsServerSideThumbnailsEnabled) {
                        state.LastRequestedThumbnailSize = optimalSize;
                        state.Thumbnail = this.Services.ThumbnailServices.GetThumbnail(_currentViewFile.Content, options);
                    }
                }

                callback.Ok();
            }
            else
            {
                // Client path: a deep clone of the view is rendered, carrying the live view's
                // document id, so the states are rendered from a copy of the scene editor's view.
                Prototypes.Model.Views.View view = Services.SceneEditorServices.View.Clone(true);
                DocRef.SetDocumentId(view, DocRef.GetDocumentId(Services.SceneEditorServices.View));
                ViewDocumentServices viewDocumentServices = Services.ContainerServices.GetExportedValue<ViewDocumentServices>();
                // CallAfter runs the lambda once per state with its own callback2.
                callback.CallAfter(TraverseDepthFirst(RootState).ToArray(), (state, callback2) => {
                    Size optimalSize = GetThumbnailSize(state);
                    // Unlike the server path, the id is -1 here; the scene to render is given to
                    // RenderThumbnailAsync through state.SceneTarget.
                    var options = new ViewThumbnailRenderOptions(-1, null, (int)optimalSize.Width, (int)optimalSize.Height) {
                        UseOldThumbnailIfAvailable = true,
                        UpdateDiskCache = false,
                    };

                    DateTime lastModificationTime = this.Services.EnvironmentServices.GetContentFile(view).LastModifiedTime;
                    WriteableBitmap bitmap = null;
                    // Completing this callback calls RefreshThumbnails again; because _thumbsValid
                    // is already true and invalidate is false, that call simply completes
                    // callback2.
                    AsyncCallback renderCallback = delegate(AsyncResult result){
                        result.Ok();
                        this.RefreshThumbnails(false, callback2);
                    };

                    renderCallback = this.Services.RenderingServices.RenderThumbnailAsync(bitmap, view.Content, state.SceneTarget, options, renderCallback);

                    // Without the client disk cache nothing is loaded, and the render callback is
                    // completed straight away.
                    if (this.Services.ThumbnailServices.IsClientDiskCacheEnabled) {
                        bitmap = options.Load(viewDocumentServices.GetImageCacheDirectory(), lastModificationTime, false, true);
                    }
                    else {
                        renderCallback.Ok();
                        return;
                    }


                    // A cached bitmap is shown immediately; only when its pixel size differs from
                    // optimalSize is the render callback completed instead of callback2.
                    if (bitmap != null) {
                        state.LastRequestedThumbnailSize = optimalSize;
                        state.Thumbnail = bitmap;
                        if (bitmap.PixelHeight != (int)optimalSize.Height || bitmap.PixelWidth != (int)optimalSize.Width) {
                            // render larger thumbnail
                            renderCallback.Ok();
                            return;
                        }
                        callback2.Ok();
                    }
                    else {
                        callback2.Ok();
                    }
                });
            }

            return;
        }

        /// <summary>
        /// Sizes a thumbnail request: a node inside the viewport is scaled by zoom (e.g. zoom 150
        /// turns 260x217 into 390x325), zoom at or below 1 counts as 100%, and an off-screen node
        /// uses a fixed 260x195. The result is normalised by ThumbnailServices.GetThumbnailSize
        /// with the content aspect ratio.
        /// </summary>
        private Size GetThumbnailSize(TargetViewModel state)
        {
            int width;
            int height;

            if (CurrentViewport.OverlapsWith(state.Bounds))
            {
                double scale = CurrentZoom > 1 ? CurrentZoom / 100d : 1;
                width = (int)(scale * state.Width);
                height = (int)(scale * state.Height);
            }
            else
            {
                width = 260;
                height = 195;
            }
            return this.Services.ThumbnailServices.GetThumbnailSize(width, height, 
                (float)this.Services.View.Content.Width / this.Services.View.Content.Height, 128, 256, 768);
        }

        /// <summary>
        /// Pre-order walk: yields a node, then descends only into NextStates that are states and
        /// not switch-to nodes, so navigation, URL, back, close and switch-to targets are never
        /// yielded.
        /// </summary>
        private IEnumerable<TargetViewModel> TraverseDepthFirst(TargetViewModel state) {
            yield return state;
            for (int i = 0; i < state.NextStates.Count; i++) {
                TargetViewModel next = state.NextStates[i];
                if (next.IsState && !next.IsSwitchTo)
                {
                    foreach (TargetViewModel child in TraverseDepthFirst(next)) {
                        yield return child;
                    }
                }
            }
        }

        #endregion Event Methods

        #region Load
        /// <summary>
        /// Rebuilds the entire graph from the root scene. The order matters: owner nodes,
        /// connectors and triggers are created by AddState first; based-on connectors need all
        /// _states, source triggers need all _triggers, and layout needs the final Items, including
        /// the info item.
        /// </summary>
        private void RefreshFlow(bool invalidateThumbnails) {
            bool isBound = IsBound;
            // Unbinding first detaches the editor events and disposes the old items, so no handler
            // runs against a half-built graph; binding is restored at the end only if it was bound
            // before.
            Unbind();

            Items.Clear();

            _states.Clear();
            _connectors.Clear();
            _triggers.Clear();
            HasConnectorGroups = false;

            // Items left in this set after loading were not reused and are removed from Items
            // below; AddState, AddConnector and LoadBasedOnStates remove every item they reuse.
            HashSet<IFlowItem> items = new HashSet<IFlowItem>(Items);
            RootState = AddState(this.Services.SceneEditorServices.RootScene, null, null, items, new HashSet<TargetViewModel>());
            RefreshThumbnails(invalidateThumbnails, delegate(AsyncResult result)
            {
            });
            LoadBasedOnStates(items);
            LoadSourceTriggers();

            Items.OfType<TargetViewModel>().ForEach(t => t.IsRenamable = AreItemsRenamable);
            foreach (IFlowItem item in items)
            {
                Items.Remove(item);
            }

            UpdateCurrentTargetAndSource();
            // A graph with only the root node gets an info panel placed beside it by
            // LayoutSingleStateInfoFlowItem.
            if (Items.Count == 1) {
                Items.Add(new SingleStateInfoFlowItem());
            }

            Relayout();

            // Cleared only after the rebuild, so graph events raised during the rebuild itself do
            // not force another one.
            _graphChanged = false;

            if (isBound) {
                Bind();
            }
        }

        private void LayoutSingleStateInfoFlowItem() {
            // Applies only in the two-item case built by RefreshFlow. Example: a state at Y 0 with
            // Height 217 gives the panel Y = (int)(108.5 - 122.5) = -14, vertically centered and
            // placed 50 units right of the state's EndX.
            if (Items.Count == 2)
            {
                IFlowItem target = Items[0];
                SingleStateInfoFlowItem singleStateInfoFlowItem = Items[1] as SingleStateInfoFlowItem;
                if (singleStateInfoFlowItem != null)
                {
                    singleStateInfoFlowItem.Width = DefaultInfoItemWidth;
                    singleStateInfoFlowItem.Height = DefaultInfoItemHeight;
                    singleStateInfoFlowItem.X = target.EndX + 50;
                    singleStateInfoFlowItem.Y = (int)(target.Y + target.Height / 2d - singleStateInfoFlowItem.Height / 2d);
                }
            }
        }

        /// <summary>
        /// Rebuilds each node's incoming triggers. A trigger is added to the owner node of its
        /// transition target and also to its connector's target when that is a different node, such
        /// as a switch-to node, so both show it.
        /// </summary>
        private void LoadSourceTriggers() {
            foreach (TargetViewModel state in Items.OfType<TargetViewModel>()) {
                state.SourceTriggers.Clear();
            }

            foreach (ConnectorTrigger trigger in _triggers.Values) {
                TargetViewModel targetState = null;
                if (trigger.Transition.Target != null && this._states.TryGetValue(trigger.Transition.Target, out targetState)) {
                    targetState.SourceTriggers.Add(trigger);
                }

                if (trigger.Connector.TargetState != null && trigger.Connector.TargetState != targetState) {
                    trigger.Connector.TargetState.SourceTriggers.Add(trigger);
                }
            }
        }

        /// <summary>
        /// Links each state whose scene names a BasedOn scene to that base's node with a secondary
        /// straight connector from base to derived; the base records it in AffectedStates for
        /// downward highlighting. Bases without an owner node in the flow are ignored.
        /// </summary>
        private void LoadBasedOnStates(HashSet<IFlowItem> items)
        {
            foreach (TargetViewModel state in _states.Values) {
                state.AffectedStates.Clear();
            }

            foreach (TargetViewModel item in _states.Values) {
                if (item.IsState)
                {
                    StateViewModel state = (StateViewModel)item;
                    // Reset first so a state whose base was removed no longer points at a stale
                    // connector.
                    state.BasedOn = null;
                    if (string.IsNullOrEmpty(state.Scene.BasedOn) == false) {
                        Scene basedOn = this.Services.SceneEditorServices.GetScene(state.Scene.BasedOn, false);
                        TargetViewModel basedOnViewModel;
                        if (basedOn != null && this._states.TryGetValue(this.Services.SceneEditorServices.GetSceneInstance(basedOn), out basedOnViewModel))
                        {
                            BasedOnConnector basedOnConnector = new BasedOnConnector {
                                ArrowType = ArrowType.Straight,
                                ArrowSource = ArrowSource.Center,
                                IsSecondary = true,
                                SourceState = basedOnViewModel,
                                TargetState = state,
                            };
                            state.BasedOn = basedOnConnector;
                            basedOnViewModel.AffectedStates.Add(basedOnConnector);
                            if (!items.Remove(basedOnConnector))
                            {
                                Items.Add(basedOnConnector);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the node for a scene reached through sourceTransition, creating and registering
        /// it if needed and recursing into the scene's transitions. Only the root and owner
        /// transitions reuse or register nodes in _states; the seen set returns an already visited
        /// node without reloading it, which stops repeated walks through shared scenes.
        /// </summary>
        private TargetViewModel AddState(SceneInstance sceneInstance, TargetViewModel parent, SceneTransition sourceTransition, HashSet<IFlowItem> existingItems, HashSet<TargetViewModel> seen) {
            TargetViewModel target = null;
            bool existingState = false;
            if (sourceTransition == null || sourceTransition.IsOwnerTransition) {
                if (_states.TryGetValue(sceneInstance, out target)) {
                    if (!seen.Add(target)) {
                        return target;
                    }

                    existingState = existingItems.Remove(target);
                }
            }

            bool createNew = target == null;
            if (createNew) {
                // Forward or disconnected transitions that are not owner transitions produce a
                // separate switch-to node each time, because these are never stored in _states.
                if (sourceTransition == null || sourceTransition.IsForward || sourceTransition.IsDisconnected) {
                    if (sourceTransition == null || sourceTransition.IsOwnerTransition) {
                        if (ShowThumbnails) {
                            target = new StateThumbViewModel {
                                Services = this.Services,
                                SceneTarget = sceneInstance,
                            };
                        } else {
                            target = new StateLabelViewModel {
                                Services = this.Services,
                                SceneTarget = sceneInstance,
                            };
                        }
                    } else {
                        target = new SwitchToStateViewModel {
                            Services = this.Services,
                            SceneTarget = sceneInstance,
                        };
                    }
                } else if (sourceTransition.IsNavigation) {
                    target = new NavigateViewModel {
                        NavigateTarget = (NavigateTarget)sceneInstance,
                        Services = this.Services,
                    };
                } else if (sourceTransition.IsOpenUrl) {
                    target = new OpenUrlViewModel
                    {
                        UrlTarget = (UrlTarget)sceneInstance,
                    };
                } else if (sourceTransition.IsBack) {
                    target = new BackTargetViewModel();
                } else if (sourceTransition.IsClose) {
                    target = new CloseTargetViewModel();
                } else {
                    throw new NotSupportedException();
                }
            }
            TransitionTargetLoader.GetTargetInfo(this.Services, target);

            // Label nodes, and every node when thumbnails are off, use the fixed 260x42 label size
            // that Relayout(scale, ...) also keeps.
            if (target.IsShownAsLabel || !ShowThumbnails)
            {
                target.Height = 42;
                target.Width = 260;
            }
            else 
            {
                if (ShowThumbnails) {
                    target.Height = this._contentHeight;
                    target.Width = this._contentWidth;
                } else {
                    target.Height = 217;
                    target.Width = 260;
                }
            }

            target.Flow = this;
            target.Parent = parent;
            target.Target = sceneInstance;
            // CurrentSource and CurrentTarget follow the last node built for the editor's scenes;
            // RefreshFlow later resets them to the owner nodes.
            if (this.Services.SceneEditorServices.SourceScene == sceneInstance.Scene) {
                this.CurrentSource = target;
            }
            if (this.Services.SceneEditorServices.CurrentScene == sceneInstance.Scene) {
                this.CurrentTarget = target;
            }
            target.Transition = sourceTransition;
            target.IsThumbnailVisible = ShowThumbnails;
            // Cleared before LoadTransitions, because AddTrigger appends to the source node's
            // Triggers.
            target.Triggers.Clear();

            if (sourceTransition == null || sourceTransition.IsOwnerTransition) {
                if (createNew) {
                    // Only new nodes are added; Dictionary.Add would throw for a scene already
                    // registered.
                    _states.Add(sceneInstance, target);
                }
                LoadTransitions(sceneInstance, target, existingItems, seen);
            }

            // Every node is bound whether new or reused, and only nodes not already in Items are
            // added.
            target.Bind();

            if (!existingState) {
                Items.Add(target);
            }

            return target;
        }

        /// <summary>
        /// Transitions are filtered by IncludeTransition, sorted by GetSortIndex and grouped by
        /// target; GroupBy keeps the order of first appearance, so siblings follow creation order.
        /// Each group yields one next node and one connector, even when several interactions lead
        /// to the same target.
        /// </summary>
        private void LoadTransitions(SceneInstance sceneInstance, TargetViewModel state, HashSet<IFlowItem> existingItems, HashSet<TargetViewModel> seen) {
            var transitionGroups = sceneInstance
                .Transitions
                .Where(IncludeTransition)
                .OrderBy(GetSortIndex)
                .GroupBy(t => t.Target)
                .ToArray();

            state.NextStates.Clear();
            state.Connectors.Clear();
            for (int i = 0; i < transitionGroups.Length; ++i) {
                IGrouping<SceneInstance, SceneTransition> transitions = transitionGroups[i];
                // The node type comes from the group's best transition by GetTypeIndex, e.g. a
                // next transition wins over a disconnected one to the same target.
                SceneTransition transition = transitions.OrderBy(GetTypeIndex).First();
                TargetViewModel toState = AddState(transition.Target, state, transition, existingItems, seen);
                state.NextStates.Add(toState);
                Connector connector = AddConnector(transitions, state, toState, existingItems);
                state.Connectors.Add(connector);
            }
        }


        /// <summary>
        /// Reuses a connector already mapped to any transition of the group, otherwise creates one;
        /// it is a SharedConnector when any transition is both shared and an owner transition.
        /// Triggers are rebuilt from scratch and every transition is remapped to this connector.
        /// </summary>
        private Connector AddConnector(IGrouping<SceneInstance, SceneTransition> transitions, TargetViewModel fromState, TargetViewModel toState, HashSet<IFlowItem> existingItems) {
            Connector connector = null;
            foreach (SceneTransition transition in transitions) {
                if (_connectors.TryGetValue(transition, out connector)) {
                    bool success = existingItems.Remove(connector);
                    DataContract.Assert(success);
                    break;
                }
            }

            if (connector == null) {
                if (transitions.Any(t => this.Services.SceneEditorServices.IsSharedTransition(t) && t.IsOwnerTransition))
                {
                    connector = new SharedConnector
                    {
                        SourceState = fromState,
                        TargetState = toState,
                    };
                } else {
                    connector = new Connector {
                        SourceState = fromState,
                        TargetState = toState,
                    };
                }
                Items.Add(connector);
            }
            connector.Triggers.Clear();

            // Disconnected transitions get no trigger but are still mapped, so GetConnector finds
            // them while GetTrigger returns null.
            foreach (SceneTransition transition in transitions) {
                if (!transition.IsDisconnected) {
                    AddTrigger(connector, transition);
                }
                _connectors[transition] = connector;
            }

            // A node reached by several connectors keeps the last one assigned;
            // SetBasedOnSourceHighlight walks upward along it.
            toState.SourceConnector = connector;
            // Sticky across the whole build: becomes true once any connector carries more than one
            // trigger and is only reset by RefreshFlow.
            HasConnectorGroups = HasConnectorGroups || connector.Triggers.Count > 1;

            return connector;
        }

        private void AddTrigger(Connector connector, SceneTransition transition) {
            DataContract.Assert(connector != null);
            DataContract.Assert(transition != null);

            // Trigger is the control label of the trigger object, or null when the transition has
            // none.
            ConnectorTrigger trigger = new ConnectorTrigger
            {
                Parent = this,
                Label = transition.InteractionPresentForm,
                Transition = transition,
                Connector = connector,
                Trigger = transition.TriggerObject != null ? ViewElementModel.ControlLabel.Get(transition.TriggerObject) : null
            };

            _triggers.Add(transition, trigger);

            // The trigger is registered on both the source node and the connector;
            // LoadSourceTriggers later adds it to target nodes.
            connector.SourceState.Triggers.Add(trigger);
            connector.Triggers.Add(trigger);
        }

        #endregion

        #region Interactions
        /// <summary>
        /// Any transition kind not listed is excluded from the graph, so it gets no node, connector
        /// or trigger.
        /// </summary>
        private bool IncludeTransition(SceneTransition transition) {
            return
                transition.IsForward ||
                transition.IsNavigation ||
                transition.IsOpenUrl ||
                transition.IsBack ||
                transition.IsClose ||
                transition.IsDisconnected;
        }

        /// <summary>
        /// Highlights the connector and its source node together; the target node is untouched.
        /// </summary>
        private void SetInteractionHighlight(ConnectorTrigger trigger, bool highlight) {
            trigger.Connector.IsTriggerHighlighted = highlight;
            trigger.Connector.SourceState.IsTriggerHighlighted = highlight;
        }

        /// <summary>
        /// Walks upward from a node, preferring its based-on link over its source connector, and
        /// marks each connector and source as highlighted. The seen set stops the walk at the first
        /// connector already visited, which ends the recursion in cyclic flows.
        /// </summary>
        private void SetBasedOnSourceHighlight(TargetViewModel target, HashSet<Connector> seen, bool highlight)
        {
            if (target.BasedOn != null)
            {
                if (seen.Add(target.BasedOn)) 
                {
                    target.BasedOn.IsSourceHighlighted = highlight;
                    target.BasedOn.SourceState.IsSourceHighlighted = highlight;
                    SetBasedOnSourceHighlight(target.BasedOn.SourceState, seen, highlight);
                }
            } 
            else
            {
                Connector connector = target.SourceConnector;
                if (connector != null && seen.Add(connector))
                {
                    connector.IsSourceHighlighted = highlight;
                    connector.SourceState.IsSourceHighlighted = highlight;
                    SetBasedOnSourceHighlight(connector.SourceState, seen, highlight);
                }
            }
        }

        /// <summary>
        /// Walks downward through each trigger's connector and each based-on dependent, marking
        /// connectors and targets. It recurses only into real states that are not switch-to nodes,
        /// and the shared seen set prevents visiting a connector twice.
        /// </summary>
        private void SetBasedOnTargetHighlight(TargetViewModel target, HashSet<Connector> seen, bool highlight)
        {
            foreach (ConnectorTrigger connector in target.Triggers)
            {
                if (seen.Add(connector.Connector)) 
                {
                    connector.Connector.IsTargetHighlighted = highlight;
                    connector.Connector.TargetState.IsTargetHighlighted = highlight;
                    if (connector.Connector.TargetState.IsState && !connector.Connector.TargetState.IsSwitchTo)
                    {
                        SetBasedOnTargetHighlight(connector.Connector.TargetState, seen, highlight);
                    }
                }
            }

            foreach (BasedOnConnector connector in target.AffectedStates)
            {
                if (seen.Add(connector)) 
                {
                    connector.IsTargetHighlighted = highlight;
                    connector.TargetState.IsTargetHighlighted = highlight;
                    SetBasedOnTargetHighlight(connector.TargetState, seen, highlight);
                }
            }
        }

        /// <summary>
        /// Turning on only affects switch-to nodes, marking both the switch-to node and the owner
        /// node of the same scene; turning off clears the mark on every state, whichever node set
        /// it.
        /// </summary>
        private void SetStateHighlight(StateViewModel target, bool highlight)
        {
            if (highlight)
            {
                if (target.IsSwitchTo)
                {
                    TargetViewModel state;
                    if (_states.TryGetValue(target.SceneTarget, out state))
                    {
                        state.IsSameStateHighlighted = true;
                        target.IsSameStateHighlighted = true;
                    }
                }
            } 
            else 
            {
                foreach (StateViewModel state in Items.OfType<StateViewModel>())
                {
                    state.IsSameStateHighlighted = false;
                }
            }
        }

        /// <summary>
        /// Does nothing when the same node is selected again; otherwise the previous node's
        /// highlights are cleared with fresh seen sets before the new node's are applied, and null
        /// only clears.
        /// </summary>
        private void SetTargetDetail(TargetViewModel target)
        {
            if (TargetDetail != target)
            {
                if (TargetDetail != null)
                {
                    TargetDetail.IsTargetHighlighted = false;
                    this.SetBasedOnSourceHighlight(TargetDetail, new HashSet<Connector>(), false);
                    this.SetBasedOnTargetHighlight(TargetDetail, new HashSet<Connector>(), false);

                    StateViewModel state = TargetDetail as StateViewModel;
                    if (state != null)
                    {
                        this.SetStateHighlight(state, false);
                    }
                }

                TargetDetail = target;

                if (TargetDetail != null)
                {
                    TargetDetail.IsTargetHighlighted = true;
                    this.SetBasedOnSourceHighlight(TargetDetail, new HashSet<Connector>(), true);
                    this.SetBasedOnTargetHighlight(TargetDetail, new HashSet<Connector>(), true);

                    StateViewModel state = TargetDetail as StateViewModel;
                    if (state != null)
                    {
                        this.SetStateHighlight(state, true);
                    }
                }
            }
        }

        private void OnToggleExpanded()
        {
            Expanded = !Expanded;
        }

        /// <summary>
        /// Makes obj's scene the base of the dragged state's scene. The change is skipped when both
        /// are the same scene, when the dragged scene is already the base or an ancestor of the
        /// target, or when it already has a BasedOn, which keeps based-on chains free of cycles and
        /// single-parented.
        /// </summary>
        private void OnSetStateRoot(StateViewModel obj)
        {
            Scene sceneToChange = this.DraggedState.Scene;
            Scene newBaseOfScene = obj.Scene;
            if (sceneToChange != newBaseOfScene && 
                !this.Services.SceneEditorServices.IsBaseOf(sceneToChange, newBaseOfScene) && 
                !this.Services.SceneEditorServices.IsAncestorOf(sceneToChange, newBaseOfScene) &&
                String.IsNullOrEmpty(sceneToChange.BasedOn))
            {
                this.Services.SceneEditorServices.SetStateRoot(sceneToChange, newBaseOfScene);
            }
        }

        private void OnClearTargetDetail()
        {
            SetTargetDetail(null);
        }

        #endregion Interactions
    }
}
