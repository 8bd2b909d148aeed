/*
 * Connects the design surface to a scene editor through a view model. It keeps the timeline, the
 * source and target state previews, the states explorer, the canvas and toolbar notices and a
 * back/forward history of visited scenes and transitions in step. OnBind subscribes to the scene
 * editor's EditedStateChanged and SceneRemoved events, records the current scene in the history
 * and builds the state view models; OnUnbind detaches the same handlers and releases those models.
 * Changes to the explorer and preview flags are routed through OnPropertyChanged, which creates or
 * tears down the states flow view model. The history list and its current index are shared by the
 * navigation, removal and recording methods.
 */
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Rendering;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Models.PropertyEditor;
using QuikGraph;
using System.Windows.Controls;



namespace Infragistics.Prototypes.Documents.Views
{
	public class ViewDesignerControlBoundViewModel : ViewDesignerControlViewModel
	{
		private readonly IShellServices _shellservices;
		/// <summary>
		/// Navigation history, one entry per edited scene or transition; the entry at
		/// _visitedStatesCurrentIndex is the current one, and entries after it are forward history
		/// that is cut off when a new state is recorded.
		/// </summary>
		private readonly List<EditingSceneData> _visitedStates = new List<EditingSceneData>();
		private int _visitedStatesCurrentIndex;
		/// <summary>
		/// Replaced on every back/forward step, and the old timer is stopped first, so only the
		/// latest step's one-second preview flash can hide the preview.
		/// </summary>
		private DispatcherTimer _timerForPreviewAnimations;
		private bool _isSourceThumbnailEnabled;
		/// <summary>
		/// Starts true and is set again when a transaction ends while thumbnails are off; the
		/// IsSourceThumbnailEnabled setter refreshes the source thumbnail only while it is true.
		/// </summary>
		private bool _invalidatePending;

		/// <summary>
		/// One history entry: a null EditingTransition means the scene itself was edited; otherwise
		/// the entry stands for the transition and is titled by its target scene.
		/// </summary>
		class EditingSceneData
		{
			public Scene EditingScene { get; set; }
			public SceneTransition EditingTransition { get; set; }
		}

		/// <summary>
		/// Handle returned by AddNotice: Handle holds the notice view model and Area tells
		/// RemoveNotice which collection to look in.
		/// </summary>
		class DesignerNotice : IDesignerNotice
		{
			public DesignerNotice(object handle, NotificationArea area)
			{
				Handle = handle;
				Area = area;
			}

			public object Handle { get; private set; }
			public NotificationArea Area { get; private set; }
		}


