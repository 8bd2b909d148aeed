using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Recovery;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Provides services dimmed to create and edit interactions and scenes.
	/// </summary>
	/// <remarks>
	/// This class is acting as a adapter over the real designer state graph to allow swap the current designer surface
	/// on the model.
	/// </remarks>
	public class SceneEditorServices : IDisposable
	{
		#region Constant Variables

		public const int DefaultAnimationGroupDuration = 250;

		#endregion

		#region Private Variables

		private readonly ViewDesignerServices _services;
        private readonly DataDocument _viewDocument;
        private readonly FixReport _fixReport;
        
        private SceneEditor _editor;
        private EditState _editedStateBeforeUnloaded;
	
		#endregion

		#region Constructor

		public SceneEditorServices( ViewDesignerServices services )
		{
			DataContract.NotNull( services, "services" );
			DataContract.Requires( services.View != null, "services.View != null" );
			DataContract.Requires( services.Surface != null,
											   "Services must have been already initialized before creating SceneEditorServices" );
			DataContract.Requires( services.UndoRedoServices != null, "services.UndoRedoServices != null" );
            DataContract.Requires( services.LayerManager != null, "services.LayerManager != null" );
            DataContract.Requires( services.ModelServices != null, "services.ModelServices != null" );

			_services = services;
            _editedStateBeforeUnloaded = EditState.None;
            _fixReport = new FixReport();

            _viewDocument = _services.RepositoryServices.GetOwnerDocument( View ) ??
                            new DataDocument(View);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the view being edited.
		/// </summary>
		public View View
		{
			get { return _services.View; }
		}		

		/// <summary>
		/// Gets the view document
		/// </summary>
		public DataDocument ViewDocument
		{
			get { return _viewDocument; }
		}

		/// <summary>
		/// Gets the view which content is being displayed at designer surface.
		/// </summary>
		public View CurrentView
		{
			get { return _editor.SceneView; }
		}

		/// <summary>
		/// Gets the state that is being edited.
		/// </summary>
		public Scene CurrentScene
		{
			get { return _editor.CurrentScene; }
		}

		/// <summary>
		/// Gets the keyframe that is being edited.
		/// </summary>
		public KeyFrame CurrentKeyFrame
		{
            get { return _editor.CurrentKeyFrame; }
		}

		/// <summary>
		/// Gets the state that defines the state group root of the state that is being edited.
		/// </summary>
		public Scene CurrentRootScene
		{
            get { return GetRootScene( _editor.CurrentScene ); }
		}

        /// <summary>
        /// Gets whether a transition has being edited.
        /// </summary>
        public bool IsEditingTransition
        {
            get { return _editor.IsEditingTransition; }
        }

        /// <summary>
        /// Gets the transition's source state.
        /// </summary>
        /// <remarks>
        /// It takes the value of <see cref="CurrentScene"/> when <see cref="IsEditingTransition"/> is <c>false</c>.
        /// </remarks>
        public Scene SourceScene
        {
            get { return IsEditingTransition ? _editor.CurrentTransition.SourceScene : CurrentScene; }
        }

        /// <summary>
        /// Gets the transition's target state.
        /// </summary>
        /// <remarks>
        /// It is <c>null</c> when <see cref="IsEditingTransition"/> is <c>false</c>. It takes the value of <see cref="CurrentScene"/> otherwise.
        /// </remarks>
        public Scene TargetScene
        {
            get { return IsEditingTransition ? CurrentScene : null; }
        }

        /// <summary>
        /// Gets the transition that is being edited.
        /// </summary>
        public SceneTransition EditedTransition
        {
            get { return _editor.CurrentTransition; }
        }

        /// <summary>
        /// Gets the elements in the screen that could have interactions defined in the current state.
        /// </summary>
        /// <remarks>
        /// The current state could define some interactions over root scene and its ancestors properties and methods.
        /// e.g. states removals where the parent define an interaction that target the removed scene.
        /// </remarks>
        public IEnumerable<ViewElement> SceneTriggers
        {
            get
            {
                return SceneGraph.GetSceneTriggers( GetTriggerBindscope, CurrentScene );
            }
        }

		/// <summary>
		/// Gets the root state defined in current view state graph.
		/// </summary>
        public SceneInstance RootScene
		{
			get { return SceneGraph.RootScene; }
		}

        /// <summary>
        /// Gets the <see cref="DataDocument"/> that contains the ancestor view of the screen being modified.
        /// </summary>
        public DataDocument SceneViewDocument
        {
            get { return _editor.SceneViewDocument; }
        }

        /// <summary>
        /// Gets the ancestor view of the screen being modified.
        /// </summary>
        public View SceneView
        {
            get { return _editor.SceneView; }
        }

        /// <summary>
        /// Gets the <see cref="FixReport"/> that contains information about the errors and warnings occured while fixing the scene.
        /// </summary>
        /// <remarks>
        /// Please note that unless an exception is raised the screen has not been fixed and <see cref="FixReport"/> will
        /// be empty.
        /// </remarks>
        public FixReport FixReport
        {
            get { return _fixReport; }
        }

        private SceneGraph SceneGraph
		{
			get { return _editor.ScenesGraph; }
		}

		#endregion

		#region Methods

        /// <summary>
        /// Indicates if a scene transition is editable.
        /// </summary>
        public bool CanEdit( SceneTransition transition )
        {
            return ( !transition.IsBack ) && ( !transition.IsClose );
        }

		#region EDIT
		
		/// <summary>
		/// Sets the current edited state and keyframe.
		/// </summary>
		/// <param name="scene">State to edit.</param>
		/// <param name="keyFrame">Keyframe to edit. It can be <c>null</c>, in that case the first keyframe is selected.</param>
		/// <remarks>
		/// Notice that you have full control over the keyframe thanks to <see cref="KeyFrame.OperationAdded"/>,
		/// <see cref="KeyFrame.OperationRemoved"/>
		/// and <see cref="KeyFrame.IsCurrentChanged"/>.
		/// </remarks>
		public void EditScene( Scene scene, KeyFrame keyFrame = null )
		{
			DataContract.NotNull( scene, "scene" );
			DataContract.Requires( keyFrame == null || keyFrame.Scene == scene, "keyFrame == null || (keyFrame.Scene == scene)" );

            _Log.Debug("Edit state {0}", scene);

            // Root scenes are edited directly. A non-root scene can only be edited through a
            // transition that leads to it, so those go through EditTransition below.
            if ( scene.IsRootScene )
            {
                // The edit transition won't be null. It is a transition in render as we are editing the target scene
                // within the animation timeline, but we want to leave it anyway.

                if ( IsEditingTransition || scene != CurrentScene )
                {
                    _services.SelectionServices.UnselectAll();
                    
                    // A null keyframe means the first keyframe, so every root scene is assumed to
                    // have at least one.
                    _editor.EditKeyFrame( keyFrame ?? scene.KeyFrames[ 0 ] );
                    // An explicit edit replaces whatever the surface unload had saved, so a later
                    // reload does not jump back to it.
                    _editedStateBeforeUnloaded = EditState.None;
                }
                else if (keyFrame != null && keyFrame != CurrentKeyFrame)
                {
                    EditKeyFrame(keyFrame, false);
                }

                return;
            }
            
            // Picks the first incoming transition in enumeration order. A scene with no incoming
            // transition yields null, which EditTransition's NotNull check rejects.
            var transition = GetTransitionsTo( scene ).FirstOrDefault();
			EditTransition( transition, keyFrame );
		}

		/// <summary>
		/// Sets the current edited transition and keyframe.
		/// </summary>
		/// <param name="transition">Transition to edit.</param>
		/// <param name="keyFrame">Keyframe to edit. It can be <c>null</c>, in that case the first keyframe is selected.</param>
		/// <remarks>
		/// <para>
		/// When navigating to a view selecting the edit <see cref="SceneTransition"/> on entrance the <see cref="CurrentKeyFrame"/> is the first keyframe.
		///  </para>	
		/// <para>
		/// Notice that you have full control over the keyframe thanks to <see cref="KeyFrame.OperationAdded"/>,
		/// <see cref="KeyFrame.OperationRemoved"/>
		/// and <see cref="KeyFrame.IsCurrentChanged"/>.
		/// </para>
		/// </remarks>
		public void EditTransition( SceneTransition transition, KeyFrame keyFrame = null )
        {
			DataContract.NotNull(transition, "transition");
			DataContract.Requires((keyFrame == null) || (keyFrame.Scene == transition.TargetScene), "keyFrame == null || (keyFrame.Scene == transition.TargetScene)");

            _Log.Debug("Edit transition from state {0} to {1}", transition.SourceScene, transition.TargetScene);

            // Navigation and open-URL transitions have no scene to edit: one opens another screen,
            // the other launches the URL.
            if (transition.IsNavigation)
			{
                NavigateTarget target = (NavigateTarget) transition.Target;
				EditNavigationTarget( target );
			}
            else if ( transition.IsOpenUrl )
            {
                var target = (UrlTarget) transition.Target;
                Uri url;

                // Relative or malformed URLs are ignored silently; only absolute URIs are opened.
                if ( Uri.TryCreate( target.Url, UriKind.Absolute, out url ) )
                {
                    url.Open();
                }
            }
            else if ( transition.IsToScene || transition.IsDisconnected )
            {
                // A transition into a root scene is edited as that root scene, so root scenes are
                // always shown outside any transition.
                if ( transition.TargetScene.IsRootScene )
                {
                    EditScene( transition.TargetScene, keyFrame );
                    return;
                }

                // Reload only when a different transition is chosen; for the one already open only
                // the keyframe may change.
                if ( !IsEditingTransition || transition != EditedTransition )
                {
                    if (keyFrame != null)
					{
						_editor.EditTransition(transition, keyFrame);
					}
					else
					{
						_editor.EditTransition( transition );
					}

                    // An explicit edit replaces any saved unload state.
                    _editedStateBeforeUnloaded = EditState.None;
                }
                else if ( keyFrame != null && keyFrame != CurrentKeyFrame )
                {
                    EditKeyFrame(keyFrame, false);
                }
            }
		}

		/// <summary>
		/// Sets the current edited keyframe.
		/// </summary>
		/// <param name="keyFrame">Keyframe to edit. It cannot be <c>null</c>.</param>
		/// <param name="reloadIfAlreadyEditing">Indicates if the scene should be simulated from at the beginning even if the provided
		/// keyframe is the same that is already being edited.</param>
		/// <remarks>
		/// <para>
		/// When navigating to a view selecting the same keyframe as the one being edited the <see cref="CurrentKeyFrame"/> is the first keyframe.
		///  </para>
		/// <para>
		/// Notice that you have full control over the keyframe thanks to <see cref="KeyFrame.OperationAdded"/>,
		/// <see cref="KeyFrame.OperationRemoved"/>
		/// and <see cref="KeyFrame.IsCurrentChanged"/>.
		/// </para>
		/// </remarks>
		public void EditKeyFrame( KeyFrame keyFrame, bool reloadIfAlreadyEditing = false )
		{
			DataContract.NotNull( keyFrame, "keyFrame" );
			DataContract.Requires( keyFrame.Scene == CurrentScene, "keyFrame.Scene == CurrentScene" );

			// Same keyframe without the reload flag does nothing, which keeps repeated clicks from
			// re-running the simulation.
			if ( keyFrame != CurrentKeyFrame || reloadIfAlreadyEditing )
			{
                _Log.Debug("Edit keyframe {0} of state {1}.", keyFrame, keyFrame.Scene);

                // While a transition is open the keyframe is changed through it, so the surface
                // keeps playing that transition's animation.
                if ( IsEditingTransition )
                {
                    _editor.EditTransition(EditedTransition, keyFrame, reloadIfAlreadyEditing ? ReloadOption.Reload : ReloadOption.None );
                }
                else
                {
                    _editor.EditKeyFrame(keyFrame, reloadIfAlreadyEditing ? ReloadOption.Reload : ReloadOption.None );
                }
                
			}
		}
		
		/// <summary>
		/// Sets the current state and keyframe based on a navigation relation.
		/// </summary>
		/// <param name="navigate">Target of a navigation transition.</param>
		public void EditNavigationTarget( NavigateTarget navigate )
        {
            _Log.Debug("Opening navigation target '{0}'", navigate);

			File screen = _services.EnvironmentServices.ActiveProject.GetFile( navigate.Screen );
            
            if ( screen != null )
			{
				string sceneName = navigate.ScreenScene;

                // A screen reference without a scene name opens the screen at its default scene;
                // otherwise the named scene is passed on.
                if ( string.IsNullOrEmpty( sceneName ) )
				{
					_services.EnvironmentServices.OpenAndActivate( screen, delegate( AsyncResult<DataObject> result )
					                                                       	{
					                                                       		// Failure is reported in the async callback, so
					                                                       		// opening may still be pending when this method
					                                                       		// returns.
					                                                       		if ( !result.Succeeded )
					                                                       		{
																					_services.NotificationServices.WarningPopup( SR.StateFlowUnableToOpenSelectedScreen );
					                                                       		}
					                                                       	} );
				}
				else
				{
					_services.EnvironmentServices.OpenAndActivate( screen, delegate(AsyncResult<DataObject> result)
					                                                       	{
					                                                       		if ( !result.Succeeded )
					                                                       		{
																					_services.NotificationServices.WarningPopup( SR.StateFlowUnableToOpenSelectedScreen );
					                                                       		}
					                                                       	},
					                                                       	sceneName );
				}
			}
			else
			{
				_services.NotificationServices.WarningPopup( SR.StateFlowUnableToOpenSelectedScreen );
			}
		}

		#endregion

		#region Update

		/// <summary>
		/// Updates the name of the <see cref="ViewElement"/> considering all scenes and the name list updated.
		/// </summary>
		/// <param name="element">Element whose name has to be modified.</param>
		/// <param name="elementName">New name. It can be <c>null</c> or empty.</param>
		public void UpdateElementName( ViewElement element, string elementName )
		{
            _Log.Debug("Updated element '{0}' name to '{1}'", element, elementName );

			// Skip the transaction when the name does not change, so no empty undo entry is
			// recorded.
			if ( element.Name != elementName )
			{
				_services.ExecuteInsideTransaction( SR.TransactionEditControlName,
																() => UpdateElementNamePrivate( element, elementName ) );
			}
		}

		#endregion

		#region Keyframes

		/// <summary>
		/// Adds a "show animation" chain to the current state view.
		/// </summary>
		/// <param name="durationInMilliseconds">Duration of second keyframe.</param>
		/// <param name="editNewKeyFrame">Indicates whether to change edited keyframe automatically to the new
		/// chain created.</param>
		public KeyFrame AddOpeningAnimation( int durationInMilliseconds = DefaultAnimationGroupDuration, bool editNewKeyFrame = true )
		{
            AnalyticsTracker.Track(AnalyticsTracker.CTimeline, AnalyticsTracker.ACreateOpenAnimation);

			// Only valid on a root scene that has a single keyframe and no opening animation yet;
			// the first keyframe then becomes the starting pose.
			DataContract.Requires( CurrentScene.IsRootScene, "CurrentScene.IsRootScene" );
			DataContract.Requires( CurrentScene.KeyFrames.Count == 1, "CurrentScene.KeyFrames.Count == 1" );
			DataContract.Requires( Design.GetShowOpeningAnimation( View ) == false, "!Design.GetShowOpeningAnimation(View)" );

            _Log.Debug("Added opening animation");

			return _services.ExecuteInsideTransaction( SR.TransactionAddOpeningAnimation,
					() =>
					{
						// The flag is set even on the early-return path below, so an empty first
						// keyframe is itself used as the opening animation.
						Design.SetShowOpeningAnimation( View, true );

						// With no operations yet, the existing keyframe is returned and no second
						// keyframe is added.
						if ( CurrentScene.KeyFrames[ 0 ].Operations.Count == 0 )
						{
							return CurrentScene.KeyFrames[ 0 ];
						}

						// A zero-length first keyframe would give the animation no visible start,
						// so it gets the default 250 ms.
						if ( CurrentScene.KeyFrames[ 0 ].Duration == 0 )
						{
							CurrentScene.KeyFrames[ 0 ].Duration = DefaultAnimationGroupDuration;
						}

                        KeyFrame newKeyframe = _editor.NewKeyFrame(durationInMilliseconds);

						if ( editNewKeyFrame )
						{
							// The switch to the new keyframe is queued through SetNextEditedScene,
							// not done straight away inside the transaction.
							_editor.SetNextEditedScene( EditedTransition, newKeyframe );
						}

						return newKeyframe;
					} );
		}

		/// <summary>
		/// Adds a new create animation.
		/// </summary>
		/// <param name="durationInMilliseconds">Duration of second keyframe.</param>
		/// <param name="editNewKeyFrame">Indicates whether to change edited keyframe automatically to the new
		/// create chain.</param>
		public KeyFrame NewKeyFrame( int durationInMilliseconds = DefaultAnimationGroupDuration, bool editNewKeyFrame = true )
		{
            _Log.Debug("Added new keyframe");
            return _services.ExecuteInsideTransaction(SR.TransactionNewKeyFrame, () =>
                                                                  {
                                                                      // Lengthen only a lone zero-length keyframe: once a
                                                                      // second keyframe exists, the first one needs a real
                                                                      // duration.
                                                                      if (CurrentScene.KeyFrames.Count == 1 &&
                                                                          (CurrentScene.KeyFrames[0].Duration == 0))
                                                                      {
                                                                          CurrentScene.KeyFrames[0].Duration =
                                                                              DefaultAnimationGroupDuration;
                                                                      }

                                                                      KeyFrame newKeyframe =
                                                                          _editor.NewKeyFrame( durationInMilliseconds);

                                                                      if (editNewKeyFrame)
                                                                      {
                                                                          _editor.SetNextEditedScene( EditedTransition,
                                                                                          newKeyframe);
                                                                      }

                                                                      return newKeyframe;
                                                                  });
		}

		/// <summary>
		/// Removes the specified keyframe from the animation that defines the state.
		/// </summary>
		/// <param name="keyFrame">Keyframe to remove.</param>
		public void RemoveKeyFrame( KeyFrame keyFrame )
		{
			// A scene must keep at least one keyframe; EditScene and UpdateInteraction index
			// KeyFrames[0].
			if ( CurrentScene.KeyFrames.Count == 1 )
			{
                _services.NotificationServices.InformPopup( SR.SceneEditorServicesCannotDeleteTheLastKeyFrame );
                return;
			}

            _Log.Debug("Remove keyframe '{0}'", keyFrame);

			// Move the editor off the keyframe before it is deleted. The first keyframe falls
			// forward to the second one; any other falls back one, e.g. removing index 3 selects
			// index 2.
			if ( keyFrame == CurrentKeyFrame )
			{
				// If current animation is deleted, set the previous one as current, being the first one the oldest
				KeyFrame previousKeyFrame;
				int index = CurrentScene.KeyFrames.IndexOf( keyFrame );

				if ( index == 0 )
				{
					previousKeyFrame = CurrentScene.KeyFrames[ 1 ];
				}
				else
				{
					previousKeyFrame = CurrentScene.KeyFrames[ index - 1 ];
				}

				// This switch runs outside the removal transaction, so undoing the removal does
				// not restore the edited keyframe.
				EditKeyFrame( previousKeyFrame );
			}

			// The removal is its own undoable step.
			_services.ExecuteInsideTransaction( SR.TransactionRemoveKeyFrame, () => _editor.RemoveKeyFrame( keyFrame ) );
		}

		#endregion

		#region States

		/// <summary>
		/// Deletes the specified states and all transitions that make use of them based on a transitions
		/// enumerable.
		/// </summary>
		/// <param name="transitions">Change transitions collection.</param>
        /// <param name="deleteChildScenes">Indicates whether child scenes should be deleted.</param>
		public void RemoveScenesAndTransitions( IEnumerable<SceneTransition> transitions, bool deleteChildScenes )
		{
            // Materialize once so the check and the removal see the same set, even when the source
            // enumerable is lazy or changes during removal.
            List<SceneTransition> transitionList = transitions.ToList();

            foreach ( var transition in transitionList )
            {
                if ( transition.IsOwnerTransition )
                {
                    if ( transition.IsForward || transition.IsDisconnected )
                    {
                        // The whole batch is refused, with nothing removed, if any owned forward
                        // or disconnected transition targets the view's default scene.
                        if ( transition.TargetScene == View.DefaultScene )
                        {
                            _services.NotificationServices.InformPopup( SR.SceneEditorServicesCannotRemoveTheLastScene );
                            return;
                        }
                    }
                }
            }

			_services.ExecuteInsideTransaction( SR.TransactionRemoveStates, () => _editor.RemoveSceneAndTransitions( transitionList, deleteChildScenes ) );
		}

		#endregion

		#region Editing Operations

		/// <summary>
		/// Modifies the <see cref="View"/> being edited. The modifications doesn't affect the rest
		/// of scenes or other elements.
		/// </summary>
		/// <param name="transactionName">Name of the transaction.</param>
		/// <param name="action">Action that perform modifications over <see cref="View"/>.</param>
		/// <remarks>
		/// This method represents an expensive operation as is the reload of the design surface.
		/// It is exposed as a possible but expensive operation. Is recommended to use the
		/// other public methods instead of using this one.
		/// </remarks>
        public void EditScreenAndReload( string transactionName, Action<SceneEditor> action )
		{
			// Wraps the action so the editor reloads the surface when this change is undone.
			_services.ExecuteInsideTransaction( transactionName, () => _editor.ReloadOnUndoOperation( action ) );
		}

        /// <summary>
        /// Modifies the <see cref="View"/> being edited. The modifications doesn't affect the rest
        /// of scenes or other elements.
        /// </summary>
        /// <param name="transactionName">Name of the transaction.</param>
        /// <param name="action">Action that perform modifications over <see cref="View"/>.</param>
        /// <remarks>
        /// This method represents an expensive operation as is the reload of the design surface.
        /// It is exposed as a possible but expensive operation. Is recommended to use the
        /// other public methods instead of using this one.
        /// </remarks>
        public void EditScreenAndReload( string transactionName, Action<View> action )
        {
            _services.ExecuteInsideTransaction( transactionName, () => 
                                                                 {
                                                                     _editor.ReloadOnUndoOperation( editor =>
                                                                                                        {
                                                                                                            // Unbind before the action so the surface does not
                                                                                                            // react to each raw change to the view; the reload
                                                                                                            // that follows rebinds it.
                                                                                                            editor.Unbind();
                                                                                                            action( editor.View );
                                                                                                        } );
                                                                 } );
        }

		/// <summary>
		/// Returns the <see cref="ViewElement"/> represented by the transition's name.
		/// </summary>
		/// <param name="transition">Transition having the name reference.</param>
		/// <param name="throwIfNotFound">Indicates whether an exception should be raised if the trigger is not found.</param>
		public ViewElement ResolveTrigger( SceneTransition transition, bool throwIfNotFound = true )
		{
			return _editor.ResolveTrigger( transition, throwIfNotFound: throwIfNotFound );
		}

		/// <summary>
		/// Gets the <see cref="SceneInstance"/> from a <see cref="Scene"/>.
		/// </summary>
		/// <param name="scene">Scene containing the instance to find.</param>
		/// <remarks>
		/// The <see cref="Scene.Id"/> is used to find the <see cref="SceneInstance"/>.
		/// </remarks>
		public SceneInstance GetSceneInstance( Scene scene )
		{
			return SceneGraph.GetSceneInstance( scene );
		}

		/// <summary>
		/// Determines whether <paramref name="sceneBase"/> is the base of the state or one of its ancestors.
		/// </summary>
		/// <param name="sceneBase">State to know if it one of the bases of the state or its ancestors.</param>
		/// <param name="scene">Scene to evaluate.</param>
        public bool IsBaseOf( Scene sceneBase, Scene scene )
		{
			return SceneGraph.IsBaseOf( sceneBase, scene );
		}

		/// <summary>
		/// Determines whether <paramref name="ancestor"/> is the ancestor of the state or one of its descendants.
		/// </summary>
		/// <param name="ancestor">State to know if it one of the ancestors of the state or its descendants.</param>
		/// <param name="scene">Scene to evaluate.</param>
        public bool IsAncestorOf( Scene ancestor, Scene scene )
		{
			return SceneGraph.IsAncestorOf( ancestor, scene );
		}

		/// <summary>
		/// Indicates whether a state is not owned by the transition source scene
		/// </summary>
		/// <param name="transition">Tansition to evaluate.</param>
        public bool IsSharedTransition(SceneTransition transition)
		{
			// Root targets never count as shared; a null target, as on back or close transitions,
			// is never shared either.
			return transition.TargetScene != null && !transition.TargetScene.IsRootScene && !_editor.IsExclusive( transition.TargetScene );
		}

		/// <summary>
		/// Determines if a scene is an orphan, i.e. it is not reachable from the initial state
		/// </summary>
		/// <param name="scene">Scene to evaluate.</param>
        public bool IsOrphan(Scene scene)
		{
            // An orphan is a non-root scene whose incoming transitions are all disconnected; a
            // scene with no incoming transitions is also an orphan, because All is true on an
            // empty sequence.
            return scene.IsRootScene ? false : GetTransitionsTo( scene ).All( t => t.IsDisconnected );
		}

		/// <summary>
		/// Updates a <see cref="SceneTransition"/> that is linked from another state by other transition to be no shared.
		/// </summary>
		/// <param name="transition">Transition to edit.</param>
		/// <remarks>
		/// <para>
		/// When a new transition to an already linked scene is created. That scene is converted to a shared one.
		/// If you call this method the transition parameter will be converted into an exclusive transition
		/// what means that will disconnect the other transitions and duplicate that shared scene.
		/// </para>
		/// <para>
		/// This method can only be used using a non exclusive transition which it's target state is not the
		/// root state.
		/// </para>
		/// </remarks>
		public void MakeExclusive( SceneTransition transition )
		{
            _Log.Debug("Make transition '{0}' exclusive", transition);

            _services.ExecuteInsideTransaction( SR.TransactionMakeExclusive, () => _editor.MakeExclusive( transition.TargetScene ) );
		}

		/// <summary>
		/// Updates a <see cref="SceneTransition"/> that is an exclusive transition
		/// to be shared by different transitions.
		/// </summary>
		/// <param name="transition">Transition to edit.</param>
		/// <remarks>
		/// This method while it convert <c>transition</c> to a shared transition, may also convert other
		/// transitions to point the state pointed by <c>transition</c>, that cases implies that the
		/// original state is removed.
		/// </remarks>
		public void MakeShared( SceneTransition transition )
		{
            _Log.Debug("Make transition '{0}' shared", transition);

            _services.ExecuteInsideTransaction( SR.TransactionMakeShared, () => _editor.MakeShared( transition.TargetScene ) );
		}
        
		/// <summary>
		/// Gets all available events of <paramref name="element"/> that do not have subscribed handlers.
		/// </summary>
		/// <param name="element">Element to evaluate.</param>
		/// <returns>List of available events of <paramref name="element"/>.</returns>
        public IEnumerable<DataEvent> GetUnhandledEvents(ViewElement element)
		{
            // Property-changed and collection-created are infrastructure events and are never
            // offered as triggers.
            IEnumerable<DataEvent> dataEvents = element.GetDataType().GetMembers<DataEvent>(true).Where(m => m != DataObject.PropertyChangedEvent && m != DataObject.CollectionCreatedEvent);

			return dataEvents.Where( dataEvent =>
                    dataEvent.GetMetadata<DesignEventMetadata, bool>( metadata => !metadata.Ignore, false ) &&
					!HasHandler( element, dataEvent, 
                        ( ( dataEvent == Content.SceneAppliedEvent ) ?
                            new SceneCondition( CurrentScene.Id ) :
                            null ) ) );
		}

		/// <summary>
		/// Adds a transition to a new state.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="addToDefaultStateGroup">Indicates if the new scene should be added to state group.</param>
		/// <param name="autoRevertEvent">Event that trigger to go back to the initial state. If equals <c>dataEvent</c>, it creates a toggle state.</param>
        /// <param name="autoRevertDuration">Duration of the auto revert animation.</param>
        /// <param name="baseName">Base name to be used for the default name generated.</param>
		public SceneTransition NewScene( ViewElement trigger, 
                                        DataEvent dataEvent, 
                                        CommandCondition condition,
                                        DataEvent oldDataEvent, 
                                        CommandCondition oldCondition, 
                                        bool addToDefaultStateGroup, 
                                        DataEvent autoRevertEvent, 
                                        int autoRevertDuration,
                                        string baseName = null,
                                        string newTriggerName = null )
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, true, () => AddNew( trigger, dataEvent, condition, autoRevertEvent, autoRevertDuration, addToDefaultStateGroup, baseName ) );
		}
        
		/// <summary>
		/// Adds a transition to an existing state that is a next state in all other transition already defined.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="targetScene">State to connect.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="autoRevertEvent">Event that trigger to go back to the initial state. If equals <c>dataEvent</c>, it creates a toggle state.</param>
        /// <param name="autoRevertDuration">Duration of the auto revert animation.</param>
        public SceneTransition NextScene( ViewElement trigger,
                                          DataEvent dataEvent,
                                          CommandCondition condition,
                                          Scene targetScene,
                                          DataEvent oldDataEvent,
                                          CommandCondition oldCondition,
                                          DataEvent autoRevertEvent,
                                          int autoRevertDuration,
                                          string newTriggerName = null,
                                          bool editTargetScene = true)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNull( targetScene, "targetScene" );
			// NextScene accepts only valid next states; ReparentScene accepts exactly the
			// complement.
			DataContract.Requires( GetCurrentSceneValidNextStates().Contains( targetScene ), "GetCurrentSceneValidNextStates().Contains(targetScene)" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, editTargetScene, () => AddNext( trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration ) );
		}

		/// <summary>
		/// Adds a transition to an existing state that is entirely independent from the state group.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="targetScene">State to connect.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="autoRevertEvent">Event that trigger to go back to the initial state. If equals <c>dataEvent</c>, it creates a toggle state.</param>
        /// <param name="autoRevertDuration">Duration of the auto revert animation.</param>
        public SceneTransition SwitchToScene( ViewElement trigger,
											 DataEvent dataEvent,
											 CommandCondition condition,
											 Scene targetScene,
                                         DataEvent oldDataEvent,
                                         CommandCondition oldCondition,
                                         DataEvent autoRevertEvent,
                                         int autoRevertDuration,
                                         string newTriggerName = null,
                                         bool editTargetScene = true)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNull( dataEvent, "targetScene" );
			DataContract.Requires( View.Scenes.Contains( targetScene ), "View.Scenes.Contains(targetScene)" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, editTargetScene, () => AddSwitchTo( trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration ) );
		}

		/// <summary>
		/// Adds a transition to an existing state that will be used as template for a new state that
		/// is added as a next state.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="targetScene">State to use as template.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="autoRevertEvent">Event that trigger to go back to the initial state. If equals <c>dataEvent</c>, it creates a toggle state.</param>
		/// <param name="autoRevertDuration">Duration of the auto revert animation.</param>
		/// <param name="baseName">Base name to be used for the default name generated.</param>
        public SceneTransition SwitchToAndTweakScene( ViewElement trigger,
						                            DataEvent dataEvent,
						                            CommandCondition condition,
						                            Scene targetScene,
						                            DataEvent oldDataEvent,
						                            CommandCondition oldCondition,
						                            DataEvent autoRevertEvent,
						                            int autoRevertDuration,
						                            string baseName = null,
                                                    string newTriggerName = null,
                                                    bool editTargetScene = true)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNull( dataEvent, "targetScene" );
			DataContract.Requires( View.Scenes.Contains( targetScene ), "View.Scenes.Contains(targetScene)" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, editTargetScene,
								() => AddSwitchToAndTweak( trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration, true, baseName ) );
		}

		/// <summary>
		/// Adds a transition to an existing state that will be used as template for a new state that
		/// is added as a next state and setting the current state as its parent.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="targetScene">State to use as template.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="autoRevertEvent">Event that trigger to go back to the initial state. If equals <c>dataEvent</c>, it creates a toggle state.</param>
		/// <param name="autoRevertDuration">Duration of the auto revert animation.</param>
		/// <param name="baseName">Base name to be used for the default name generated.</param>
        public SceneTransition CopyScene(ViewElement trigger,
                                                DataEvent dataEvent,
                                                CommandCondition condition,
                                                Scene targetScene,
                                                DataEvent oldDataEvent,
                                                CommandCondition oldCondition,
                                                DataEvent autoRevertEvent,
                                                int autoRevertDuration,
                                                string baseName = null,
                                                string newTriggerName = null,
                                                bool editTargetScene = true)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNull( dataEvent, "targetScene" );
			DataContract.Requires( View.Scenes.Contains( targetScene ), "View.Scenes.Contains(targetScene)" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, editTargetScene,
								() => AddNewSceneCopiedFrom( trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration, baseName ) );
		}

		/// <summary>
		/// Adds a new transition that go back to the previous state when event occurs.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
        public SceneTransition Back(ViewElement trigger,
                                          DataEvent dataEvent,
                                          CommandCondition condition,
                                          DataEvent oldDataEvent,
                                          CommandCondition oldCondition,
                                          string newTriggerName = null)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false, () => AddBack( trigger, dataEvent, condition ) );
		}

        /// <summary>
        /// Adds a new transition that close the current view when event occurs.
        /// </summary>
        /// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
        /// <param name="dataEvent">Observed event.</param>
        /// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
        /// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
        /// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
        public SceneTransition Close(ViewElement trigger,
                                          DataEvent dataEvent,
                                          CommandCondition condition,
                                          DataEvent oldDataEvent,
                                          CommandCondition oldCondition,
                                          string newTriggerName = null)
        {
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(dataEvent, "dataEvent");

            return UpdateInteraction(trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false, () => AddClose(trigger, dataEvent, condition));
        }

		/// <summary>
		/// Adds a transition to a state that will go back to a previous state using a reverse animation.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="revertDuration">Reverse animation duration.</param>
		/// <param name="targetScene">State to navigate to.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="editAtSource">Indicates whether the reverse animation should be edited at source state.</param>
		public SceneTransition RevertToScene( ViewElement trigger,
					  DataEvent dataEvent,
					  Scene targetScene,
					  CommandCondition condition,
                      DataEvent oldDataEvent,
                      CommandCondition oldCondition,
					  int revertDuration,
					  bool editAtSource,
                      string newTriggerName = null)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNull( targetScene, "targetScene" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false, () => _editor.AddRevertScene( trigger, dataEvent, condition,
							targetScene, revertDuration ) );
		}

		/// <summary>
		/// Adds a transition that navigate to specified view.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="targetScreen">Target view that will be loaded.</param>
		/// <param name="stateId">Target view state that will be opened, if <c>null</c> uses the default one.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="transitionType">Animation transition between views.</param>
		/// <param name="duration">Transition animation duration.</param>
		/// <param name="direction">Transition animation direction.</param>
		public SceneTransition NavigateToScreen( ViewElement trigger,
							   DataEvent dataEvent,
							   DocRef targetScreen,
							   string stateId,
							   CommandCondition condition,
                               DataEvent oldDataEvent,
                               CommandCondition oldCondition,
							   NavigateTransitionType transitionType,
							   double duration,
                               Direction direction,
                               string newTriggerName = null)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNull( targetScreen, "targetScreen" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false, () => AddNavigate( trigger, dataEvent, condition, targetScreen, stateId, transitionType, duration, direction ) );
		}

		/// <summary>
		/// Adds a transition that open a url specified.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="url">Url that will be opened.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		public SceneTransition OpenUrl( ViewElement trigger,
						   DataEvent dataEvent,
						   string url,
						   CommandCondition condition,
                           DataEvent oldDataEvent,
                           CommandCondition oldCondition,
						   string newTriggerName = null)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNullOrEmpty( url, "url" );

			return UpdateInteraction( trigger, dataEvent, condition, oldDataEvent, oldCondition, newTriggerName, false, () => AddOpenUrl( trigger, dataEvent, condition, url ) );
		}

		/// <summary>
		/// Changes the parent for a given state and then adds a transition that navigate to it.
		/// </summary>
		/// <param name="trigger">Object that will have a <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
		/// <param name="dataEvent">Observed event.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <param name="targetScene">State to reparent and connect.</param>
		/// <param name="oldDataEvent">Event to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="oldCondition">Condition to which the command should subscribe before <paramref name="dataEvent"/></param>
		/// <param name="autoRevertEvent">Event that trigger to go back to the initial state. If equals <c>dataEvent</c>, it creates a toggle state.</param>
		/// <param name="autoRevertDuration">Duration of the auto revert animation.</param>
		public SceneTransition ReparentScene(ViewElement trigger,
											DataEvent dataEvent,
											CommandCondition condition,
											Scene targetScene,
                                            DataEvent oldDataEvent,
                                            CommandCondition oldCondition,
											DataEvent autoRevertEvent,
											int autoRevertDuration,
                                            string newTriggerName = null,
                                            bool editTargetScene = true)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNull( targetScene, "targetScene" );
			DataContract.Requires( !GetCurrentSceneValidNextStates().Contains( targetScene ), "!GetCurrentSceneValidNextStates().Contains(targetScene)" );

			return UpdateInteraction( trigger,
												 dataEvent,
												 condition,
											 oldDataEvent,
											 oldCondition,
                                              newTriggerName,
                                              editTargetScene,
												 () => ReparentSceneAndAddNext( trigger,
																   dataEvent,
																   condition,
																   targetScene,
																   autoRevertEvent,
																   autoRevertDuration ) );
        }

        /// <summary>
        /// Gets all available triggers in a given scene.
        /// </summary>
        /// <param name="scene">Scene to evaluate.</param>
        public IEnumerable<ViewElement> GetSceneTriggers(Scene scene)
        {
            DataContract.NotNull(scene, "scene");

            return SceneGraph.GetSceneTriggers(GetTriggerBindscope, scene);
        }

		/// <summary>
		/// Re-enable an interaction that has been previously disabled.
		/// </summary>
        /// <param name="trigger">Object that has the <see cref="CommandEvent"/> associated to <b>dataEvent</b>.</param>
        /// <param name="dataEvent">Observed event.</param>
		/// <param name="command">Comand to reenable.</param>
		/// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
		/// <returns><c>True</c> if the interaction was enabled.</returns>
		public bool ReenableInteraction(ViewElement trigger, DataEvent dataEvent, Command command, CommandCondition condition)
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );
			DataContract.NotNull( command, "command" );
            
            _Log.Debug("Reenable {0} interaction on {1}.{2}", command, trigger, dataEvent);

			return _services.ExecuteInsideTransaction( SR.TransactionReenableInteraction, () =>
                   _editor.ReenableHandler( trigger, dataEvent, command, condition ) );
		}

		/// <summary>
		/// Removes a transition based on a trigger and event.
		/// </summary>
        /// <param name="trigger">Object that has the <see cref="CommandEvent"/> associated to the 
        /// <b>dataEvent</b>. This is only used to search the <see cref="CommandEvent"/> once the command is found.</param>
        /// <param name="dataEvent">Observed event.</param>
        /// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
        public void RemoveInteraction( ViewElement trigger, DataEvent dataEvent, CommandCondition condition = null )
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );

            _Log.Debug("Remove interaction on {0}.{1}", trigger, dataEvent );

			_services.ExecuteInsideTransaction( SR.TransactionRemoveInteraction, () => _editor.RemoveCommand( trigger, dataEvent, condition ) );
		}

		/// <summary>
		/// Removes all transitions based on a trigger and event in all scenes.
		/// </summary>
        /// <param name="trigger">Object that has the <see cref="CommandEvent"/> associated to the 
        /// <b>dataEvent</b>. This is only used to search the <see cref="CommandEvent"/> once the command is found.</param>
        /// <param name="dataEvent">Observed event.</param>
        /// <param name="condition">Optional command condition that should be fulfilled to notify the event.</param>
        public void RemoveInteractionsEverywhere( ViewElement trigger, DataEvent dataEvent, CommandCondition condition = null )
		{
			DataContract.NotNull( trigger, "trigger" );
			DataContract.NotNull( dataEvent, "dataEvent" );

            _Log.Debug("Remove interaction on {0}.{1} everywhere", trigger, dataEvent );

			_services.ExecuteInsideTransaction( SR.TransactionRemoveInteraction, () => _editor.RemoveTransitions( trigger, dataEvent, condition ) );
		}

		/// <summary>
		/// Removes operations from the current keyframe.
		/// </summary>
		/// <param name="operations">List of operations to be removed.</param>
		/// <param name="onRemoveAction">Action executed when the operations are removed, can be null.</param>
        public void RemoveSceneOperations( IEnumerable<Operation> operations, Action onRemoveAction )
		{
            DataContract.NotNull( operations, "operations" );

			// Only operations that all belong to the edited keyframe may be removed; if even one
			// does not, nothing is removed and a notice is shown.
			if ( operations.All( CurrentKeyFrame.Operations.Contains ) )
			{
				_services.ExecuteInsideTransaction( SR.TransactionRemoveAction,
																() =>
																	{
																		foreach ( Operation operation in operations )
																		{
																			// Operations that are already detached are skipped,
																			// so one already removed does not fail the whole
																			// batch.
																			if ( operation.ParentElement != null )
																			{
                                                                                _Log.Debug("Removing operation '{0}'.", operation);

                                                                                _editor.RemoveOperation( operation );
																			}
																		}

																		if ( onRemoveAction != null )
																		{
																			// Runs inside the same transaction, so its changes
																			// are undone together with the removals.
																			onRemoveAction();
																		}
																	} );
			}
			else
			{
                _Log.Debug("Removing action from an unactive keyframe.");

                _services.NotificationServices.Show( NotificationType.Information,
                                           SR.SceneEditorServicesCanOnlyRemoveOperationsFromActiveKeyFrame,
                                            result =>
                                            {
                                                return;
                                            } );
			}
		}



        /// <summary>
        /// Loads the selected item's default template in the current scene animation.
        /// </summary>
        /// <param name="sharedPart">Shared part whose template is reset.</param>
        public void ResetTemplate( ISharedPart sharedPart )
        {
            _services.ExecuteInsideTransaction( SR.TransactionResetItemTemplate, () => _editor.ResetTemplate( sharedPart ) );
        }

        #endregion

        #region Grouping

		/// <summary>
		/// Sets the base state of a state relative to the respective group root.
		/// </summary>
		/// <param name="scene">State to modify.</param>
		/// <param name="newParent">State to use as a new base.</param>
        public void SetStateRoot( Scene scene, Scene newParent )
		{
			// Skip when the base is unchanged, to avoid an empty undo step.
			if ( scene.BasedOnScene != newParent.Id )
			{
				_services.ExecuteInsideTransaction(
                    SR.TransactionChangeStateRoot, () => _editor.ChangeBasedOnScene( scene, newParent, true ) );
			}
		}

        #endregion

        #region Read and Visitor informative logic

        /// <summary>
        /// Gets the reference name for a view.
        /// </summary>
        public string GetReference( ViewElement sceneElement )
        {
            return _editor.GetReference( sceneElement );
        }

        /// <summary>
        /// Indicates whether a scene object has being added in the current animation of the <see cref="CurrentScene"/> state.
        /// </summary>
        public bool WasAddedInCurrentKeyFrame( DataObject obj )
        {
            return _editor.GetOwner( obj, false ) == CurrentKeyFrame;
        }

		/// <summary>
		/// Determines if object has a <see cref="CommandEvent"/> for <b>dataEvent</b> with the specified condition.
		/// </summary>
		/// <param name="obj">Object to find the command.</param>
		/// <param name="dataEvent">The event to which the command should subscribe.</param>
		/// <param name="condition">The command condition.</param>
        /// <exception cref="Infragistics.Prototypes.Model.Views.Interactions.SceneRepeaterException"/>
		public bool HasHandler( DataObject obj, DataEvent dataEvent, CommandCondition condition )
		{
			return Commands.HasHandler( obj, dataEvent, condition );
		}

        /// <summary>
        /// Gets all available external views that can navigate to from the current one.
        /// </summary>
        public IEnumerable<File> GetCurrentSceneValidNavigateToScreens()
        {
            File editedViewFile = _services.EnvironmentServices.GetContentFile( View );
            var documentServices = _services.DocumentTypeServices.GetDocumentServices( DocumentType.View );

            // New (unsaved) files, the edited screen itself and files of other document types are
            // excluded.
            return _services.EnvironmentServices.ActiveProject.EnumerateFiles( file => !file.IsNew && file != editedViewFile && file.Extension == documentServices.FileExtension.Extension );
        }

        /// <summary>
        /// Gets all the states that can make use of the current state. Only states in the current state group,
        /// except the current one.
        /// </summary>
        public IEnumerable<Scene> GetCurrentSceneValidNextStates()
        {
            return SceneGraph.GetValidNextStates( CurrentScene );
        }

        /// <summary>
        /// Removes all invalid operations in the current scene animation.
        /// </summary>
        public void RemoveInvalidOperationsAtCurrentScene()
        {
            _editor.RemoveInvalidOperations( CurrentScene );
        }

        /// <summary>
        /// Determines whether an invalid operation exists at the <see cref="CurrentScene"/>.
        /// </summary>
        public bool HasCurrentSceneInvalidActions()
        {
            return CurrentScene.Operations.Any( op => op.IsInvalid );
        }

        /// <summary>
        /// Removes all invalid transitions from the current state.
        /// </summary>
        public void RemoveInvalidTransitions(ViewElement element)
        {
            _editor.RemoveInvalidTransitions(element);
        }

        /// <summary>
        /// Gets the state based on its Id.
        /// </summary>
        public Scene GetScene( string sceneId, bool throwIfNotFound = true )
        {
            return SceneGraph.GetScene( sceneId, throwIfNotFound );
        }

        /// <summary>
        /// Gets all transitions with an exclusive state as its target.
        /// </summary>
        public IEnumerable<SceneTransition> GetActiveTransitions()
        {
            return _editor.GetActiveTransitions();
        }

		/// <summary>
		/// Gets all transitions with an exclusive state as its target for a given element.
		/// </summary>
		/// <param name="element">Element to search for transitions.</param>
		public IEnumerable<SceneTransition> GetActiveTransitions( ViewElement element )
		{
            return _editor.GetActiveTransitions( element );
		}

        /// <summary>
        /// Gets the transition which triggers and event and has the specified condition.
        /// </summary>
        /// <remarks>
        /// Only active transitions are considered. Transitions using disconnected states are not considered as active ones.
        /// </remarks>
        public SceneTransition GetActiveTransition( ViewElement element, DataEvent dataEvent, CommandCondition condition )
        {
            return _editor.GetActiveTransitions( element ).FirstOrDefault( t => t.DataEvent == dataEvent && t.MatchesCondition( condition ) );
        }

		/// <summary>
		/// Gets all the disabled transitions for a given <see cref="ViewElement"/>.
		/// </summary>
		/// <param name="trigger">Trigger to evaluates.</param>
        public IEnumerable<SceneTransition> GetDisabledTransitions(ViewElement trigger)
		{
			return _editor.GetDisabledTransitions( trigger );
		}

		/// <summary>
		/// Gets a transition based on the source scene, trigger and event.
		/// </summary>
		/// <param name="source">Source state.</param>
		/// <param name="trigger">Trigger name.</param>
		/// <param name="eventName">Event name.</param>
		/// <param name="condition">Command condition that must be fulfilled to trigger the transition.</param>
		/// <returns>The transition that satisfies the conditions, or <c>null</c> if such a transition doesn't exists.</returns>
        public SceneTransition GetTransition(Scene source, string trigger, string eventName, CommandCondition condition)
        {
            return SceneGraph.GetTransition(source, trigger, eventName, condition);
        }

        /// <summary>
        /// Gets all transitions with a source state specified.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitionsFrom(Scene sourceScene)
		{
			return SceneGraph.GetTransitionsFrom( sourceScene );
		}

		/// <summary>
		/// Gets the transition assigned when current scene is applied.
		/// </summary>
        public SceneTransition GetCurrentOnLoadTransition()
		{
			SceneCondition condition = new SceneCondition(CurrentScene.Id);

			// Goes through the service instance that _services exposes instead of this object, so
			// it is only equivalent when that is this instance.
			return _services.SceneEditorServices.GetTransitionsFrom(
                CurrentScene ).FirstOrDefault(
                    t => t.DataEvent == Content.SceneAppliedEvent && 
                        t.MatchesCondition( condition ) );
		}

		/// <summary>
		/// Indicates whether a transition is the one defined on current scene.
		/// </summary>
        /// <remarks>
        /// This method also takes care of old on load condition of <see cref="PredefinedCondition.SceneApplied"/>
        /// and new condition of <see cref="SceneCondition"/>.
        /// </remarks>
        public bool IsCurrentOnLoadTransition(SceneTransition transition)
		{
			return transition.DataEvent == Content.SceneAppliedEvent && transition.MatchesCondition( new SceneCondition( CurrentScene.Id ) );
		}

		/// <summary>
		/// Gets the default name for a disconnected state.
		/// </summary>
		public string GetDefaultDisconnectedSceneName()
		{
			return _editor.GetDefaultDisconnectedSceneName();
		}

		/// <summary>
		/// Gets a default name for a state. The name will not be included as a
		/// scene name.
		/// </summary>
		/// <param name="sourceScene">Source state of the scene.</param>
		/// <param name="dataEvent">Event name.</param>
		/// <param name="trigger">Source trigger name.</param>
        /// <param name="triggerName">Name of the trigger.</param>
		/// <returns>Default name.</returns>
        public string GetDefaultSceneName( Scene sourceScene, DataEvent dataEvent, ViewElement trigger, string triggerName )
		{
			return _editor.GetDefaultSceneName( sourceScene, dataEvent, trigger, triggerName );
		}

        /// <summary>
        /// Gets incoming transitions to a given state based on the source state.
        /// </summary>
        /// <param name="targetScene">Target state.</param>
        /// <returns>List of incoming transitions or empty if there are no incoming transitions.</returns>
        public IEnumerable<SceneTransition> GetTransitionsTo( Scene targetScene )
        {
            return SceneGraph.GetTransitionsTo( targetScene );
        }

		/// <summary>
		/// Gets the transitions between states.
		/// </summary>
		/// <returns>List of transitions between states.</returns>
        public IEnumerable<SceneTransition> GetTransitions()
		{
			return _editor.GetTransitions();
		}

		/// <summary>
		/// Gets the transition with the specified element, event and condition.
		/// </summary>
		/// <param name="sceneTrigger">Item that will have a command.</param>
		/// <param name="dataEvent">Event of the transition.</param>
		/// <param name="condition">Command condition of the transition.</param>
		/// <returns>List of transitions with the specified element and event if found or an empty list if not.</returns>
        public IEnumerable<SceneTransition> GetTransitions(ViewElement sceneTrigger, DataEvent dataEvent, CommandCondition condition )
		{
			return _editor.GetTransitions( sceneTrigger, dataEvent, condition );
		}

		/// <summary>
		/// Determines whether an event allows conditions.
		/// </summary>
		/// <param name="dataEvent">Event to determine.</param>
        public bool IsConditionalEvent( DataEvent dataEvent )
		{
		    // Events are matched by name, so any event named KeyDown or ZoomChanged counts,
		    // whatever type declares it.
		    return ( dataEvent.Name == "KeyDown" ) ||
		           ( dataEvent.Name == "ZoomChanged" ) ||
                   ( dataEvent == Content.SceneAppliedEvent );
		}

        /// <summary>
        /// Evaluates whether an operation captures the action the transition captures as well or not.
        /// </summary>
        /// <remarks>
        /// For example if a scene transition has a <c>Storyboard</c> as target it means it is capturing the event,
        /// but an operation that toggles the visibility of a <c>Control</c> does not.
        /// </remarks>
        public bool IsOperationOverEvent(Operation operation)
        {
            return _editor.IsOperationOverEvent( operation );
        }

        /// <summary>
        /// Indicates whether an operation is invalid.
        /// </summary>
        public bool IsInvalid(Operation operation)
        {
			return _editor.IsInvalid( operation );
        }

        /// <summary>
        /// Gets the scene's editor representation of an scene object.
        /// </summary>
        public T ToViewObject<T>( T sceneObject, bool throwIfNotFound = true ) where T : DataObject
        {
            return _editor.ToViewObject( sceneObject, throwIfNotFound );
        }

        /// <summary>
        /// Gets the scene's editor object with the specified id.
        /// </summary>
		public ViewElement ToViewObject( string id, bool throwIfNotFound = true )
        {
            return _editor.ToViewObject( id, throwIfNotFound );
        }

        /// <summary>
        /// Gets the scene instance representation of an scene object.
        /// </summary>
        public T ToSceneObject<T>( T viewObject, bool throwIfNotFound = true ) where T : DataObject
        {
            return _editor.ToSceneObject( viewObject, throwIfNotFound );
        }

        /// <summary>
        /// Gets the scene instance object with the specified id.
        /// </summary>
		public ViewElement ToSceneObject( string id, bool throwIfNotFound = true )
        {
            return _editor.ToSceneObject( id, throwIfNotFound );
        }

        /// <summary>
        /// Sets the <see cref="SceneTransition.AutoRevertEvent"/> property.
        /// </summary>
        /// <remarks>
        /// The method will throw an exception if it is invoked when the transition has a state as its target.
        /// </remarks>
        public void SetAutoRevertEvent( Command command, DataEvent autoRevertEvent )
        {
            _services.ExecuteInsideTransaction( SR.TransactionChangeToggleOption, () => _editor.SetAutoRevertEvent( command, autoRevertEvent ) );
        }

        /// <summary>
        /// Performs an update in a scene object and mirror the change if necessary.
        /// </summary>
        /// <remarks>
        /// This method takes care not to perform mirror updates when a transition has the selected state as its target.
        /// </remarks>
        public void UpdateViewObject<T>( T sceneObject, Action<T> updateAction, Func<T,T,bool> updateSceneObject = null, bool throwIfSceneObjectNotFound = true ) where T : DataObject
        {
            _editor.UpdateViewObject( sceneObject, updateAction, updateSceneObject, throwIfSceneObjectNotFound );
        }

		/// <summary>
		/// Gets the state owning the specified scene object.
		/// </summary>
        public Scene GetOwnerScene( DataObject sceneObject )
		{
            // Looks the keyframe up in its throwing form, so an object without an owner throws
            // here instead of returning null.
            return this.GetOwnerKeyFrame( sceneObject ).Scene;
		}
		
		/// <summary>
		/// Returns the keyframe owning the specified state
		/// </summary>
		/// <param name="sceneObject">The object inside the keyframe</param>
		/// <param name="throwIfNotFound">Indicates whether a <see cref="SceneRepeaterException"/> should be raised when the object is not found.</param>
        public KeyFrame GetOwnerKeyFrame( DataObject sceneObject, bool throwIfNotFound = true )
        {
			return _editor.GetOwner( sceneObject, throwIfNotFound );
        }

        /// <summary>
        /// Gets all the scene in the state graph that contain as parent a 
        /// repeater item with the invalid operations specified.
        /// </summary>
        public IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> GetRepeatersWithWrongOperations()
        {
            return _editor.ScenesGraph.InvalidTemplateOperations;
        }

        /// <summary>
        /// Releases all registered handlers from the view.
        /// </summary>
		public void Dispose()
		{
            // Dispose may run before Initialize, in which case there is no editor to unbind.
            if ( _editor != null )
            {
                _editor.Unbind();
            }
		}

        #endregion

        #region Private

		internal void Initialize()
		{
            // The editor is created here, not in the constructor, so every member that reads
            // _editor or SceneGraph fails until Initialize has run.
            OpenAndValidateDocument( _services, _viewDocument, out _editor );
            // Attaching the tracker right after the editor exists means every later change made
            // through the editor is seen by it.
            TriggerNameToSceneTracker.Attach( _editor );
            // Give the scene view the same document id as the edited view, so references resolved
            // against the scene view point at the same document.
            DocRef.SetDocumentId( _editor.SceneView, DocRef.GetDocumentId( _editor.View ) );

            // Clear selection before swapping model roots so nothing stays selected from the
            // content being removed.
            _services.SelectionServices.UnselectAll();

            // Replace any previously active content root with the scene view content, so the model
            // services hold one root for this surface instead of two.
            if ( _services.LayerManager.ActiveContent != null )
            {
                _services.ModelServices.RemoveModelRoot( _services.LayerManager.ActiveContent );
            }

            _services.ModelServices.AddAsModelRoot( _editor.SceneView.Content );
			// Surface events are subscribed last, after the editor and model roots exist, because
			// both handlers read the editor state.
			_services.Surface.Unloaded += OnSurfaceUnloaded;
			_services.Surface.Loaded += OnSurfaceLoaded;
		}

        private void UpdateElementNamePrivate( ViewElement element, string newElementName )
		{
			_editor.UpdateElementName( element, newElementName );
		}

        /// <summary>
        /// Builds the scene graph for the document, repairing the document once if the graph
        /// rejects it, and then wraps the graph in an editor with undo support.
        /// </summary>
        private void OpenAndValidateDocument( ViewDesignerServices services, DataDocument view, out SceneEditor editor )
        {
            SceneGraph sceneGraph;
            // One undo manager is shared by the first and the retried graph and by the editor, so
            // all of their changes go to the same undo/redo history.
            UndoRedoServicesDataUndoManager undoManager = new UndoRedoServicesDataUndoManager( _services.UndoRedoServices );
            
            try
            {
                sceneGraph = new SceneGraph( view, undoManager );
            }
            catch ( InvalidViewDocumentException ex )
            {
                _Log.Debug( ex, "Fixing document" );

                // Fix document if the error is caused by the DataDocument validation
                DocumentFixer fixer = new DocumentFixer();
                // The fixer writes its errors and warnings into FixReport; this is the only place
                // the report is filled, so it stays empty when the document loads without an
                // InvalidViewDocumentException.
                DocumentFixResult result = fixer.Fix( (View) view.RootObject, FixReport );

                // An aborted fix leaves the document unusable, so the original failure is rethrown
                // wrapped and editor is set to null before leaving.
                if ( result.FixResult == FixResult.Aborted )
                {
                    editor = null;

                    throw new InvalidViewDocumentException( ex );
                }

                // Once fix, try to get the scene's graph again
                try
                {
                    // Second and last attempt; any failure now, of whatever type, is reported as
                    // an invalid document rather than retried.
                    sceneGraph = new SceneGraph( view, undoManager );
                }
                catch ( Exception ioe )
                {
                    throw new InvalidViewDocumentException( ioe );
                }

                // The repaired document differs from the file on disk, so it is marked modified
                // and the user will be asked to save the repair.
                services.EnvironmentServices.MarkAsModified(
                    services.EnvironmentServices.GetContentFile(view.RootObject) );
            }

            editor = SceneEditor.WithUndoSupport( view, 
                                                  DataTransactions.GetTransactionManager( view.RootObject ),
                                                  undoManager,
                                                  sceneGraph, 
                                                  _services.CreateDesignerHost );
            
        }

        /// <summary>
        /// Shared body of all the interaction-adding methods: optionally renames the trigger,
        /// replaces any interaction on the old event and condition, runs the given creator, and
        /// returns the resulting transition from the current scene, or null when none is found.
        /// </summary>
        private SceneTransition UpdateInteraction( ViewElement trigger, DataEvent dataEvent, CommandCondition newCondition, DataEvent oldDataEvent, CommandCondition oldCondition, string newTriggerName, bool editTargetScene, Action createInteraction )
		{
			SceneTransition newOrUpdatedTransition = _services.ExecuteInsideTransaction( SR.TransactionAddInteraction, () =>
								{
									// Rename first, inside the same transaction, so the new
									// command and the lookups below see the trigger under its new
									// name and one undo reverts both.
									if ( !string.IsNullOrWhiteSpace( newTriggerName ) && newTriggerName != trigger.Name )
									{
										UpdateElementNamePrivate( trigger, newTriggerName );
									}

                                    // The old transition is looked up before its command is
                                    // removed, because it is needed afterwards to carry its data
                                    // over to the replacement.
                                    SceneTransition oldTransition = oldDataEvent != null ? GetTransition( trigger, oldDataEvent, oldCondition ) : null;

									if ( oldTransition != null )
									{
										// Removing the old command before creating the new one
										// lets a new interaction reuse the same event and
										// condition without two handlers competing for it.
										_editor.RemoveCommand( trigger, oldDataEvent, oldCondition );
									}

                                    createInteraction();
									// Runs even when there was no old transition; null is passed
									// through in that case.
									_editor.UpdateReplacedCommand( trigger, dataEvent, newCondition, oldTransition );
									// Flush before the lookup so the graph already holds the
									// transition that createInteraction just added.
									_editor.Flush();
                                    SceneTransition newTransition = GetTransition( trigger, dataEvent, newCondition );

									// If the creator produced no transition from the current scene
									// for this event, the method returns null, and the edit step
									// after the transaction is skipped.
									if ( newTransition == null )
									{
										return null;
									}

									if ( oldTransition != null )
									{
										// Keep the original creation stamp so that replacing an
										// interaction does not make it look newly created.
										newTransition.Command.Created = oldTransition.Command.Created;
									}

									// Scene targets are switched to inside the transaction, at
									// their first keyframe, via the editor's next-edited
									// mechanism.
									if ( editTargetScene && newTransition.IsToScene )
									{
										_editor.SetNextEditedScene( newTransition, newTransition.TargetScene.KeyFrames[ 0 ] );
									}

									return newTransition;
								} );

			// Targets that are not scenes are opened only after the transaction has committed,
			// through EditTransition, which may navigate to another screen or open a URL.
			if ( editTargetScene && newOrUpdatedTransition != null && !newOrUpdatedTransition.IsToScene )
			{
				EditTransition( newOrUpdatedTransition );
			}

			return newOrUpdatedTransition;
		}

        private void AddNew( ViewElement trigger, DataEvent dataEvent, CommandCondition condition, DataEvent autoRevertEvent, int autoRevertDuration, bool addToDefaultStateGroup, string baseName )
		{
			AnalyticsTracker.Track( AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateNewState );

            _Log.Debug("Add transition NEW on {0}.{1} (condition {2})", trigger, dataEvent, condition);
			
            _editor.AddNewScene( trigger, dataEvent, condition, autoRevertEvent, autoRevertDuration, baseName, addToDefaultStateGroup );
        }

		private void AddNext( ViewElement trigger, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevertEvent, int autoRevertDuration )
		{
            _Log.Debug("Add transition NEXT to {0} on {1}.{2} (condition {3})", targetScene, trigger, dataEvent, condition);

            _editor.AddNextScene( trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration );
        }

		private void AddSwitchToAndTweak( ViewElement trigger, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevertEvent, int autoRevertDuration, bool addToDefaultStateGroup, string baseName )
        {
            _Log.Debug("Add transition SWITCH TO AND TWEAK {0} on {1}.{2} (condition: {3})", targetScene, trigger, dataEvent, condition);

            _editor.AddSwitchToAndTweakScene( trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration, baseName, addToDefaultStateGroup );
		}

		private void AddSwitchTo( ViewElement trigger, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevertEvent, int autoRevertDuration )
		{
			AnalyticsTracker.Track( AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateSwitchTo );

            _Log.Debug("Add transition SWITCH TO {0} on {1}.{2} (condition: {3})", targetScene, trigger, dataEvent, condition);

            _editor.AddSwitchToScene( trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration );
		}

        private void AddNewSceneCopiedFrom( ViewElement target, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevert, int autoRevertDuration, string baseName )
		{
            _Log.Debug("Add transition NEXT FROM COPY based on {0} on {1}.{2} (condition: {3})", targetScene, target, dataEvent, condition);
            
            _editor.AddNewSceneCopiedFrom( target, dataEvent, condition, targetScene, autoRevert, autoRevertDuration, baseName, true );
		}

        private void AddClose(ViewElement trigger, DataEvent dataEvent, CommandCondition condition)
        {
            _Log.Debug("Add transition CLOSE on {0}.{1} (condition {2})", trigger, dataEvent, condition);

            _editor.AddClose(trigger, dataEvent, condition);
        }

        private void AddNavigate( ViewElement trigger, DataEvent dataEvent, CommandCondition condition, DocRef targetScreen, string scene, NavigateTransitionType transitionType, double duration, Direction direction )
		{
			AnalyticsTracker.Track( AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateNav );

            _Log.Debug("Add transition NAVIGATE on {0}.{1} (condition {2}) to {3}#{4}", trigger, dataEvent, condition, targetScreen, scene, transitionType, duration, direction);

            _editor.AddNavigateToScreen( trigger, dataEvent, condition, targetScreen, scene, transitionType, duration, direction );
		}

		private void AddOpenUrl( ViewElement trigger, DataEvent dataEvent, CommandCondition condition, string url )
		{
			AnalyticsTracker.Track( AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateURL );

            _Log.Debug("Add transition OPEN_URL on {0}.{1} (condition {2}) to {3}", trigger, dataEvent, condition, url );

            _editor.AddOpenUrl( trigger, dataEvent, condition, url );
		}

        private void AddBack(ViewElement trigger, DataEvent dataEvent, CommandCondition condition)
		{
			AnalyticsTracker.Track( AnalyticsTracker.CScreenInteractions, AnalyticsTracker.ACreateBack );

            _Log.Debug("Add transition BACK on {0}.{1} (condition {2})", trigger, dataEvent, condition );

            _editor.AddBack( trigger, dataEvent, condition );
        }

		/// <summary>
		/// The reparent has to come before AddNextScene: NextScene requires its target among the
		/// valid next states, and ReparentScene's precondition says this target is not one of them
		/// yet.
		/// </summary>
		private void ReparentSceneAndAddNext( ViewElement trigger, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevertEvent, int autoRevertDuration )
        {
            // Looked up without throwing, so a log line is still written when the previous parent
            // cannot be found.
            _Log.Debug("Reparent scene {0} from {1} and set NEXT on {2}.{3} (condition {4})", targetScene, GetScene( targetScene.BasedOnScene, false ), trigger, dataEvent, condition );
                
            _editor.ChangeBasedOnScene( targetScene, CurrentScene, false );
            _editor.AddNextScene( trigger, dataEvent, condition, targetScene, autoRevertEvent, autoRevertDuration );
        }

		private SceneTransition GetTransition( ViewElement trigger, DataEvent dataEvent, CommandCondition condition )
		{
            return _editor.GetTransition( CurrentScene, trigger, dataEvent, condition );
        }

		/// <summary>
		/// Resolves the bind scope used to enumerate triggers; returns null when the element has no
		/// scene counterpart, and for a shared control with an instance it uses the instance's
		/// scope instead of the control's.
		/// </summary>
		private IBindScope GetTriggerBindscope( ViewElement root )
		{
            root = ToSceneObject(root, false);

            if (root == null)
            {
                return null;
            }

			SharedControl control = root as SharedControl;

			if ( control != null && control.Instance != null )
			{
				return DataBindingResolver.GetBindScope( control.Instance, true );
			}

			return DataBindingResolver.GetBindScope( root, true );
        }

        /// <summary>
        /// Walks ParentScene links upwards until a root scene is reached; every scene that is not a
        /// root must have a resolvable parent, because GetScene is called in its throwing form
        /// here.
        /// </summary>
        private Scene GetRootScene( Scene scene )
		{
			while ( !scene.IsRootScene )
			{
				scene = GetScene( scene.ParentScene );
			}

			return scene;
		}

        private void OnSurfaceUnloaded( object sender, EventArgs e )
        {
            // Snapshot what is being edited when the surface unloads so OnSurfaceLoaded can
            // restore it; the field is reset to EditState.None each time an edit call switches
            // scene or transition, so a later load only restores a snapshot that no newer edit has
            // replaced.
            _editedStateBeforeUnloaded = new EditState( EditedTransition, CurrentKeyFrame );
        }

        private void OnSurfaceLoaded( object sender, EventArgs e )
        {
            // Nothing to restore when no unload snapshot exists or an edit after the unload has
            // reset it to None.
            if ( !_editedStateBeforeUnloaded.IsNone )
            {
                // A snapshot taken while a transition was edited must be restored through
                // EditTransition; EditScene on a non-root target would pick the first incoming
                // transition instead, which may not be the one the user had open.
                if ( _editedStateBeforeUnloaded.IsEditingTransition )
                {
                    EditTransition( _editedStateBeforeUnloaded.Transition, _editedStateBeforeUnloaded.KeyFrame );
                }
                else
                {
                    // With no transition, the scene is taken from the saved keyframe, so this
                    // branch relies on the keyframe being set whenever the transition is null.
                    EditScene( _editedStateBeforeUnloaded.KeyFrame.Scene,  _editedStateBeforeUnloaded.KeyFrame );
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Event raised when <see cref="CurrentKeyFrame"/> changes.
        /// </summary>
        public event EventHandler<SceneEditorEventArgs> EditedStateChanged
        {
            // These events forward to the editor and graph, so subscribing before Initialize
            // fails; handlers stay attached to the editor, not to this object.
            add { _editor.KeyFrameChanged += value; }
            remove { _editor.KeyFrameChanged -= value; }
        }

        /// <summary>
        /// Event raised when <see cref="CurrentKeyFrame"/> is going to be changed.
        /// </summary>
        public event EventHandler<SceneEditorEventArgs> BeforeEditedStateChange
        {
            add { _editor.BeforeKeyFrameChange += value; }
            remove { _editor.BeforeKeyFrameChange -= value; }
        }

        /// <summary>
        /// This event is triggered when a transition between the states was added
        /// </summary>
        public event EventHandler<SceneTransitionEventArgs> TransitionAdded
        {
            add { SceneGraph.TransitionAdded += value; }
            remove { SceneGraph.TransitionAdded -= value; }
        }

        /// <summary>
        /// This event is triggered when a transition between the states was removed
        /// </summary>
        public event EventHandler<SceneTransitionEventArgs> TransitionRemoved
        {
            add { SceneGraph.TransitionRemoved += value; }
            remove { SceneGraph.TransitionRemoved -= value; }
        }

        /// <summary>
        /// This event is triggered when a scene was added
        /// </summary>
        public event EventHandler<SceneGraphEventArgs> SceneAdded
        {
            add { SceneGraph.SceneAdded += value; }
            remove { SceneGraph.SceneAdded -= value; }
        }

        /// <summary>
        /// This event is triggered when a state instance was removed
        /// </summary>
        public event EventHandler<SceneGraphEventArgs> SceneRemoved
        {
            add { SceneGraph.SceneRemoved += value; }
            remove { SceneGraph.SceneRemoved -= value; }
        }

        /// <summary>
        /// This event is raised when an <see cref="Operation"/> has been added.
        /// </summary>
        public event EventHandler<KeyFrameChangedEventArgs> OperationAdded
        {
            add { SceneGraph.OperationAdded += value; }
            remove { SceneGraph.OperationAdded -= value; }
        }

        /// <summary>
        /// This event is raised when an <see cref="Operation"/> has been removed.
        /// </summary>
        public event EventHandler<KeyFrameChangedEventArgs> OperationRemoved
        {
            add { SceneGraph.OperationRemoved += value; }
            remove { SceneGraph.OperationRemoved -= value; }
        }

        /// <summary>
        /// This event is triggered when a keyframe has been added.
        /// </summary>
        public event EventHandler<KeyFrameEventArgs> KeyFrameAdded
        {
            add { SceneGraph.KeyFrameAdded += value; }
            remove { SceneGraph.KeyFrameAdded -= value; }
        }

        /// <summary>
        /// This event is triggered when a keyframe has been removed.
        /// </summary>
        public event EventHandler<KeyFrameEventArgs> KeyFrameRemoved
        {
            add { SceneGraph.KeyFrameRemoved += value; }
            remove { SceneGraph.KeyFrameRemoved -= value; }
        }

		#endregion

        #endregion

		private static readonly ILog _Log = LogFactory.GetLogger( typeof( SceneEditorServices ) );

        #region Internal Types

        private struct EditState
        {
            private readonly SceneTransition _transition;
            private readonly KeyFrame _keyFrame;

            public EditState( SceneTransition transition, KeyFrame keyFrame )
            {
                this._transition = transition;
                this._keyFrame = keyFrame;
            }

            /// <summary>
            /// Both fields null marks "nothing saved"; a snapshot taken with no keyframe also reads
            /// as None.
            /// </summary>
            public static readonly EditState None = new EditState( null, null );

            public bool IsNone
            {
                get { return this._keyFrame == null && this._transition == null; }
            }

            public bool IsEditingTransition
            {
                get { return this._transition != null; }
            }

            public SceneTransition Transition
            {
                get { return this._transition; }
            }

            public KeyFrame KeyFrame
            {
                get { return this._keyFrame; }
            }

            public override string ToString()
            {
                return this._keyFrame != null ? this._keyFrame.Id : "None";
            }
        }

        #endregion
    }
}
