/*
 * Keeps a state editor's timeline and animation-group list in step with the scene editor,
 * selection and undo/redo services. OnBind subscribes to the timeline's and the services' events,
 * builds the timeline data and fills it from the current scene; OnUnbind detaches them and clears
 * everything. Operation and transition adds and removes are gathered into four pending sets and
 * applied to the timeline data when a transaction ends, while key frame adds and removes update
 * the group list at once. Selection flows both ways between the timeline and the selection
 * services, and a flag stops changes made by this class from echoing back. A nested key frame
 * monitor acts only while a timeline drag transaction is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Services.Analytics;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	/// <summary>
	/// Drives the base view model's animation groups, flags and commands from the scene editor
	/// services; it must be bound before service events are handled and unbound to detach them.
	/// </summary>
	public class StatePhaseEditorBoundViewModel : StatePhaseEditorViewModel
	{
		#region Private fields

		private readonly ViewDesignerServices _services;
		private readonly StatePhaseEditor _editor;

		/// <summary>
		/// Pending operation changes held until the transaction ends; each add or remove handler
		/// first tries to take the item out of the opposite set, so an operation added and then
		/// removed in one transaction lands in neither.
		/// </summary>
		private readonly HashSet<Operation> _addedOperations;
		private readonly HashSet<Operation> _removedOperations;
		/// <summary>
		/// Same pending scheme for transitions, drained in OnTransactionEnded, which only uses them
		/// to decide whether the on-load transition display needs a refresh.
		/// </summary>
		private readonly HashSet<SceneTransition> _removedTransitions;
		private readonly HashSet<SceneTransition> _addedTransitions;
		/// <summary>
		/// Created here but only attached in OnBind; its IsEnabled reads _timelineTransaction, so
		/// it acts only between StartChange and EndChange.
		/// </summary>
		private readonly SceneEditorServicesKeyFrameMonitor _keyFrameMonitor;

		/// <summary>
		/// Created in OnBind, so it is null until the first bind; only ClearTimeline checks for
		/// null, and every other method that uses it assumes it exists.
		/// </summary>
		private TimelineScenesData _timelineScenesData;
		/// <summary>
		/// Open between StartChange and EndChange, null otherwise.
		/// </summary>
		private IDataTransaction _timelineTransaction;
		/// <summary>
		/// True while this class changes the timeline or the selection itself, so
		/// OnSelectedControlsCollectionChanged ignores the timeline events that result instead of
		/// pushing them back into the selection services.
		/// </summary>
		private bool _disableTimelineToSelectionSync;

		#endregion // Private fields

		#region Constructor

		public StatePhaseEditorBoundViewModel( ViewDesignerServices services, StatePhaseEditor editor )
		{
			_services = services;
			_editor = editor;
			_removedTransitions = new HashSet<SceneTransition>();
			_addedTransitions = new HashSet<SceneTransition>();
			_addedOperations = new HashSet<Operation>();
			_removedOperations = new HashSet<Operation>();
			_keyFrameMonitor = new SceneEditorServicesKeyFrameMonitor( this, _services.SceneEditorServices, editor.Timeline );

			AddAnimationGroup += new DelegateCommand( OnAddAnimationGroup );
			AddOnLoadTransition += new DelegateCommand( OnAddOnLoadTransition );
			CloseAddOnLoadTransition += new DelegateCommand( OnCloseAddOnLoadTransition );

			RemoveOnLoadTransition += new DelegateCommand( OnRemoveOnLoadTransition );
			EditOnLoadTransition += new DelegateCommand( OnEditOnLoadTransition );
			CloseEditOnLoadTransition += new DelegateCommand( OnCloseEditOnLoadTransition );

			OpenOnLoadTransition += new DelegateCommand( OnOpenOnLoadTransition );

			StartChange += new DelegateCommand( OnStartChange );
			EndChange += new DelegateCommand( OnEndChange );

			DeleteAction += new DelegateCommand( OnDeleteAction );

			PreviewFromCurrentState += new DelegateCommand( OnPreviewFromPreviousState );

			ConfigureContextMenu += new DelegateCommand( OnConfigureContextMenu );
			AnimationGroupListKeyDown += new DelegateCommand<KeyEventArgs>( OnAnimationGroupListKeyDown );
			TimelineKeyDown += new DelegateCommand<KeyEventArgs>( OnTimelineKeyDown );

			SelectionAllActionsFromGroup += new DelegateCommand<AnimationGroupViewModel>( OnSelectAllActionsFromGroup );
			ClearSelection += new DelegateCommand( OnClearSelection );

			// These view models read the command properties after the handlers above are attached,
			// so they receive the configured commands; moving this above the wiring would change
			// that.
			AddToTimelineViewModel = new AddToTimelineViewModel
			{
				AddAnimationGroup = AddAnimationGroup,
				AddOnLoadTransition = AddOnLoadTransition,
			};
			AddToTimelineMenuViewModel = new ItemsMenuViewModel()
				.Add( SR.AddToTimelinePopupAddAnimationSegment, AddAnimationGroup )
				.Add( SR.AddToTimelinePopupAddTransition, AddOnLoadTransition );

			EditTimelineInteractionMenuViewModel = new ItemsMenuViewModel()
				.Add( SR.EndTimelineInteractionEditMenuOpenOption, OpenOnLoadTransition )
				.Add( SR.EndTimelineInteractionEditMenuEditOption, EditOnLoadTransition )
				.Add( SR.EndTimelineInteractionEditMenuRemoveOption, RemoveOnLoadTransition );
			RemoveInvalidActions += new DelegateCommand( OnRemoveInvalidActions );

			// Subscribed here rather than in OnBind and not removed in OnUnbind, so the preview
			// tooltip keeps following state changes while unbound.
			Services.SceneEditorServices.EditedStateChanged += SceneEditorServicesEditedStateChanged;
			PreviewTooltip = SR.TimelinePreviewFromHere;
		}

		#endregion // Constructor

		#region Overrides

		/// <summary>
		/// Computed on demand from the scene services; nothing signals a change by itself, so
		/// UpdateTimeline and OnRemoveInvalidActions raise the notification for it.
		/// </summary>
		public override bool HasInvalidActions
		{
			get { return _services.SceneEditorServices.HasCurrentSceneInvalidActions(); }
		}

		private ViewDesignerServices Services
		{
			get { return _services; }
		}

		/// <summary>
		/// Order matters: event hooks first, then the timeline data is created and bound, then
		/// UpdateTimeline fills it from the current scene, and only then does
		/// UpdateAnimationGroupEnable read the resulting HasOperations and group count.
		/// </summary>
		protected override void OnBind()
		{
			base.OnBind();

			_editor.Timeline.Loaded += TimelineLoaded;

			_editor.Timeline.SelectedControlsChanged += OnSelectedControlsCollectionChanged;
			_editor.Timeline.ActionsChanged += OnActionsChanged;
			_editor.Timeline.ChangeStarted += TimelineChangeStarted;
			_editor.Timeline.ChangeEnded += TimelineChangeEnded;
			_editor.Timeline.OpeningContextMenu += TimelineOpeningContextMenu;
			_editor.Timeline.KeyDown += TimelineOnKeyDown;
			_editor.AnimationGroupList.KeyDown += AnimationGroupListOnKeyDown;

			Services.SelectionServices.SelectionChanged += OnSelectionServicesSelectionChanged;
			Services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
			Services.SceneEditorServices.KeyFrameAdded += OnKeyFrameAdded;
			Services.SceneEditorServices.KeyFrameRemoved += OnKeyFrameRemoved;
			Services.SceneEditorServices.OperationAdded += OnOperationAdded;
			Services.SceneEditorServices.OperationRemoved += OnOperationRemoved;
			Services.SceneEditorServices.TransitionAdded += OnTransitionAdded;
			Services.SceneEditorServices.TransitionRemoved += OnTransitionRemoved;
			Services.UndoRedoServices.Ended += OnTransactionEnded;

			_keyFrameMonitor.Bind();
			
			_timelineScenesData = new TimelineScenesData( _services, _editor.Timeline );
			_timelineScenesData.Bind();

			UpdateTimeline();
			UpdateAnimationGroupEnable();
		}

		protected override void OnUnbind()
		{
			base.OnUnbind();
			_editor.Timeline.Loaded -= TimelineLoaded;

			_editor.Timeline.SelectedControlsChanged -= OnSelectedControlsCollectionChanged;
			_editor.Timeline.ActionsChanged -= OnActionsChanged;
			_editor.Timeline.ChangeStarted -= TimelineChangeStarted;
			_editor.Timeline.ChangeEnded -= TimelineChangeEnded;
			_editor.Timeline.OpeningContextMenu -= TimelineOpeningContextMenu;
			_editor.Timeline.KeyDown -= TimelineOnKeyDown;
			_editor.AnimationGroupList.KeyDown -= AnimationGroupListOnKeyDown;
			// Empties the property editor so it keeps no objects from this timeline after unbind.
			_editor.PropertyEditor.LoadObjects( new object[ 0 ], false );

			Services.SelectionServices.SelectionChanged -= OnSelectionServicesSelectionChanged;
			Services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
			Services.SceneEditorServices.KeyFrameAdded -= OnKeyFrameAdded;
			Services.SceneEditorServices.KeyFrameRemoved -= OnKeyFrameRemoved;
			Services.SceneEditorServices.OperationAdded -= OnOperationAdded;
			Services.SceneEditorServices.OperationRemoved -= OnOperationRemoved;
			Services.SceneEditorServices.TransitionAdded -= OnTransitionAdded;
			Services.SceneEditorServices.TransitionRemoved -= OnTransitionRemoved;
			Services.UndoRedoServices.Ended -= OnTransactionEnded;
			_keyFrameMonitor.Unbind();

			if ( _timelineScenesData != null )
			{
				_timelineScenesData.Unbind();
				_timelineScenesData.ClearCurrentSceneOperations();
			}

			// ClearTimeline skips _timelineScenesData when it was never created, so this line
			// does not rely on OnBind having run first.
			ClearTimeline();
		}

		/// <summary>
		/// Turns a list selection into a key frame edit in the scene services; a null selection or
		/// a group that is not the bound type is ignored.
		/// </summary>
		protected override void OnPropertyChanged( string property )
		{
			base.OnPropertyChanged( property );

			if ( property == "SelectedAnimationGroup" )
			{
				var selectedAnimationGroup = SelectedAnimationGroup as AnimationGroupBoundViewModel;
				if ( selectedAnimationGroup != null )
				{
					Services.SceneEditorServices.EditKeyFrame( selectedAnimationGroup.KeyFrame, false );
				}
			}
		}

		/// <summary>
		/// With no new transition, a transition without a command, or a root target scene, preview
		/// starts from the current state; otherwise it starts from the previous state.
		/// </summary>
		private void SceneEditorServicesEditedStateChanged( object sender, SceneEditorEventArgs e )
		{
			if ( e.NewTransition == null || e.NewTransition.Command == null || e.TargetScene.IsRootScene )
				PreviewTooltip = SR.TimelinePreviewFromHere;
			else
				PreviewTooltip = SR.TimelinePreviewFromPreviousState;
		}

		#endregion // Overrides

		#region Private methods

		/// <summary>
		/// The finally block clears the flag even if the action throws, so timeline-to-selection
		/// sync is not left switched off.
		/// </summary>
		private void WhileDisablingTimelineToSelectionSync(System.Action action)
		{
			_disableTimelineToSelectionSync = true;
			try
			{
				action();
			}
			finally
			{
				_disableTimelineToSelectionSync = false;
			}
		}

		/// <summary>
		/// Applies the changes collected during the transaction, with sync suppressed. The on-load
		/// display is refreshed once for each pending transition that is the current on-load one.
		/// Added operations are then put into the timeline data, and removed ones are deleted from
		/// it.
		/// </summary>
		void OnTransactionEnded( object sender, UndoableTransactionEndedEventArgs e )
		{
			WhileDisablingTimelineToSelectionSync(() =>
			{
				foreach (var transition in _addedTransitions.Union( _removedTransitions ))
				{
					if (Services.SceneEditorServices.IsCurrentOnLoadTransition( transition ))
					{
						UpdateOnLoadTransition();
					}
				}
				_addedTransitions.Clear();
				_removedTransitions.Clear();

				foreach (var operation in _addedOperations)
				{
					_timelineScenesData.AddOperation( operation, true );
				}
				_addedOperations.Clear();

				// Iterates a copy, so the set may change while deletions run without breaking the
				// loop.
				foreach (var operation in _removedOperations.ToArray())
				{
					_timelineScenesData.DeleteOperation( operation );
				}
				_removedOperations.Clear();
			});



			// Runs after the suppressed block, so HasOperations and the add-group state reflect
			// every applied change.
			HasOperations = _timelineScenesData.HasOperations;
			UpdateAnimationGroupEnable();
		}

		/// <summary>
		/// A new timeline action is enabled only if its operation belongs to the current key frame
		/// and is valid; actions whose data context is not an Operation are left as they are.
		/// </summary>
		private void OnActionsChanged( object sender, ActionsChangedEventArgs e )
		{
			foreach ( var add in e.Added )
			{
				var operation = add.DataContext as Operation;
				if ( operation != null )
				{
					add.IsEnabled = IsOperationEnabled( operation );
				}
			}
		}

		// The timeline's and the segment list's events run the commands that stand for them: a drag is one
		// transaction (StartChange/EndChange), the context menu loads the actions' properties, and keys delete.
		private void TimelineChangeStarted( object sender, EventArgs e )
		{
			StartChange.Execute();
		}

		private void TimelineChangeEnded( object sender, EventArgs e )
		{
			EndChange.Execute();
		}

		private void TimelineOpeningContextMenu( object sender, EventArgs e )
		{
			ConfigureContextMenu.Execute();
		}

		private void TimelineOnKeyDown( object sender, KeyEventArgs e )
		{
			TimelineKeyDown.Execute( e );
		}

		private void AnimationGroupListOnKeyDown( object sender, KeyEventArgs e )
		{
			AnimationGroupListKeyDown.Execute( e );
		}

		/// <summary>
		/// Delete or Backspace removes the selected actions, and Enter or F12 starts editing the
		/// selected control's name. Both are skipped while a transaction is running, but the key is
		/// still marked handled.
		/// </summary>
		private void OnTimelineKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Delete || e.Key == Key.Back)
			{
				if (!Services.UndoRedoServices.IsTransactionInProgress)
				{
                    _editor.Timeline.RemoveSelectedTimelineActions();
				}
				e.Handled = true;
			}
			if (e.Key == Key.Enter || e.Key == Key.F12)
			{
                if (!Services.UndoRedoServices.IsTransactionInProgress)
                {
                    _timelineScenesData.EditSelectControlName();
                }
				e.Handled = true;
			}
		}

		/// <summary>
		/// Delete or Backspace removes the selected group's key frame, unless no group is selected
		/// or a transaction is running; the key is marked handled either way.
		/// </summary>
		private void OnAnimationGroupListKeyDown( KeyEventArgs e )
		{
			if ( e.Key == Key.Delete || e.Key == Key.Back )
			{
				if ( SelectedAnimationGroup != null && !Services.UndoRedoServices.IsTransactionInProgress)
				{
					_services.SceneEditorServices.RemoveKeyFrame(SelectedAnimationGroup.KeyFrame);
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Example: a transition added and then removed in one transaction goes into
		/// _addedTransitions, is taken out again here, and leaves nothing pending.
		/// </summary>
		void OnTransitionRemoved( object sender, SceneTransitionEventArgs e )
		{
			if ( !_addedTransitions.Remove( e.Transition ) )
			{
				_removedTransitions.Add( e.Transition );
			}
		}

		void OnTransitionAdded( object sender, SceneTransitionEventArgs e )
		{
			if ( !_removedTransitions.Remove( e.Transition ) )
			{
				_addedTransitions.Add( e.Transition );
			}
		}

		/// <summary>
		/// Unlike OnOperationAdded, this does not check the scene, so a removal from any scene is
		/// queued for deletion from the timeline data.
		/// </summary>
		private void OnOperationRemoved( object sender, KeyFrameChangedEventArgs e )
		{
			if ( !_addedOperations.Remove( e.Operation ) )
			{
				_removedOperations.Add( e.Operation );
			}
		}

		/// <summary>
		/// Only operations whose key frame lies in the current scene are queued; operations with no
		/// key frame are ignored.
		/// </summary>
		private void OnOperationAdded( object sender, KeyFrameChangedEventArgs e )
		{
			if ( e.Operation.KeyFrame != null &&
				 e.Operation.KeyFrame.Scene == _services.SceneEditorServices.CurrentScene )
			{
				if ( !_removedOperations.Remove( e.Operation ) )
				{
					_addedOperations.Add( e.Operation );
				}
			}
		}

		private void OnSelectAllActionsFromGroup( AnimationGroupViewModel obj )
		{
			_timelineScenesData.SelectOperations(obj.KeyFrame.Operations);
		}

		private void OnClearSelection()
		{
			_timelineScenesData.ClearSelection();
		}

		/// <summary>
		/// Mirrors selection-service changes into the editor as control references, with sync
		/// suppressed so the timeline's own selection events do not feed back. Removals are applied
		/// before additions.
		/// </summary>
		private void OnSelectionServicesSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			WhileDisablingTimelineToSelectionSync( () =>
			{
				if ( e.RemovedItems != null )
				{
					_editor.UnselectControls( e.RemovedItems.OfType<ViewElement>().Select( Services.SceneEditorServices.GetReference ) );
				}
				if ( e.AddedItems != null )
				{
					_editor.SelectControls( e.AddedItems.OfType<ViewElement>().Select( Services.SceneEditorServices.GetReference ) );
				}
			} );
		}

		private void ClearTimeline()
		{
			if ( _timelineScenesData != null )
				_timelineScenesData.ClearCurrentSceneOperations();
			ClearAnimationGroups();
			SelectedAnimationGroup = null;
		}

		/// <summary>
		/// Rebuilds from the current scene: operations, HasOperations, the on-load transition, the
		/// groups, then the selected group and action enablement. UpdateAnimationGroups must run
		/// before UpdateSelectedKeyFrame, which matches against the rebuilt groups.
		/// </summary>
		private void UpdateTimeline()
		{
			_timelineScenesData.UpdateCurrentSceneOperations(_services.SceneEditorServices.CurrentScene.Operations);

			HasOperations = _timelineScenesData.HasOperations;
			UpdateOnLoadTransition();

			UpdateAnimationGroups();


			UpdateSelectedKeyFrame();


			RaisePropertyChanged( "HasInvalidActions" );
		}

		/// <summary>
		/// Example: with no on-load transition, Open is disabled and Add is enabled; with a back or
		/// close transition, Open and Add are both disabled.
		/// </summary>
		private void UpdateOnLoadTransition()
		{
			var transition = Services.SceneEditorServices.GetCurrentOnLoadTransition();
			HasTransitionAtTimelineEnd = Services.SceneEditorServices.GetCurrentOnLoadTransition() != null;
			OpenOnLoadTransition.IsDisabled = transition == null || transition.IsBack || transition.IsClose;
			AddOnLoadTransition.IsDisabled = transition != null;
		}

		/// <summary>
		/// Adding a group needs at least one operation on the timeline; HasMultipleAnimationGroups
		/// is true from two groups up.
		/// </summary>
		private void UpdateAnimationGroupEnable()
		{
			IsAddAnimationGroupEnabled = HasOperations;
			HasMultipleAnimationGroups = AnimationGroups.Count > 1;
		}

		/// <summary>
		/// Each group is unbound and detached from its parent and key frame before the list is
		/// emptied, so removed groups keep no links to the model.
		/// </summary>
		private void ClearAnimationGroups()
		{
			foreach ( AnimationGroupViewModel keyFrame in AnimationGroups )
			{
				keyFrame.Unbind();
				keyFrame.Parent = null;
				keyFrame.KeyFrame = null;
			}
			AnimationGroups.Clear();
		}

		/// <summary>
		/// Groups are appended in the scene's key frame order, so list indexes match scene key
		/// frame indexes, which OnKeyFrameRemoved relies on.
		/// </summary>
		private void UpdateAnimationGroups()
		{
			ClearAnimationGroups();
			foreach ( var keyFrame in Services.SceneEditorServices.CurrentScene.KeyFrames )
			{
				InsertAnimationGroup( AnimationGroups.Count, keyFrame );
			}

			RaisePropertyChanged( "SelectedAnimationGroup" );
		}

		/// <summary>
		/// If no group holds the current key frame, SelectedAnimationGroup keeps its previous
		/// value. Every action's enabled state is then rechecked against the current key frame.
		/// </summary>
		private void UpdateSelectedKeyFrame()
		{
			var currentKeyFrame = Services.SceneEditorServices.CurrentKeyFrame;
			foreach ( AnimationGroupBoundViewModel keyFrame in AnimationGroups )
			{
				if ( keyFrame.KeyFrame == currentKeyFrame )
				{
					SelectedAnimationGroup = keyFrame;
				}
			}
			_timelineScenesData.SetEnable( IsOperationEnabled );
		}

		private bool IsOperationEnabled( Operation operation )
		{
			return operation.KeyFrame == Services.SceneEditorServices.CurrentKeyFrame && !operation.IsInvalid;
		}

		/// <summary>
		/// Only events for the current scene are handled, and the group is inserted at the event's
		/// index so the list order matches the scene. When no transition is being edited and the
		/// scene now has exactly two key frames, the whole timeline is rebuilt; otherwise only the
		/// new key frame's operations are added, with sync suppressed.
		/// </summary>
		private void OnKeyFrameAdded( object sender, KeyFrameEventArgs e )
		{
			System.Action addOperations = null;
			if ( e.Scene == Services.SceneEditorServices.CurrentScene )
			{
				InsertAnimationGroup( e.Index, e.KeyFrame );

				if ( !_services.SceneEditorServices.IsEditingTransition &&
					 _services.SceneEditorServices.CurrentScene.KeyFrames.Count == 2 )
				{
					UpdateTimeline();
				}
				else
				{
					addOperations = addOperations ?? ( () =>
					{
						foreach ( var operation in e.KeyFrame.Operations )
						{
							_timelineScenesData.AddOperation( operation, true );
						}
					} );
					WhileDisablingTimelineToSelectionSync( addOperations );
				}

				UpdateAnimationGroupEnable();
			}
		}

		/// <summary>
		/// Deletes the key frame's operations from the timeline data, then unbinds and removes the
		/// group at the event's index, which assumes the list order matches the scene.
		/// </summary>
		private void OnKeyFrameRemoved( object sender, KeyFrameEventArgs e )
		{
			System.Action deleteOperations = null;
			if ( e.Scene == Services.SceneEditorServices.CurrentScene )
			{
				deleteOperations = deleteOperations ?? ( () =>
				{
					foreach ( var operation in e.KeyFrame.Operations )
					{
						_timelineScenesData.DeleteOperation( operation );
					}
				} );
				WhileDisablingTimelineToSelectionSync( deleteOperations );

				AnimationGroups[e.Index].Unbind();
				AnimationGroups.RemoveAt(e.Index);
				UpdateAnimationGroupEnable();
			}
		}

		/// <summary>
		/// The new group becomes the selection before it is bound and inserted if its key frame is
		/// the current one.
		/// </summary>
		private void InsertAnimationGroup( int index, KeyFrame keyFrame )
		{
			var newKeyFrame = new AnimationGroupBoundViewModel( keyFrame )
			{
				Parent = this,
			};

			if ( keyFrame == Services.SceneEditorServices.CurrentKeyFrame )
			{
				SelectedAnimationGroup = newKeyFrame;
			}
			newKeyFrame.Bind();
			AnimationGroups.Insert( index, newKeyFrame );
		}

		/// <summary>
		/// Removal, refresh, tracking and the removed notification run inside one named
		/// transaction, so the removal is a single undoable step.
		/// </summary>
		private void OnRemoveInvalidActions()
		{
			Services.ExecuteInsideTransaction( SR.TransactionRemoveInvalidOperations, () =>
			{
				Services.SceneEditorServices.RemoveInvalidOperationsAtCurrentScene();
				UpdateTimeline();
				RaisePropertyChanged( "HasInvalidActions" );
				AnalyticsTracker.TrackWithSessionId( AnalyticsTracker.CBackwardIncompatibility, AnalyticsTracker.ARepeaterInvalidOperationsRemoval );
				RaiseInvalidActionsRemoved();
			} );
		}

		private void OnPreviewFromPreviousState()
		{
			Services.PreviewServices.PreviewFromPreviousState();
		}

		/// <summary>
		/// Shows the property editor with the key from the operation services, loaded with the data
		/// contexts of the currently selected timeline actions.
		/// </summary>
		private void OnConfigureContextMenu()
		{
			_editor.PropertyEditor.PropertyEditorKey = _services.TimelineOperationServices.PropertyEditorKey;

			_editor.PropertyEditor.Visibility = Visibility.Visible;
			_editor.PropertyEditor.LoadObjects(_editor.Timeline.SelectedActions.Select(action => action.DataContext), true);
		}

		/// <summary>
		/// Any open context menu is closed first. A change of target scene or a forced reload
		/// rebuilds the whole timeline; within the same scene only the selected group and action
		/// enablement are refreshed.
		/// </summary>
		void OnEditedStateChanged( object sender, SceneEditorEventArgs e )
		{
			_editor.Timeline.CloseContextMenu();
			if ( e.TargetScene != e.OldTargetScene || e.ForceReload)
			{
				UpdateTimeline();
				UpdateAnimationGroupEnable();
				return;
			}
			UpdateSelectedKeyFrame();
		}


		#region On Load Transition

		/// <summary>
		/// Any earlier add editor is unbound first; the new one unbinds itself through its Closed
		/// event, which calls CloseAddInteraction.
		/// </summary>
		private void OnAddOnLoadTransition()
		{
			CloseAddInteraction();
			AddInteractionViewModel = new InteractionEditorBoundViewModel( Services );
		    AddInteractionViewModel.ShowBackOnFirstState = false;
			AddInteractionViewModel.Bind();
			AddInteractionViewModel.Closed += OnAddInteractionClosed;
			AddInteractionViewModel.AddOnLoadTransition.Execute();
		}

		private void OnCloseAddOnLoadTransition()
		{
			CloseAddInteraction();
		}

		/// <summary>
		/// Same lifecycle as the add editor, but it opens the existing on-load transition for
		/// editing.
		/// </summary>
		private void OnEditOnLoadTransition()
		{
			CloseEditInteraction();
			EditInteractionViewModel = new InteractionEditorBoundViewModel( Services );
			EditInteractionViewModel.ShowBackOnFirstState = false;
			EditInteractionViewModel.Bind();
			EditInteractionViewModel.Closed += OnEditInteractionClosed;
			EditInteractionViewModel.EditOnLoadTransition.Execute();
		}

		private void OnCloseEditOnLoadTransition()
		{
			CloseEditInteraction();
		}

		private void OnOpenOnLoadTransition()
		{
			var transition = Services.SceneEditorServices.GetCurrentOnLoadTransition();
			if ( transition != null )
			{
				_services.SceneEditorServices.EditTransition( transition, null );
			}
		}
		/// <summary>
		/// Removes the interaction behind the current on-load transition, identified by its
		/// resolved trigger, data event and condition; it does nothing when there is none.
		/// </summary>
		private void OnRemoveOnLoadTransition()
		{
			var transition = Services.SceneEditorServices.GetCurrentOnLoadTransition();
			if ( transition != null )
			{
				_services.SceneEditorServices.RemoveInteraction(
					Services.SceneEditorServices.ResolveTrigger( transition, true ),
					transition.DataEvent,
					transition.Condition
				);
			}
		}

		private void OnAddInteractionClosed( object sender, EventArgs e )
		{
			CloseAddInteraction();
		}

		private void CloseAddInteraction()
		{
			if ( AddInteractionViewModel != null )
			{
				AddInteractionViewModel.Unbind();
				AddInteractionViewModel = null;
			}
		}

		private void OnEditInteractionClosed( object sender, EventArgs e )
		{
			CloseEditInteraction();
		}

		private void CloseEditInteraction()
		{
			if ( EditInteractionViewModel != null )
			{
				EditInteractionViewModel.Unbind();
				EditInteractionViewModel = null;
			}
		}

		#endregion // On Load Transition

		/// <summary>
		/// Example: a root scene with one key frame and no opening animation shown gets an opening
		/// animation instead of a plain key frame, and the added notification fires only if the key
		/// frame count then exceeds one. In every other case a new key frame is created and the
		/// notification always fires.
		/// </summary>
		private void OnAddAnimationGroup()
		{
			
			var isFirstAnimationGroup = Services.SceneEditorServices.CurrentScene.IsRootScene &&
										Services.SceneEditorServices.CurrentScene.KeyFrames.Count == 1 &&
										!Design.GetShowOpeningAnimation( Services.View );

			if (isFirstAnimationGroup)
			{
				_services.SceneEditorServices.AddOpeningAnimation(250,  true);
                if(Services.SceneEditorServices.CurrentScene.KeyFrames.Count > 1)
                    RaiseAnimationGroupAdded();
			}
			else
			{
				_services.SceneEditorServices.NewKeyFrame( 250, true );
				RaiseAnimationGroupAdded();
			}
		}

		/// <summary>
		/// A timeline drag becomes one undoable transaction; while it is open the key frame monitor
		/// is enabled.
		/// </summary>
		private void OnStartChange()
		{
			_timelineTransaction = Services.UndoRedoServices.BeginTransaction( "Timeline" );
		}

		/// <summary>
		/// Committing and clearing the field ends the drag; without a StartChange first, nothing
		/// happens.
		/// </summary>
		private void OnEndChange()
		{
			if ( _timelineTransaction != null )
			{
				_timelineTransaction.CommitChanges();
				_timelineTransaction = null;
			}
		}

		private void OnDeleteAction()
		{
			_editor.Timeline.CloseContextMenu();
			_editor.Timeline.RemoveSelectedTimelineActions();
		}

		/// <summary>
		/// Seeds the timeline with the selection services' current selection, converted to control
		/// references.
		/// </summary>
		private void TimelineLoaded( object sender, RoutedEventArgs e )
		{
			var selectedElements = Services.SelectionServices.Selection.OfType<ViewElement>().Select( Services.SceneEditorServices.GetReference ).ToList();
			_editor.Timeline.SelectControls( selectedElements );
		}

		/// <summary>
		/// Carries timeline selection into the selection services unless suppressed. A new
		/// selection first unselects elements that have no control on the timeline. Removed bars
		/// still in the visual tree unselect their scene controls, and added bars select their
		/// control when none of their operations is a style operation and the control is
		/// selectable.
		/// </summary>
		private void OnSelectedControlsCollectionChanged( object sender, SelectedControlsChangedEventArgs e )
		{
			if ( _disableTimelineToSelectionSync )
				return;
			
			if ( e.NewSelection() )
			{
				// The set gives fast lookups of the references shown on the timeline when
				// filtering the current selection.
				var timelineReferences = new HashSet<string>( _editor.Timeline.Controls.OfType<TimelineControlData>().Select( cd => cd.ControlReference ) );
				var hidenElements = Services.SelectionServices.Selection.OfType<ViewElement>().Where( selectedElement => !timelineReferences.Contains( _services.SceneEditorServices.GetReference( selectedElement ) ) ).ToArray();
				_services.SelectionServices.Unselect( hidenElements );
			}

			if (e.RemovedItems != null)
			{
				// Bars with no visual parent are skipped, so their scene controls stay selected.
				var removedInteractions = from el in e.RemovedItems.OfType <TimelineControlBar>()
										where VisualTreeHelper.GetParent(el) != null
										select el;

                foreach (var removed in removedInteractions)
				{
					var control = (TimelineControlData)removed.DataContext;
					if (control.SelectedSceneControls != null)
						Services.SelectionServices.Unselect(control.SelectedSceneControls);
				}
			}

			if ( e.AddedItems != null )
			{
				foreach ( FrameworkElement add in e.AddedItems )
				{
					var controlData = (TimelineControlData)add.DataContext;
					if ( controlData.Actions.OfType<Operation>().All( action => action.OperationType != OperationType.Style ) )
					{
						var control = Services.SceneEditorServices.ToSceneObject( controlData.ControlReference ) as Control;
						if ( control != null )
						{
							if ( control.IsTemplatePart() && !Services.TemplateEditorServices.IsEditingTemplate )
							{
								// This returns from the whole handler, so any added items after a
								// template part are not processed.
								return;
							}
							Control[] newSelectedControls = Services.IsSelectable( control ) ? new[] { control } : null;
							if ( newSelectedControls != null )
							{
								// Stores the selected controls on the control data so a later
								// deselection of this bar can unselect exactly them.
								controlData.SelectedSceneControls = newSelectedControls;
								_services.SelectionServices.Select( newSelectedControls );
							}
						}
					}
				}
			}
		}

		#endregion // Private methods


		/// <summary>
		/// Ties the key frame monitor to this view model: it is enabled only while a timeline drag
		/// transaction is open, reads the document and scene from the scene services, and ignores
		/// the operations behind the currently selected timeline actions.
		/// </summary>
		class SceneEditorServicesKeyFrameMonitor : KeyFrameMonitor
		{
			readonly StatePhaseEditorBoundViewModel _model;
			readonly SceneEditorServices _services;
			readonly Timeline.Timeline _timeline;

			public SceneEditorServicesKeyFrameMonitor( StatePhaseEditorBoundViewModel model, SceneEditorServices services, Timeline.Timeline timeline )
			{
				_model = model;
				_services = services;
				_timeline = timeline;
			}

			protected override bool IsEnabled
			{
				get { return _model._timelineTransaction != null; }
			}

			protected override Infragistics.Models.Data.DataDocument ViewDocument
			{
				get { return _services.ViewDocument; }
			}

			protected override Scene CurrentScene
			{
				get { return _services.CurrentScene; }
			}

			protected override ISet<Operation> GetIgnoredOperations()
			{
				return new HashSet<Operation>( _timeline.SelectedActions.Select( action => action.DataContext ).OfType<Operation>() );
			}
		}
	}
}