		public ViewDesignerControlBoundViewModel(ViewDesignerServices services, StatePhaseEditor phaseEditor, IShellServices shellservices)
		{
			_shellservices = shellservices;
			_invalidatePending = true;
			this.Services = services;
			this.TimelineViewModel = new StatePhaseEditorBoundViewModel(services, phaseEditor);
			// The property editor gets its metadata service from the design surface's container
			// before any binding takes place.
			phaseEditor.PropertyEditor.MetadataService = services.Surface.Container.GetExportedValue<MetadataService>();

			AddOpeningAnimation += new DelegateCommand(this.OnAddOpeningAnimation);
			ShowExplorer += new DelegateCommand(this.OnShowExplorer);
			HideExplorer += new DelegateCommand(this.OnHideExplorer);
			CloseExplorer += new DelegateCommand(this.OnCloseExplorer);
			ShowPreviewForAnimations += new DelegateCommand(this.OnShowPreviewForAnimations);
			HidePreviewForAnimations += new DelegateCommand(this.OnHidePreviewForAnimations);
			HidePreview += new DelegateCommand(this.OnHidePreview);
			ToggleStatesExplorer += new DelegateCommand(this.OnToggleStatesExplorer);
			EditState += new DelegateCommand<SceneTransition>(this.OnEditState);
			EditTrigger += new DelegateCommand<SceneTransition>(this.OnEditTrigger);
			PreviewFromPreviousState += new DelegateCommand(this.OnPreviewFromPrevious);
			PreviewFromStart += new DelegateCommand(this.OnPreviewFromStart);
			PreviewFromCurrentState += new DelegateCommand(this.OnPreviewFromCurrent);
			PreviewFromHome += new DelegateCommand(this.OnPreviewFromHome);

			// Only targets without errors are opened; a null transition stands for the default
			// scene, which OnEditState opens without the CanEdit check.
			SelectState += new DelegateCommand<StateSelectedEventArgs>(args =>
			{
				var target = args.DataContext as TargetViewModel;

				var isErrorFree = target != null && target.ErrorKind == ErrorKinds.NoError;
				if (isErrorFree)
				{
					if (target.Transition == null || Services.SceneEditorServices.CanEdit(target.Transition))
						OnEditState(target.Transition);
				}
			});
			// Each removed target is expanded to all of its transitions; a target without a
			// transition contributes a null, which OnStateDeleted treats as an attempt to remove
			// the last scene.
			DeleteState += new DelegateCommand<StatesDeletedEventArgs>(args => OnStateDeleted(args.RemovedItems.OfType<TargetViewModel>().SelectMany(GetAllTransitions)));
			GoBackState += new DelegateCommand(this.OnGoBackState);
			GoForwardState += new DelegateCommand(this.OnGoForwardState);
			StatesToExport += new DelegateCommand<StatesToExportEventArgs>(this.OnStateExported);
			IsTimelineEnabled = true;

			// When the timeline drops invalid actions, the invalid-control highlight on the
			// surface is cleared.
			TimelineViewModel.InvalidActionsRemoved += TimelineViewModelOnInvalidActionsRemoved;
		}	

		public bool PreviousStateEnabled
		{
			get
			{
				return VisitedStatesCurrentIndex > 0;
			}
		}

		public bool NextStateEnabled
		{
			get
			{
				// With three entries, index 1 enables both directions; index 2 disables forward
				// and index 0 disables back.
				return VisitedStatesCurrentIndex < _visitedStates.Count - 1;
			}
		}

		public string PreviousStateName
		{
			get
			{
				if (PreviousStateEnabled)
				{
					var visitedNode = _visitedStates[VisitedStatesCurrentIndex - 1];
					// A transition entry is named after the scene it leads to; a scene entry is
					// named after the scene itself.
					return visitedNode.EditingTransition != null ? visitedNode.EditingTransition.TargetScene.Title : visitedNode.EditingScene.Title;
				}
				return string.Empty;
			}
		}

		public string NextStateName
		{
			get
			{
				if (NextStateEnabled)
				{
					var visitedNode = _visitedStates[VisitedStatesCurrentIndex + 1];
					return visitedNode.EditingTransition != null ? visitedNode.EditingTransition.TargetScene.Title : visitedNode.EditingScene.Title;
				}
				return string.Empty;
			}
		}

		public int VisitedStatesCurrentIndex
		{
			get
			{
				return _visitedStatesCurrentIndex;
			}
			set
			{
				_visitedStatesCurrentIndex = value;
				// Only this property is raised; callers follow up with UpdateBackAndForwardStates
				// so the enabled flags and names that depend on the index refresh too.
				RaisePropertyChanged("VisitedStatesCurrentIndex");
			}
		}

		public bool IsExplorerVisible
		{
			get { return !IsExplorerMinimized && StatesPreviewVisible; }
		}

		public bool IsSourceThumbnailEnabled
		{
			get
			{
				return _isSourceThumbnailEnabled;
			}
			set
			{
				// The thumbnail is refreshed only when the value actually changed, a source state
				// exists and a refresh is pending.
				if (SetValue(ref _isSourceThumbnailEnabled, value, "IsSourceThumbnailEnabled") && SourceState != null && _invalidatePending)
				{
					SourceState.InvalidateThumbnail();
				}
			}
		}

