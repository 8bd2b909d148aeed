using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using AsyncCallback = Infragistics.Prototypes.Services.AsyncCallback;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// A state flow model which is bound to a specific view.
    /// </summary>
    public class StatesFlowBoundViewModel : StatesFlowViewModel, IGraph, IFlowLayout, IContentElement
    {
        #region member variables

        private const int DefaultInfoItemHeight = 245;
        private const int DefaultInfoItemWidth = 380;

        /// <summary>
        /// The file that represents the whole view.
        /// </summary>
        private readonly File _currentViewFile;

        /// <summary>
        /// The timer to delay viewport updates.
        /// </summary>
        readonly System.Windows.Threading.DispatcherTimer _viewportUpdateTimer;

        /// <summary>
        /// All states by scene instance
        /// </summary>
        readonly Dictionary<SceneInstance, TargetViewModel> _states;

        /// <summary>
        /// All connectors by scene transition
        /// </summary>
        readonly Dictionary<SceneTransition, Connector> _connectors;

        /// <summary>
        /// All triggers by scene transition
        /// </summary>
        readonly Dictionary<SceneTransition, ConnectorTrigger> _triggers;

        /// <summary>
        /// The width of the state content thumbnail
        /// </summary>
        readonly double _contentWidth;

        /// <summary>
        /// The height of the state content thumbnails
        /// </summary>
        readonly double _contentHeight;

        /// <summary>
        /// The helper class that knows how to fill in a view flow state with the proper settings
        /// </summary>
        readonly TransitionTargetBuilder _targetBuilder;

        /// <summary>
        /// The source scene, used to find the state which is the current source.
        /// </summary>
        readonly Scene _sourceScene;

        /// <summary>
        /// The target scene which is the scene from the view that needs scene state information to show it's general location 
        /// from a root state.
        /// </summary>
        readonly Scene _targetScene;

        /// <summary>
        /// The scene graph which holds the state graph of all the scenes.
        /// </summary>
        readonly SceneGraph _sceneGraph;

        /// <summary>
        /// Thumbnail validation flag (thumbnails are only recaptured when invalidated).
        /// </summary>
        bool _thumbsValid;
        #endregion member variables

        #region properties

        /// <summary>
        /// Return the default indicator position (if no state was scrolled to, scroll the state indicator into view).
        /// </summary>
        public Point DefaultCenter
        {
            get
            {
                // Requires the current scene instance to have a registered state; otherwise
                // GetTarget returns null and this dereference throws.
                return GetTarget( CurrentSceneInstance ).Bounds.GetCenterPosition( );
            }
        }

        public IGraphLayout Layout { get; set; }
        /// <summary>
        /// When true show's a single StateInfoItemControl in the flow
        /// </summary>
        public bool ShowSingleStateInfoBox { get; set; }

        bool _showCurrentTargetIndicator = true;
        public bool ShowCurrentTargetIndicator
        {
            get { return _showCurrentTargetIndicator; }
            set { _showCurrentTargetIndicator = value; }
        }

        /// <summary>
        /// Return the item for this scene which is the root.
        /// </summary>
        public INode RootItem
        {
            get { return this.RootState; }
            // The cast throws if the value is not a TargetViewModel.
            set { this.RootState = (TargetViewModel)value; }
        }
        /// <summary>
        /// Return a list of all root items for this flow (it's only the one).
        /// </summary>
        public IEnumerable<INode> RootItems { get { yield return this.RootItem; } }

        /// <summary>
        /// Flag which is temporarily true while we are updating the state label.
        /// </summary>
        internal bool IsUpdatingStateLabel
        {
            get;
            set;
        }

        protected IEnvironmentServices EnvironmentServices
        {
            get;
            set;
        }

        protected IThumbnailServices ThumbnailServices
        {
            get;
            set;
        }

        protected IDocumentServices DocumentServices
        {
            get;
            set;
        }

        /// <summary>
        /// Gets access to the scene graph being displayed by this flow.
        /// </summary>
        protected SceneGraph SceneGraph
        {
            get { return _sceneGraph; }
        }

        /// <summary>
        /// Gets the current scene instance.
        /// </summary>
        protected virtual SceneInstance CurrentSceneInstance
        {
            get { return _sceneGraph.GetSceneInstance( _targetScene, true ); }
        }

        /// <summary>
        /// Gets the source scene instance.
        /// </summary>
        protected virtual SceneInstance SourceSceneInstance
        {
            get { return _sceneGraph.GetSceneInstance( _sourceScene, true ); }
        }

        /// <summary>
        /// Gets a target item for a scene instance.
        /// </summary>
        /// <param name="scene"></param>
        /// <returns></returns>
        public TargetViewModel GetTarget( SceneInstance scene )
        {
            TargetViewModel model;
            if ( !_states.TryGetValue( scene, out model ) )
            {
                return null;
            }

            return model;
        }

        /// <summary>
        /// Gets a connector based on it's transition.
        /// </summary>
        /// <param name="transition">the transition to lookup</param>
        /// <returns>connector or null</returns>
        public Connector GetConnector( SceneTransition transition )
        {
            Connector connector;
            if ( !_connectors.TryGetValue( transition, out connector ) )
            {
                return null;
            }

            return connector;
        }

        /// <summary>
        /// Gets a trigger based on it's transition.
        /// </summary>
        /// <param name="transition">the transition to lookup</param>
        /// <returns>connector or null</returns>
        public ConnectorTrigger GetTrigger( SceneTransition transition )
        {
            ConnectorTrigger trigger;
            if ( !_triggers.TryGetValue( transition, out trigger ) )
            {
                return null;
            }

            return trigger;
        }
        #endregion properties
        #region ctor

        public StatesFlowBoundViewModel( IDocumentServices documentServices, IEnvironmentServices environmentServices, IThumbnailServices thumbnailServices, TransitionTargetBuilder targetBuilder, View view, File viewFile, SceneGraph sceneGraph, Scene sourceScene, Scene targetScene )
        {
            this.DocumentServices = documentServices;
            this.EnvironmentServices = environmentServices;
            this.ThumbnailServices = thumbnailServices;
            this.View = view;
            this._targetBuilder = targetBuilder;
            this._currentViewFile = viewFile;
            this._sceneGraph = sceneGraph;
            this._sourceScene = sourceScene;
            this._targetScene = targetScene;

            _viewportUpdateTimer = new System.Windows.Threading.DispatcherTimer( );
            _viewportUpdateTimer.Stop( );
            _viewportUpdateTimer.Tick += OnViewportUpdateTick;
            // Half a second, that is TicksPerSecond/2 ticks.
            _viewportUpdateTimer.Interval = new TimeSpan( TimeSpan.TicksPerSecond / 2 );
            _thumbsValid = false;
            _states = new Dictionary<SceneInstance, TargetViewModel>( );
            _connectors = new Dictionary<SceneTransition, Connector>( );
            _triggers = new Dictionary<SceneTransition, ConnectorTrigger>( );

            // calc content size
            var contentSize = this.View.Content.ViewportSize;
            // Thumbnails are fitted into 260x225. The height gets 30 more for the label below the
            // thumbnail: with a 1024x768 viewport and a ratio of 0.25, the state is 256 wide and
            // 192+30=222 high.
            var ratioToFit = contentSize.GetRatioToFit( 260d, 225d );
            _contentWidth = contentSize.Width * ratioToFit;
            _contentHeight = contentSize.Height * ratioToFit + 30; // size 30 => SourceControlLabel.Height

            Layout = new CenterAlignedLayout { StateHorizontalSpacing = 100, StateVerticalSpacing = 50 };

            ScreenName = viewFile.NameWithoutExtension;

            this.EnableInteractionHighlight = new DelegateCommand<ConnectorTrigger>( trigger => SetInteractionHighlight( trigger, true ) );
            this.DisableInteractionHighlight = new DelegateCommand<ConnectorTrigger>( trigger => SetInteractionHighlight( trigger, false ) );
            this.ShowTargetDetail = new DelegateCommand<TargetViewModel>( SetTargetDetail );
            this.ClearTargetDetail = new DelegateCommand( OnClearTargetDetail );
            this.ToggleExpanded = new DelegateCommand( OnToggleExpanded );
            this.ShowThumbnails = environmentServices.GetProfile( ).ShowThumbnailsOnInteractionExplorer;
        }

        #endregion ctor

        #region setup and update

        /// <summary>
        /// Rebuild all states and transitions.
        /// </summary>
        void RefreshFlow( bool invalidateThumbnails )
        {
            // The rebuild runs unbound, and binding is restored at the end only if it was bound
            // before.
            bool isBound = this.IsBound;
            Unbind( );
            this.Items.Clear( );
            _states.Clear( );
            _connectors.Clear( );
            _triggers.Clear( );

            this.HasConnectorGroups = false;

            // Items was cleared above, so this set starts empty.
            HashSet<IFlowItem> existingItems = new HashSet<IFlowItem>( this.Items );

            this.RootState = AddState( this._sceneGraph.RootScene, null, null, existingItems, new HashSet<TargetViewModel>( ) );

            RefreshThumbnails( invalidateThumbnails, result => { } );
            LoadBasedOnStates( existingItems );
            LoadSourceTriggers( );

            // Renamable and indicator flags are applied only after every state exists.
            this.Items.OfType<TargetViewModel>( ).ForEach( target =>
            {
                target.IsRenamable = this.AreItemsRenamable;

                target.ShowCurrentTargetIndicator = this.ShowCurrentTargetIndicator;
            } );

            foreach ( var existing in existingItems )
            {
                this.Items.Remove( existing );
            }

            UpdateCurrentTargetAndSource( );

            // One item means the root state alone, with no connectors.
            if ( this.Items.Count == 1 && ShowSingleStateInfoBox )
            {
                // the SingleStateInfoFlowItem is laid out beside the thumbnail of that single state.
                this.Items.Add( new SingleStateInfoFlowItem { IsScreenPart = _currentViewFile.IsScreenPart } );
            }

            Relayout( );

            if ( isBound )
            {
                Bind( );
            }
        }

        /// <summary>
        /// Gets the sort index of a transition (the creation time of its target scene or command).
        /// </summary>
        private static long GetSortIndex( SceneTransition transition )
        {
            // Without a target scene, the command's creation time is used.
            return transition.TargetScene != null ? transition.TargetScene.Created.Ticks : transition.Command.Created.Ticks;
        }

        /// <summary>
        /// Orders next transitions first, then disconnected transitions, then all others.
        /// </summary>
        private static long GetTypeIndex( SceneTransition transition )
        {
            if ( transition.IsNext )
            {
                return 0;
            }
            else if ( transition.IsDisconnected )
            {
                return 1;
            }

            return 2;
        }

        /// <summary>
        /// Lay out and thumbnails an existing scene instance.
        /// </summary>
        /// <param name="sceneInstance">the instance to show (does not need to be parented yet)</param>
        /// <param name="existingItems">existing items closure</param>
        /// <param name="parent">parent state</param>
        /// <param name="sourceTransition">the transition from the parent state to here (can be null for root state, must be with states)</param>
        TargetViewModel AddState( SceneInstance sceneInstance, TargetViewModel parent, SceneTransition sourceTransition, HashSet<IFlowItem> existingItems, HashSet<TargetViewModel> seen )
        {
            TargetViewModel state = null;
            bool isExisting = false;
            // Only the root or an owner transition reuses the state already registered for a scene
            // instance. Any other transition creates a separate view model each time, so one scene
            // can show up as several nodes.
            if ( ( sourceTransition == null || sourceTransition.IsOwnerTransition ) &&
                 _states.TryGetValue( sceneInstance, out state ) )
            {
                // The first revisit rebuilds the state once more; any later visit returns it
                // unchanged, which stops recursion through cycles in the scene graph.
                if ( !seen.Add( state ) )
                {
                    return state;
                }
                else
                {
                    isExisting = existingItems.Remove( state );
                }
            }

            bool isUpdating = state != null;
            if ( !isUpdating )
            {
                state = _targetBuilder.Create( sceneInstance, sourceTransition, this.ShowThumbnails );
            }
            else
            {
                _targetBuilder.Update( state );
            }

            // Labels, and all states when thumbnails are hidden, are 260x42, a ratio of about
            // 6.19.
            if ( state.IsShownAsLabel || !ShowThumbnails )
            {
                state.Width = 260;
                state.Height = 42;
                state.RealRatio = 260d / 42;
            }
            else if ( ShowThumbnails )
            {
                state.Width = ( int )System.Math.Ceiling( _contentWidth );
                state.Height = ( int )System.Math.Ceiling( _contentHeight );
                // RealRatio leaves out the 30-pixel label. For a 256x222 state that is 256/192,
                // about 1.33.
                state.RealRatio = _contentWidth / ( _contentHeight - 30 );
            }
            else
            {
                state.Width = 260;
                state.Height = 225;
                state.RealRatio = 260d / ( 225 - 30 );
            }

            state.Flow = this;
            state.Parent = parent;
            state.Target = sceneInstance;

            // Source and target are set while building; UpdateCurrentTargetAndSource later resets
            // them from the registered states.
            if ( this.SourceSceneInstance.Scene == sceneInstance.Scene )
            {
                this.CurrentSource = state;
            }
            if ( this.CurrentSceneInstance.Scene == sceneInstance.Scene )
            {
                this.CurrentTarget = state;
            }

            state.Transition = sourceTransition;
            state.IsThumbnailVisible = ShowThumbnails;

            // clear triggers (which are used to publish the coming transitions shown)
            state.Triggers.Clear( );

            // If this scene has a main transition group then add it and load it's targets...
            if ( sourceTransition == null ||
                 sourceTransition.IsOwnerTransition )
            {
                // Only the root and owned targets are registered and expanded; other targets stay
                // leaves with no outgoing transitions.
                if ( !isUpdating )
                {
                    _states.Add( sceneInstance, state );
                }

                LoadTransitions( sceneInstance, state, existingItems, seen );
            }

            state.Bind( );

            if ( !isExisting )
            {
                this.Items.Add( state );
            }

            return state;
        }

        /// <summary>
        /// Adds the states and connectors for the transitions leaving a scene instance.
        /// </summary>
        /// <param name="sceneInstance">the scene instance whose transitions are loaded</param>
        /// <param name="state">the state of the scene instance</param>
        /// <param name="existingItems">existing items closure</param>
        /// <param name="seen">the states already visited</param>
        void LoadTransitions( SceneInstance sceneInstance, TargetViewModel state, HashSet<IFlowItem> existingItems, HashSet<TargetViewModel> seen )
        {
            // Sorting before grouping orders the groups by their earliest member's creation time
            // and keeps members in that order inside each group.
            var targets = (from t in sceneInstance.GetTransitions( false )
                           where IncludeTransition( t )
                           orderby GetSortIndex( t )
                           group t by t.Target into transitions
                           select transitions).ToArray( );

            state.NextStates.Clear( );
            state.Connectors.Clear( );
            for ( int i = 0; i < targets.Length; i++ )
            {
                var transitions = targets[ i ];
                var orderedTansitionSamples = from t in transitions
                                              orderby GetTypeIndex( t )
                                              select t;
                // Groups are never empty. A next transition is preferred as the sample, then a
                // disconnected one; the stable sort keeps creation order among ties.
                var transitionSample = orderedTansitionSamples.First( );

                var nextTarget = AddState( transitionSample.Target, state, transitionSample, existingItems, seen );
                // Track the state...
                state.NextStates.Add( nextTarget );

                // One connector is made per target, however many transitions lead there.
                state.Connectors.Add( AddConnector( transitions, state, nextTarget, existingItems ) );
            }
        }

        /// <summary>
        /// Add or create a connector for the set of transitions...
        /// </summary>
        Connector AddConnector( IGrouping<SceneInstance, SceneTransition> transitions, TargetViewModel fromState, TargetViewModel toState, HashSet<IFlowItem> existingItems )
        {
            Connector connector = null;
            foreach ( var t in transitions )
            {
                // A connector already mapped to any transition of the group is reused and must
                // still be in the existing items.
                if ( this._connectors.TryGetValue( t, out connector ) )
                {
                    var removed = existingItems.Remove( connector );
                    DataContract.Assert( removed );
                    break;
                }
            }

            if ( connector == null )
            {
                // A shared connector is used if any transition in the group is both shared and an
                // owner transition.
                if ( transitions.Any( t => this._sceneGraph.IsSharedTransition( t ) && t.IsOwnerTransition ) )
                {
                    connector = new SharedConnector { SourceState = fromState, TargetState = toState };
                }
                else
                {
                    connector = new Connector { SourceState = fromState, TargetState = toState };
                }
                this.Items.Add( connector );
            }

            connector.Triggers.Clear( );
            foreach ( var transition in transitions )
            {
                // Disconnected transitions get no trigger but are still mapped to the connector,
                // so GetConnector finds them.
                if ( !transition.IsDisconnected )
                {
                    AddTrigger( connector, transition );
                }

                this._connectors[ transition ] = connector;
            }

            toState.SourceConnector = connector;
            // HasConnectorGroups is reset at the start of each rebuild and becomes true once any
            // connector carries more than one trigger.
            this.HasConnectorGroups = this.HasConnectorGroups || connector.Triggers.Count > 1;

            return connector;
        }  

        void AddTrigger( Connector connector, SceneTransition transition )
        {
            DataContract.Assert( connector != null );
            DataContract.Assert( transition != null );

            var trigger = new ConnectorTrigger
            {
                Parent = this,
                Label = transition.InteractionPresentForm,
                Transition = transition,
                Connector = connector,
                Trigger = transition.TriggerObject == null ? null : Model.Views.ViewElementModel.ControlLabel.Get( transition.TriggerObject )
            };
            // Add throws if the same transition gets a second trigger before the dictionaries are
            // cleared.
            this._triggers.Add( transition, trigger );

            // The trigger is listed on the source state too, which is what
            // SetBasedOnTargetHighlight walks.
            connector.SourceState.Triggers.Add( trigger );
            connector.Triggers.Add( trigger );
        }

        /// <summary>
        /// Transitions outside these kinds get no state, connector or trigger.
        /// </summary>
        bool IncludeTransition( SceneTransition transition )
        {
            // only include forward, navigation, open url, back, close and disconnected transitions
            return transition.IsForward ||
                 transition.IsNavigation ||
                 transition.IsOpenUrl ||
                 transition.IsBack ||
                 transition.IsClose ||
                 transition.IsDisconnected;
        }
        #endregion setup and update

        #region events

        void SetInteractionHighlight( ConnectorTrigger trigger, bool highlight )
        {
            trigger.Connector.IsTriggerHighlighted = highlight;
            // Only the connector and its source state are marked; the target is left as it is.
            trigger.Connector.SourceState.IsTriggerHighlighted = highlight;
        }

        void SetBasedOnSourceHighlight( TargetViewModel target, HashSet<Connector> seen, bool highlight )
        {
            // A based-on connector is followed upward in place of the source connector. The seen
            // set stops cycles.
            if ( target.BasedOn != null )
            {
                if ( seen.Add( target.BasedOn ) )
                {
                    target.BasedOn.IsSourceHighlighted = highlight;
                    target.BasedOn.SourceState.IsSourceHighlighted = highlight;
                    SetBasedOnSourceHighlight( target.BasedOn.SourceState, seen, highlight );
                }
            }
            else
            {
                var connector = target.SourceConnector;
                if ( connector != null && seen.Add( connector ) )
                {
                    connector.IsSourceHighlighted = highlight;
                    connector.SourceState.IsSourceHighlighted = highlight;
                    SetBasedOnSourceHighlight( connector.SourceState, seen, highlight );
                }
            }
        }

        void SetBasedOnTargetHighlight( TargetViewModel target, HashSet<Connector> seen, bool highlight )
        {
            foreach ( var trigger in target.Triggers )
            {
                if ( seen.Add( trigger.Connector ) )
                {
                    trigger.Connector.IsTargetHighlighted = highlight;
                    trigger.Connector.TargetState.IsTargetHighlighted = highlight;

                    // The walk stops at labels and switch-to states, so their outgoing transitions
                    // stay unhighlighted.
                    if ( trigger.Connector.TargetState.IsState && !trigger.Connector.TargetState.IsSwitchTo )
                    {
                        SetBasedOnTargetHighlight( trigger.Connector.TargetState, seen, highlight );
                    }
                }
            }

            // Based-on connectors are followed down to the states that derive from this one.
            foreach ( var affectedState in target.AffectedStates )
            {
                if ( seen.Add( affectedState ) )
                {
                    affectedState.IsTargetHighlighted = highlight;
                    affectedState.TargetState.IsTargetHighlighted = highlight;

                    SetBasedOnTargetHighlight( affectedState.TargetState, seen, highlight );
                }
            }
        }

        void SetStateHighlight( StateViewModel target, bool highlight )
        {
            // On, it links a switch-to state with the registered state of the same scene; off, it
            // clears the flag on every state.
            if ( highlight )
            {
                TargetViewModel sameState;
                if ( target.IsSwitchTo && target.SceneTarget != null &&
                    _states.TryGetValue( target.SceneTarget, out sameState ) )
                {
                    sameState.IsSameStateHighlighted = true;
                    target.IsSameStateHighlighted = true;
                }
            }
            else
            {
                foreach ( var state in this.Items.OfType<StateViewModel>( ) )
                {
                    state.IsSameStateHighlighted = false;
                }
            }
        }

        void SetTargetDetail( TargetViewModel target )
        {
            // The same target again changes nothing. Otherwise the old highlights are removed
            // before the new ones are applied, since both use the same flags.
            if ( TargetDetail != target )
            {
                if ( TargetDetail != null )
                {
                    TargetDetail.IsTargetHighlighted = false;
                    SetBasedOnSourceHighlight( TargetDetail, new HashSet<Connector>( ), false );
                    SetBasedOnTargetHighlight( TargetDetail, new HashSet<Connector>( ), false );
                    var stateTarget = TargetDetail as StateViewModel;
                    if ( stateTarget != null )
                    {
                        SetStateHighlight( stateTarget, false );
                    }
                }

                TargetDetail = target;

                if ( TargetDetail != null )
                {
                    TargetDetail.IsTargetHighlighted = true;
                    SetBasedOnSourceHighlight( TargetDetail, new HashSet<Connector>( ), true );
                    SetBasedOnTargetHighlight( TargetDetail, new HashSet<Connector>( ), true );

                    var stateTarget = TargetDetail as StateViewModel;
                    if ( stateTarget != null )
                    {
                        SetStateHighlight( stateTarget, true );
                    }
                }
            }
        }
        void OnToggleExpanded( )
        {
            Expanded = !Expanded;
        }

        void OnClearTargetDetail( )
        {
            SetTargetDetail( null );
        }

        /// <summary>
        /// Handle the viewport property changes.
        /// </summary>
        protected override void OnPropertyChanged( string property )
        {
            if ( property == "ShowThumbnails" )
            {
                // The choice is saved to the profile, then the flow is rebuilt without
                // invalidating thumbnails.
                var profile = EnvironmentServices.GetProfile( );
                profile.ShowThumbnailsOnInteractionExplorer = ShowThumbnails;
                EnvironmentServices.SaveProfile( );

                foreach ( var target in this.Items.OfType<TargetViewModel>( ) )
                {
                    target.IsThumbnailVisible = ShowThumbnails;
                }

                RefreshFlow( false );
            }
            else if ( property == "CurrentZoom" || 
                    property == "CurrentViewport" )
            {
                // Zoom and viewport changes are debounced through the timer.
                QueueViewportUpdate( );
            }

            base.OnPropertyChanged( property );
        }

        /// <summary>
        /// Update the current target and sources to reflect their current scene's state.
        /// </summary>
        protected void UpdateCurrentTargetAndSource( )
        {
            // The indexer throws unless both the source and the current scene instance were
            // reached from the root through owner transitions.
            this.CurrentSource = _states[ this.SourceSceneInstance ];
            this.CurrentTarget = _states[ this.CurrentSceneInstance ];
        }

        /// <summary>
        /// Recaptures the thumbnails of all the states to reflect the new active state.
        /// </summary>
        protected void RefreshThumbnails( bool invalidate, AsyncCallback callback )
        {
            // Every early exit still calls Ok, so callers waiting on the callback always complete.
            if ( this.IsBound == false ||
                 this.ShowThumbnails == false ||
                 ( this._thumbsValid && invalidate == false ) ||
                 this.ThumbnailServices.IsEnabled == false )
            {
                callback.Ok( );
                return;
            }

            // Marked valid before any capture finishes, so a later call without invalidate skips
            // even while captures are still running.
            this._thumbsValid = true;

            if ( this.ThumbnailServices.IsServerSideThumbnailsEnabled == true )
            {
                Size size;
                ViewThumbnailRenderOptions options;
                foreach ( TargetViewModel target in this.TraverseDepthFirst( this.RootState ) )
                {
                    // IsBound is checked again for each target, so unbinding partway through stops
                    // further requests.
                    if ( this.IsBound == true &&
                         target.Target != null )
                    {
                        size = GetThumbnailSize( target );
                        options = new ViewThumbnailRenderOptions( target.Target.Id, null, ( int )size.Width, ( int )size.Height )
                        {
                            UseOldThumbnailIfAvailable = true,
                            UpdateDiskCache = false,
                            Ratio = target.RealRatio,
                        };

                        if ( this.ThumbnailServices.IsServerSideThumbnailsEnabled == true )
                        {
                            // The requested size is recorded so that UpdateViewport only asks
                            // again for something larger.
                            target.LastRequestedThumbnailSize = size;
                            target.Thumbnail = this.ThumbnailServices.GetThumbnail( this._currentViewFile.Content, options );
                        }
                    }
                }

                callback.Ok( );
            }
            else
            {
                // Render from a deep clone carrying the same document id, so edits made while the
                // async renders run do not reach the view being captured.
                var view = this.View.Clone( true );
                DocRef.SetDocumentId( view, DocRef.GetDocumentId( this.View ) );

                callback.CallAfter( TraverseDepthFirst( this.RootState ).ToArray( ), ( target, callback2 ) =>
                  {
                      var options = new ViewThumbnailRenderOptions( target.Target.Id );
                      // The file's modification time is captured per target; a render that
                      // finishes after the file changed is reported as cancelled instead of drawn.
                      DateTime lastModificationTime = this._currentViewFile.LastModifiedDate;
                      WriteableBitmap bitmap = target.Thumbnail as WriteableBitmap;

                      this.ThumbnailServices.GetThumbnailAsync( view, options, renderCallback: result =>
                      {
                          if ( result.IsCanceled == true || 
                               lastModificationTime != this._currentViewFile.LastModifiedDate )
                          {
                              callback2( this.Cancel<WriteableBitmap>( ) );
                          }
                          else if ( bitmap != null )
                          {
                              byte[] imageBytes = ImageUtilities.IntToByte( result.Output );

                              // Pixels holds one int per pixel, so the copy is clipped to the
                              // smaller of the rendered bytes and four bytes per pixel. A 100x50
                              // bitmap takes at most 20000 bytes, whatever size the render came
                              // back at.
                              Buffer.BlockCopy( imageBytes, 0, bitmap.Pixels, 0, Math.Min( imageBytes.Length, bitmap.Pixels.Length * 4 ) );

                              // The existing bitmap is written in place; Invalidate makes it
                              // redraw with the new pixels.
                              bitmap.Invalidate( );

                              callback2.Ok( );
                          }
                          else
                          {
                              // With no bitmap to reuse, a new one is sized from the render
                              // options, not from the state's size.
                              bitmap = new WriteableBitmap(result.Options.Width, result.Options.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null);

                              byte[] imageBytes = ImageUtilities.IntToByte( result.Output );

                              Buffer.BlockCopy( imageBytes, 0, bitmap.Pixels, 0, Math.Min( imageBytes.Length, bitmap.Pixels.Length * 4 ) );

                              target.Thumbnail = bitmap;

                              callback2.Ok( );
                          }
                      } );

                  } );
            }
        }
        #endregion events

        #region layout

        /// <summary>
        /// Align all items based on a fixed layout.
        /// </summary>
        public void Relayout( )
        {
            // Connectors are updated after the layout because their ends follow the new state
            // positions; the info item is placed last beside the laid-out state.
            this.Layout.Layout(this);

            // update all connectors to reflect new state positions
            foreach ( var connector in this.Items.OfType<Connector>( ) )
            {
                connector.Update( );
            }

            LayoutSingleStateInfoFlowItem( );

            // notify others as all our sizes have changed
            NotifyContentChanged( );
        }
         
        /// <summary>
        /// Move and scale all items relative to the selected state.
        /// </summary>
        /// <param name="scale">the scale to apply to all items</param>
        /// <param name="translatePosition">the translate position to apply to the parent (since we are zooming around the selected state we need to recenter on it...)</param>
        public void Relayout( double scale, ref Point translatePosition )
        {
            // Zoom is anchored on the state closest to the translate point. Its center is read
            // before resizing and compared after relayout.
            var target = this.GetClosestTarget( translatePosition );
            var targetBounds = target.Bounds;

            // Scale all states to a nice visible size
            // NOTE: for some strange reason Silverlight does a Math.Floor instead of Math.Round for explicit size values and we get off by one pixel boundaries...
            foreach ( var s in this.Items.OfType<StateViewModel>( ) )
            {
                if ( s.IsShownAsLabel )
                {
                    s.Height = 42;
                    s.Width = 260;
                }
                else if ( scale > 1 )
                {
                    // Above a scale of 1 only the thumbnail part grows and the 30-pixel label
                    // stays. For a 256x222 state at scale 2 that gives 512x414.
                    s.Height = ( int )( ( this._contentHeight - 30 ) * scale ) + 30;
                    s.Width = ( int )( this._contentWidth * scale );
                }
                else
                {
                    // At a scale of 1 or less the whole height shrinks, label included; at 0.5 the
                    // same state is 128x111.
                    s.Height = ( int )( this._contentHeight * scale );
                    s.Width = ( int )( this._contentWidth * scale );
                }
            }

            Relayout( );

            // Shift by how far the anchor's center moved, so it stays in place on screen.
            translatePosition = translatePosition.MoveBy( targetBounds.GetCenterPosition( ).GetDelta( target.Bounds.GetCenterPosition( ) ) );

        }
        #endregion layout

        void IFlowLayout.ReapplyParameters()
        {
            foreach ( var connector in this.Items.OfType<Connector>( ) )
            {
                connector.Update( );
            }
        }

        /// <summary>
        /// Lookup the maximum zoom possible, with these current viewport sizes.
        /// </summary>
        /// <param name="viewportRealWidth">the width</param>
        /// <param name="viewportRealHeight">the height</param>
        /// <returns>the zoom value, in percent</returns>
        public int GetMaximumZoom( double viewportRealWidth, double viewportRealHeight )
        {
            // The 30 added to the height accounts for the label. A wider content ratio fits to
            // width, a taller one fits to height.
            var contentRatio = this.View.Content.ViewportWidth / ( this.View.Content.ViewportHeight + 30 );
            var viewportRatio = viewportRealWidth / viewportRealHeight;

            // fit to height
            if ( contentRatio < viewportRatio )
            {
               // 50 pixels are kept as a margin. A 1000x800 viewport and a root 222 high give
               // (800-50)/222*100 = 337 percent.
               return ( int )( ( viewportRealHeight - 50d ) / this.RootState.Height * 100 );
            }
            // fit to width
            else
            {
               return ( int )( ( viewportRealWidth - 50d ) / this.RootState.Width * 100 );
            }
        }
        /// <summary>
        /// Refresh the flow by rebuilding it and refreshing the thumbnails.
        /// </summary>
        public void RefreshFlow( )
        {
            RefreshFlow( true );
        }

        /// <summary>
        /// When bound hook up events and state to view model.
        /// </summary>
        protected override void OnBind( )
        {
            foreach ( var child in this.Items )
            {
                child.Bind( );
            }
            
            // Thumbnails are recaptured with invalidation on the UI thread.
            UIElementExtensions.RunOnUi( ( ) =>
            {
                this.RefreshThumbnails( true, result => { } );
            }, true );
        }

        /// <summary>
        /// When unbound unhook events and state, so we don't leak or retain state.
        /// </summary>
        protected override void OnUnbind( )
        {
            // Items is copied and cleared before unbinding, so unbinding and disposing do not
            // touch the collection being walked. RefreshFlow refills it.
            var items = this.Items.ToArray( );
            this.Items.Clear( );
            foreach ( var item in items )
            {
                item.Unbind( );
                item.Dispose( );
            }
        }

        /// <summary>
        /// Gets the target whose center is closest to a point.
        /// </summary>
        TargetViewModel GetClosestTarget( Point point )
        {
            // First throws if the flow holds no targets.
            var closest = this.Items.OfType<TargetViewModel>( ).First( );
            double closestDistance = double.MaxValue;
            foreach ( var target in this.Items.OfType<TargetViewModel>( ) )
            {
                double distance = target.Bounds.GetCenterPosition( ).GetDistance( point );
                if ( distance < closestDistance )
                {
                    closest = target;
                    closestDistance = distance;
                }
            }

            return closest;
        }

        void OnViewportUpdateTick( object sender, EventArgs e )
        {
            if ( this.IsBound )
            {
                UpdateViewport( );
            }

            // Stopped after each tick, which makes the timer one-shot.
            _viewportUpdateTimer.Stop( );
        }

        void QueueViewportUpdate( )
        {
            // The timer is started only if idle, so changes within the half second share one
            // update, which runs half a second after the first change.
            if ( !_viewportUpdateTimer.IsEnabled )
            {
                _viewportUpdateTimer.Start( );
            }
        }

        /// <summary>
        /// Requests larger thumbnails for the visible states when the current ones are too small.
        /// </summary>
        void UpdateViewport( )
        {
            // CurrentZoom is a percentage; 0 is treated as 100 percent.
            double zoom = CurrentZoom == 0 ? 1d : CurrentZoom / 100d;
            Size thumbnailSize = Size.Empty;

            foreach ( var state in this.Items.OfType<StateViewModel>( ).Where( t => !t.IsShownAsLabel && CurrentViewport.OverlapsWith( t.Bounds ) ) )
            {
                // The size is computed from the first visible state only and reused for all the
                // others.
                if ( thumbnailSize.IsEmpty )
                {
                    int width, height;
                    if ( zoom < 1d )
                    {
                        width = ( int )( state.Width * zoom );
                        // Below 100 percent zoom the requested size shrinks. At or above it, the
                        // state's own size is used, since Relayout has already scaled it.
                        height = ( int )( ( state.Height - 30 ) * zoom );
                    }
                    else
                    {
                        width = state.Width;
                        height = state.Height - 30;
                    }

                    thumbnailSize = this.ThumbnailServices.GetThumbnailSize( width, height, state.RealRatio, 128, 256, 768 );
                }

                var thumbnail = state.Thumbnail as BitmapSource;
                var lastRequestedSize = state.LastRequestedThumbnailSize;
                // Only states that already have a thumbnail are upgraded, and only when the new
                // size is larger in either dimension.
                if ( thumbnail != null )
                {
                    if ( lastRequestedSize.Width < thumbnailSize.Width || lastRequestedSize.Height < thumbnailSize.Height )
                    {
                        var options = new ViewThumbnailRenderOptions( state.Target.Id, null, ( int )thumbnailSize.Width, ( int )thumbnailSize.Height )
                        {
                            UseOldThumbnailIfAvailable = true,
                            UpdateDiskCache = false,
                            Priority = ThumbnailPriority.High,
                            Ratio = state.RealRatio,
                        };

                        state.LastRequestedThumbnailSize = thumbnailSize;
                        state.Thumbnail = this.ThumbnailServices.GetThumbnail( this._currentViewFile.Content, options );
                    }
                }
            }
        }

        /// <summary>
        /// Gets the thumbnail size to request for a state.
        /// </summary>
        Size GetThumbnailSize( TargetViewModel state )
        {
            int width, height;
            // Visible states are sized by zoom; off-screen states use the base content size.
            if ( CurrentViewport.OverlapsWith( state.Bounds ) )
            {
                double zoom = CurrentZoom > 1d ? CurrentZoom / 100d : 1d;
                width = ( int )( zoom * state.Width );
                height = ( int )( zoom * ( state.Height - 30 ) );
            }
            else
            {
                width = ( int )this._contentWidth;
                height = ( int )( this._contentHeight - 30 );
            }

            return this.ThumbnailServices.GetThumbnailSize( width, height, state.RealRatio, 128, 256, 768 );
        }

        void LayoutSingleStateInfoFlowItem()
        {
            // Exactly two items means the single state plus the info box that RefreshFlow added.
            if ( this.Items.Count == 2 )
            {
                var flowItemWithThumbnail = this.Items[ 0 ];

                var infoItem = this.Items[ 1 ] as SingleStateInfoFlowItem;
                if ( infoItem != null )
                {
                    infoItem.Width = DefaultInfoItemWidth;
                    infoItem.Height = DefaultInfoItemHeight;
                    infoItem.X = flowItemWithThumbnail.EndX + 50;
                    // The box sits 50 pixels right of the state and is centered on it vertically:
                    // a state at Y 0 and 222 high gives Y = 111-122.5, truncated to -11.
                    infoItem.Y = ( int )( flowItemWithThumbnail.Y + flowItemWithThumbnail.Height / 2.0 - ( infoItem.Height / 2.0 ) );
                }
            }
        }

        void LoadSourceTriggers( )
        {
            foreach ( var target in this.Items.OfType<TargetViewModel>( ) )
            {
                target.SourceTriggers.Clear( );
            }

            foreach ( var trigger in this._triggers.Values )
            {
                TargetViewModel sameState = null;
                // A trigger belongs to the registered state of its target scene and also to the
                // connector's target, when that is a separate view model.
                if ( trigger.Transition.Target != null &&
                     _states.TryGetValue( trigger.Transition.Target, out sameState ) )
                {
                    sameState.SourceTriggers.Add( trigger );
                }

                if ( trigger.Connector.TargetState != null &&
                     trigger.Connector.TargetState != sameState )
                {
                    trigger.Connector.TargetState.SourceTriggers.Add( trigger );
                }
            }
        }

        void LoadBasedOnStates( HashSet<IFlowItem> items )
        {
            foreach ( var state in _states.Values )
            {
                state.AffectedStates.Clear( );
            }

            foreach ( var target in _states.Values )
            {
                if ( target.IsState )
                {
                    // IsState is relied on to mean the target is a StateViewModel.
                    var state = target as StateViewModel;

                    state.BasedOn = null;
                    if ( !string.IsNullOrEmpty( state.Scene.BasedOn ) )
                    {
                        var basedOnScene = this._sceneGraph.GetScene( state.Scene.BasedOn, false );
                        if ( basedOnScene != null )
                        {
                            TargetViewModel basedOnState;
                            // A based-on connector is made only when the based-on scene has a
                            // registered state.
                            if ( _states.TryGetValue( this._sceneGraph.GetSceneInstance( basedOnScene, true ), out basedOnState ) )
                            {
                                var connector = new BasedOnConnector { ArrowType = ArrowType.Straight, ArrowSource = ArrowSource.Center, IsSecondary = true, SourceState = basedOnState, TargetState = state };

                                state.BasedOn = connector;
                                basedOnState.AffectedStates.Add( connector );

                                if ( !items.Remove( connector ) )
                                {
                                    this.Items.Add( connector );
                                }
                            }
                        }
                    }
                }
            }
        }

        private IEnumerable<TargetViewModel> TraverseDepthFirst( TargetViewModel state )
        {
            yield return state;

            for ( int i = 0; i < state.NextStates.Count; i++ )
            {
                var next = state.NextStates[ i ];
                // Traversal does not descend into labels or switch-to states.
                if ( next.IsState && !next.IsSwitchTo )
                {
                    foreach ( TargetViewModel child in TraverseDepthFirst(next) )
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// A failed result that reports a cancelled request, the way the services report a cancelled task
        /// (<see cref="ServiceError.RequestCanceled"/>), so the chain of thumbnail renders stops there.
        /// </summary>
        private AsyncResult<T> Cancel<T>( )
        {
            AsyncResult<T> canceled = null;
            AsyncCallback<T> capture = result => canceled = result;
            capture.Error( ServiceError.RequestCanceled );
            return canceled;
        }
    }
}