		public void DisableTimeline()
		{
			TimelineViewModel.Unbind();
			IsSourceThumbnailEnabled = false;
		}

		public void EnableTimeline()
		{
			TimelineViewModel.Bind();
			IsSourceThumbnailEnabled = true;
		}

		/// <summary>
		/// Always builds a canvas notice and adds it to Notices, whatever area is passed;
		/// RemoveNotice looks in Notices only when the returned handle's area is Canvas.
		/// </summary>
		public override IDesignerNotice AddNotice(NotificationArea area, string title, string description, ViewElement relativeTo, NoticeSeverity severity,bool dismissOnInteraction =false,string okLabel = null,Action okAction = null)
		{
			var notice = new ViewDesignerNoticeViewModel
			{
				Title = title,
				Description = description,
				Severity = severity,
				RelativeTo = Services.ToVisual(relativeTo),
				DismissOnInteraction = dismissOnInteraction,
				OkLabel = okLabel
			};

			// Dismissing removes the notice from Notices directly, without going through
			// RemoveNotice, so IsNoticesVisible is not recomputed here.
			notice.OnDismiss = new DelegateCommand(() =>
			{
				Notices.Remove(notice);
			});

			notice.OnOk = new DelegateCommand(okAction);

			Notices.Add(notice);
			
			IsNoticesVisible = true;

			return new DesignerNotice(notice, area);
		}

		/// <summary>
		/// Routes a prebuilt notice to the actions bar, the toolbox or the screen parts toolbox;
		/// any other area adds it nowhere, but a handle is still returned.
		/// </summary>
		public override IDesignerNotice AddNotice(NotificationArea area, DesignerNoticeViewModel notice)
		{
			if (area == NotificationArea.ActionsBar)
			{
				NotificationControlViewModel.AddNotice(notice);
			}
			else if (area == NotificationArea.Toolbox)
			{
				ToolboxViewModel.AddNotice(notice);
			}
			else if (area == NotificationArea.ScreenPartsToolbox)
			{
				ToolboxViewModel.AddScreenPartNotice(notice);
			}


			return new DesignerNotice(notice, area);
		}

		/// <summary>
		/// Dispatches on the handle's area and casts Handle to the notice type that area stores;
		/// removing from the canvas also hides the notices panel once it is empty, and an unhandled
		/// area returns false.
		/// </summary>
		public override bool RemoveNotice(IDesignerNotice notice)
		{
			if (notice.Area == NotificationArea.ActionsBar)
			{
				return NotificationControlViewModel.RemoveNotice((DesignerNoticeViewModel)notice.Handle);
			}
			else if (notice.Area == NotificationArea.Canvas)
			{
				var removed = Notices.Remove(notice.Handle as ViewDesignerNoticeViewModel);
				IsNoticesVisible = Notices.Count > 0;
				return removed;
			}
			else if (notice.Area == NotificationArea.Toolbox)
			{
				return ToolboxViewModel.RemoveNotice((DesignerNoticeViewModel)notice.Handle);
			}
			else if (notice.Area == NotificationArea.ScreenPartsToolbox)
			{
				return ToolboxViewModel.RemoveScreenPartNotice((DesignerNoticeViewModel)notice.Handle);
			}

			return false;
		}

		public override void RemoveNoticesFromState(string id)
		{
			// Only repeater template notices in the actions bar are affected, and the loop runs
			// over a copied list rather than the live Notices collection.
			var removeRepeaterNotices = NotificationControlViewModel.Notices.OfType<RepeaterTemplatesProblemNoticeViewModel>().ToList();

			foreach (var noticeViewModel in removeRepeaterNotices)
			{
				noticeViewModel.RemoveItemsFromState(id);
			}
		}

		public override bool HasVersionCompatibilityProblems()
		{
			// Checked only when the full feature set is unavailable: true as soon as any object in
			// the view document has a data type the features do not support.
			if (!Features.IsFull())
			{
				return Services.SceneEditorServices.ViewDocument.GetObjects().Any(obj => !Features.SupportsControl(obj.GetDataType().FullName));
			}

			return false;
		}

		/// <summary>
		/// The history is recorded before UpdateEditedState builds the state models; the explorer's
		/// minimized state is then restored from the user profile, and OnPropertyChanged writes it
		/// back and updates the explorer.
		/// </summary>
		protected override void OnBind()
		{
			TimelineViewModel.Bind();
			CloseDialogs();
			Services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
			AddCurrentSceneToVisitedStates();
			UpdateEditedState(Services.SceneEditorServices.SourceScene, Services.SceneEditorServices.EditedTransition);
			IsExplorerMinimized = Services.EnvironmentServices.Workspace.UserRoot.Profile.StatesFlowPreviewMinimized;
			Services.SceneEditorServices.SceneRemoved += SceneRemoved;
		}

		protected override void OnUnbind()
		{
			CloseDialogs();
			Services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
			// Passing nulls unbinds the source and target state models and detaches the
			// transaction handler, because it is only reattached for a non-null current scene.
			UpdateEditedState(null, null);
			TimelineViewModel.Unbind();
			Services.SceneEditorServices.SceneRemoved -= SceneRemoved;
		}

		/// <summary>
		/// Turns changes of the explorer, preview, shared-interaction and highlight flags into the
		/// matching updates; the minimized flag is also saved to the profile.
		/// </summary>
		protected override void OnPropertyChanged(string property)
		{
			base.OnPropertyChanged(property);

			if (property == "IsExplorerMinimized")
			{
				UpdateShowExplorer();
				Services.EnvironmentServices.Workspace.UserRoot.Profile.StatesFlowPreviewMinimized = IsExplorerMinimized;
			}
			else if (property == "StatesPreviewVisible" || property == "PreviewForAnimationsVisible")
			{
				UpdateShowExplorer();
			}
			else if (property == "IsSharedInteraction")
			{
				UpdateSharedInteraction();
			}
			else if (property == "IsHighlightingAllInteractions")
			{
				UpdateHighlightAll();
			}
		}

		/// <summary>
		/// For a normal transition this yields the transition itself plus every switch-to
		/// transition from the same source scene to the same target; a target without a transition
		/// yields a single null.
		/// </summary>
		private IEnumerable<SceneTransition> GetAllTransitions(Infragistics.Prototypes.Documents.Views.ToolBars.States.TargetViewModel target)
		{
			if (target.Transition == null)
			{
				yield return null;
			}
			else
			{
				if (!target.Transition.IsSwitchTo)
					yield return target.Transition;

				var transitions = Services.SceneEditorServices.GetTransitionsFrom(target.Transition.Source.Scene);

				foreach (var sceneTransition in transitions)
				{
					if (sceneTransition.Target == target.Transition.Target && sceneTransition.IsSwitchTo)
						yield return sceneTransition;
				}
			}

		}

		

		private void OnStateExported(StatesToExportEventArgs args)
		{
			//get the ids of the states
			var itemsToExport = args.ItemsToExport;

			if (itemsToExport != null)
			{
				// The query is deferred, so state ids are read when the export dialog enumerates
				// them; items that are not StateBoundViewModel make Cast throw.
				var stateIdList = from state in itemsToExport.Cast<StateBoundViewModel>()
								  select state.Target.Id;

				var project = Services.EnvironmentServices.ActiveProject;
				var file = Services.EnvironmentServices.ActiveDocument;
				// All selected ids are keyed by the active document's content reference, so only
				// states of the current document are exported.
				var dict = new Dictionary<DocRef, IEnumerable<string>>
							   {
									{ file.File.Content, stateIdList }
							   };

				this._shellservices.ShowExportDialog(project, dict, false);
			}
		}



		/// <summary>
		/// Design options always close; the states preview closes only when the explorer is
		/// expanded and not in its short animation-preview mode.
		/// </summary>
		private void CloseDialogs()
		{
			IsDesignOptionsVisible = false;
			if (!IsExplorerMinimized && !PreviewForAnimationsVisible)
			{
				StatesPreviewVisible = false;
			}
		}

		/// <summary>
		/// Flashes the preview, moves the index and opens that entry; if the edit raises
		/// EditedStateChanged, AddCurrentSceneToVisitedStates sees the entry at the index already
		/// matching and leaves the history alone.
		/// </summary>
		private void OnGoBackState()
		{
			DisplayPreviewForAnimations();
			VisitedStatesCurrentIndex--;
			GoToScene(VisitedStatesCurrentIndex);
			UpdateBackAndForwardStates();
		}

		private void OnGoForwardState()
		{
			DisplayPreviewForAnimations();
			VisitedStatesCurrentIndex++;
			GoToScene(VisitedStatesCurrentIndex);
			UpdateBackAndForwardStates();
		}

		/// <summary>
		/// Every entry that edits the removed scene, or a transition into it, is dropped from the
		/// history.
		/// </summary>
		void SceneRemoved(object sender, SceneGraphEventArgs e)
		{
			var sceneVisited = _visitedStates.Where(data => data.EditingScene == e.Scene.Scene || (data.EditingTransition != null && data.EditingTransition.TargetScene == e.Scene.Scene)).ToList();

			if (sceneVisited != null)
			{
				foreach (EditingSceneData visited in sceneVisited)
				{
					RemoveVisited(visited);

				}
			}
			UpdateBackAndForwardStates();
		}

		/// <summary>
		/// Keeps the current index pointing at the same entry and merges the two neighbours that
		/// become adjacent duplicates. Example: history [A,B,A] at index 2, removing B gives index
		/// 1; its neighbours are equal, so A at 0 is removed first (index 0), leaving [A] at index
		/// 0.
		/// </summary>
		private void RemoveVisited(EditingSceneData visited)
		{
			

				// IndexOf compares entries by reference, since EditingSceneData does not override
				// equality.
				var index = _visitedStates.IndexOf(visited);
				if (index <= VisitedStatesCurrentIndex && VisitedStatesCurrentIndex > 0)
				{
					VisitedStatesCurrentIndex -= 1;
				}
				if (index > 0 && index < _visitedStates.Count - 1) //No es la primera ni la ultima que se visito
				{
					var previous = _visitedStates[index - 1];
					var next = _visitedStates[index + 1];
					if (previous.EditingScene == next.EditingScene && previous.EditingTransition == next.EditingTransition)
					{
						RemoveVisited(previous);
					}

				}
				_visitedStates.Remove(visited);
		}

		/// <summary>
		/// Raises the four navigation properties that are computed from the history and index.
		/// </summary>
		private void UpdateBackAndForwardStates()
		{
			RaisePropertyChanged("PreviousStateEnabled");
			RaisePropertyChanged("NextStateEnabled");
			RaisePropertyChanged("PreviousStateName");
			RaisePropertyChanged("NextStateName");
		}

		private void TimelineViewModelOnInvalidActionsRemoved(object sender, EventArgs eventArgs)
		{
			Services.HighlightServices.StopHighlightingInvalidControl();
		}

		/// <summary>
		/// Shows the states preview in animation mode and hides both flags again after one second.
		/// </summary>
		private void DisplayPreviewForAnimations()
		{
			StatesPreviewVisible = true;
			PreviewForAnimationsVisible = true;

			if (_timerForPreviewAnimations != null)
				_timerForPreviewAnimations.Stop();

			_timerForPreviewAnimations = new DispatcherTimer
											 {
												 Interval = new TimeSpan(0, 0, 0, 1)
											 };
			_timerForPreviewAnimations.Tick += (sender, args) =>
												   {
													   StatesPreviewVisible = false;
													   PreviewForAnimationsVisible = false;
													   var timer = sender as DispatcherTimer;
													   timer.Stop();
												   };
			_timerForPreviewAnimations.Start();
		}

		/// <summary>
		/// Dialogs close before the jump, and the entry is opened as a scene or as a transition
		/// depending on what was recorded.
		/// </summary>
		private void GoToScene(int sceneIndex)
		{
			var visitedNode = _visitedStates[sceneIndex];

			CloseDialogs();

			if (visitedNode.EditingTransition == null)
			{
				Services.SceneEditorServices.EditScene(visitedNode.EditingScene, null);
			}
			else
			{
				Services.SceneEditorServices.EditTransition(visitedNode.EditingTransition, null);
			}
		}

		private void AddCurrentSceneToVisitedStates()
		{
			// Nothing is recorded when the current entry already matches the edited scene and
			// transition, so re-entering the same state does not add duplicates.
			if (_visitedStates.Count > 0 && _visitedStates[VisitedStatesCurrentIndex].EditingScene == Services.SceneEditorServices.SourceScene && _visitedStates[VisitedStatesCurrentIndex].EditingTransition == Services.SceneEditorServices.EditedTransition)
				return;

			// Drops forward history before appending. Example: [A,B,C] at index 0, visiting D
			// gives [A,D] at index 1.
			for (int i = _visitedStates.Count - 1; i > VisitedStatesCurrentIndex; i--)
			{
				_visitedStates.RemoveAt(i);
			}
			_visitedStates.Add(new EditingSceneData() { EditingScene = Services.SceneEditorServices.SourceScene, EditingTransition = Services.SceneEditorServices.EditedTransition });

			VisitedStatesCurrentIndex = (_visitedStates.Count - 1);

			UpdateBackAndForwardStates();
		}

		/// <summary>
		/// The flow view model is created lazily, only while the explorer is expanded, visible and
		/// not in animation-preview mode, and its commands are forwarded to this model's commands.
		/// </summary>
		private void UpdateShowExplorer()
		{
			if (!IsExplorerMinimized && !PreviewForAnimationsVisible && StatesPreviewVisible)
			{
				if (FlowViewModel == null)
				{
					var viewModel = new StatesFlowBoundViewModel(Services);
					viewModel.EditState += EditState;
					viewModel.EditTrigger += EditTrigger;
					viewModel.SelectState += SelectState;
					viewModel.DeleteState += DeleteState;
					viewModel.StatesToExport += StatesToExport;

					viewModel.HideExplorer += HideExplorer;
					viewModel.CloseExplorer += CloseExplorer;
					
					viewModel.Bind();

					FlowViewModel = viewModel;
				}
			}
			else if (FlowViewModel != null)
			{
				// FlowViewModel is cleared before the old model is unbound, so bindings stop
				// seeing it before it is released.
				var oldFlowViewModel = FlowViewModel;
				FlowViewModel = null;
				oldFlowViewModel.Unbind();
			}
		}

		private void UpdateEditedState(Scene sourceScene, SceneTransition editedTransition)
		{
			// The handler is detached before the conditional attach so it is never subscribed
			// twice, and it stays attached only while the source scene is the current scene.
			Services.UndoRedoServices.Ended -= OnTransactionEndedWhileEditingSourceState;
			if (sourceScene == Services.SceneEditorServices.CurrentScene)
			{
				Services.UndoRedoServices.Ended += OnTransactionEndedWhileEditingSourceState;
			}

			if (SourceState != null)
			{
				SourceState.Unbind();
				SourceState = null;
			}

			if (TargetState != null)
			{
				TargetState.Unbind();
				TargetState = null;
			}

			if (sourceScene != null)
			{
				// Prefers an incoming "next" transition, falls back to a disconnected one, and may
				// end up null when the scene has neither.
				var incomingTransition = Services.SceneEditorServices.GetTransitionsTo(sourceScene).FirstOrDefault(t => t.IsNext) ??
				 	Services.SceneEditorServices.GetTransitionsTo(sourceScene).FirstOrDefault(t => t.IsDisconnected);
				var sourceState = new StateBoundViewModel
				{
					Scene = sourceScene,
					Services = Services,

					Transition = incomingTransition
				};

				// after renderer has updated, capture thumbnail
				// but don't capture one immediately to avoid a bug
				// where we capture the view while collections are not updated yet, causing
				// wrong captures. So put that inside the dispatcher
				if (IsSourceThumbnailEnabled)
				{
					Action fromCapture = () =>
						{
							// Thumbnails may have been switched off during the delay, so the flag
							// is checked again before capturing.
							if (IsSourceThumbnailEnabled)
							{
								sourceState.InvalidateThumbnail();
							}
						};

					fromCapture.ToUiAction(100);
				}

				sourceState.Bind();
				SourceState = sourceState;
			}

			if (editedTransition != null)
			{
				var targetState = new StateBoundViewModel
				{
					Scene = editedTransition.TargetScene,
					Services = Services,

					Transition = editedTransition,
					Thumbnail = null
				};

				targetState.Bind();
				TargetState = targetState;

				// Syncing this flag raises IsSharedInteraction, but UpdateSharedInteraction
				// changes nothing because the flag now matches the model.
				IsSharedInteraction = Services.SceneEditorServices.IsSharedTransition(editedTransition);
			}

			UpdateIsTimelineVisible();
		}

		private void UpdateHighlightAll()
		{
			// The highlight service is fetched from the container on each toggle rather than
			// cached.
			if (IsHighlightingAllInteractions)
			{
				Services.ContainerServices.GetExportedValue<InteractionsHighlightServices>().EnableHighlightTransitions();
			}
			else
			{
				Services.ContainerServices.GetExportedValue<InteractionsHighlightServices>().DisableHighlightTransitions();
			}
		}


		private void OnPreviewFromHome()
		{
			Services.PreviewServices.PreviewFromHome();
		}		

		private void OnPreviewFromCurrent()
		{
			Services.PreviewServices.PreviewFromCurrentState();
		}

		private void OnPreviewFromPrevious()
		{
			Services.PreviewServices.PreviewFromPreviousState();
		}

		private void OnPreviewFromStart()
		{
			Services.PreviewServices.PreviewFromStart();
		}

		private void OnAddOpeningAnimation()
		{
			var scene = Services.SceneEditorServices.CurrentScene;

			// An animation group is added only when the scene has fewer than two key frames, and
			// the timeline visibility is then recomputed.
			if (scene.KeyFrames.Count < 2)
			{
				TimelineViewModel.AddAnimationGroup.Execute();
				UpdateIsTimelineVisible();
			}

			// mark the opening animation visible so it doesn't get deleted when the last action on it is removed
			if (!Design.GetShowOpeningAnimation(Services.View))
			{
				// Runs inside an undoable transaction named after the extension property.
				Services.ExecuteInsideTransaction(Design.ShowOpeningAnimationExtensionProperty.Name, () =>
				   Design.SetShowOpeningAnimation(Services.View, true));
			}
		}

		private void OnShowExplorer()
		{
			PreviewForAnimationsVisible = false;
			IsExplorerMinimized = false;
		}

		private void OnHideExplorer()
		{
			IsExplorerMinimized = true;
		}

		private void OnHidePreview()
		{
			StatesPreviewVisible = false;
		}

		private void OnCloseExplorer()
		{
			StatesPreviewVisible = false;
		}

		private void OnShowPreviewForAnimations()
		{
			// Does nothing while the full explorer is already shown, so the animation mode never
			// replaces it.
			if (StatesPreviewVisible && !IsExplorerMinimized)
			{
				return;
			}

			PreviewForAnimationsVisible = true;
			StatesPreviewVisible = true;
		}

		private void OnHidePreviewForAnimations()
		{
			// Mirrors the show handler: the full explorer is left untouched.
			if (StatesPreviewVisible && !IsExplorerMinimized)
			{
				return;
			}

			PreviewForAnimationsVisible = false;
			StatesPreviewVisible = false;
		}

		private void OnToggleStatesExplorer()
		{
			StatesPreviewVisible = !StatesPreviewVisible;
			// Focus is returned to the design surface after the toggle.
			Services.Surface.FocusDesignSurface();
		}

		private void UpdateSharedInteraction()
		{
			// Acts only when the flag disagrees with the model's sharing of the edited transition,
			// so syncing the flag from the model never calls MakeShared or MakeExclusive.
			if (IsSharedInteraction != Services.SceneEditorServices.IsSharedTransition(Services.SceneEditorServices.EditedTransition))
			{
				if (IsSharedInteraction)
				{
					Services.SceneEditorServices.MakeShared(Services.SceneEditorServices.EditedTransition);
				}
				else
				{
					Services.SceneEditorServices.MakeExclusive(Services.SceneEditorServices.EditedTransition);
				}
			}
		}

		private void OnStateDeleted(IEnumerable<SceneTransition> transitions)
		{
			// If any selected target is the default scene, the whole deletion is refused with a
			// popup and nothing is removed.
			if (transitions.Any(t => t == null))
			{
				Services.NotificationServices.InformPopup(SR.SceneEditorServicesCannotRemoveTheLastScene);
			}
			else
			{
				Services.SceneEditorServices.RemoveScenesAndTransitions(transitions, false);
			}
		}

		private void OnEditState(SceneTransition transition)
		{
			// A null transition means the default scene is edited; for transitions, dialogs close
			// only for scene or disconnected transitions.
			if (transition == null)
			{
				this.CloseDialogs();
				Services.SceneEditorServices.EditScene(Services.View.DefaultScene, null);
			}
			else
			{
				if (transition.IsToScene || transition.IsDisconnected)
				{
					this.CloseDialogs();
				}

				Services.SceneEditorServices.EditTransition(transition, null);
			}
		}

		private void OnEditTrigger(SceneTransition transition)
		{
			CloseDialogs();

			// Opens the transition's source scene first, so that the trigger resolved from the
			// transition can be selected on that scene.
			Services.SceneEditorServices.EditScene(transition.SourceScene, null);
			Services.SelectionServices.Select(Services.SceneEditorServices.ResolveTrigger(transition, true));
		}
		

		private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
		{
			// Reacts only when the target scene changed or a reload is forced: it rebuilds the
			// state models, releases a hidden or minimized explorer's flow model, then records the
			// history entry.
			if (e.OldTargetScene != e.TargetScene || e.ForceReload)
			{
				UpdateEditedState(Services.SceneEditorServices.SourceScene, Services.SceneEditorServices.EditedTransition);
				if (!StatesPreviewVisible || IsExplorerMinimized)
				{
					if (FlowViewModel != null)
					{
						FlowViewModel.Unbind();
						FlowViewModel = null;

						UpdateShowExplorer();
					}
				}

				AddCurrentSceneToVisitedStates();
			}
		}

		private void OnTransactionEndedWhileEditingSourceState(object sender, UndoableTransactionEndedEventArgs e)
		{
			// Refreshes the source thumbnail now, or marks it pending so re-enabling thumbnails
			// refreshes it; timeline visibility is recomputed because the opening animation flag
			// may have changed.
			if (IsSourceThumbnailEnabled)
			{
				SourceState.InvalidateThumbnail();
			}
			else
			{
				_invalidatePending = true;
			}

			UpdateIsTimelineVisible();
		}

		private void UpdateIsTimelineVisible()
		{
			// The timeline shows while a transition is edited or the view's opening animation is
			// marked visible.
			IsTimelineVisible = Services.SceneEditorServices.IsEditingTransition || Design.GetShowOpeningAnimation(Services.View);
		}
	}
}
