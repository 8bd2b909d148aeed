/*
 * Drives the dialog that adds or redefines an interaction on a trigger element: it picks the
 * triggering event, lets the user choose a target, and records the resulting scene transition. The
 * constructor captures the trigger and any transition being redefined, fills the event list,
 * derives auto-revert and condition defaults from the chosen event, and registers validations.
 * OnBind ties ControlName to the trigger's control label in both directions. Each create handler
 * asks SceneEditorServices for a transition and then calls NotifyClosed. Several handlers first
 * use HasChanges to cancel when a redefinition would change nothing. Any states-flow view model
 * opened for target selection is unbound when the dialog closes.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Expressions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor {
	public class AddInteractionBoundViewModel : AddInteractionViewModel
	{
		/// <summary>
		/// Single service bundle through which every scene, document, platform, container and
		/// environment call in this class goes.
		/// </summary>
		private readonly ViewDesignerServices _services;

		/// <summary>
		/// Calculated property bound to the trigger's control label; assigned only in OnBind, so
		/// OnPropertyChanged and OnUnbind expect binding to have happened first.
		/// </summary>
		private ICalculatedProperty<string> _controlName;

		#region Construction/initialization

		/// <summary>
		/// Steps run in order: the event list must exist before UpdateSelectedEvent reads
		/// SelectedEvent.DataEvent, and validations are registered last. The trigger must have an
		/// owner scene, because its Title is read without a null check.
		/// </summary>
		public AddInteractionBoundViewModel(ViewDesignerServices services, ViewElement trigger, SceneTransition redefinedTransition, bool isAddAtCurrentStateConfirmed)
		{
			_services = services;
			Trigger = trigger;
			OverridenTransition = redefinedTransition;
			var sourceScene = _services.SceneEditorServices.GetOwnerScene(trigger);
			// True when the trigger lives in the current scene, when the caller already confirmed,
			// or when the trigger is the scene view's root content.
			IsAddAtCurrentStateConfirmed = _services.SceneEditorServices.GetOwnerScene(trigger) == _services.SceneEditorServices.CurrentScene || isAddAtCurrentStateConfirmed || trigger == _services.SceneEditorServices.SceneView.Content;
			CurrentStateName = _services.SceneEditorServices.CurrentScene.Title;
			SourceStateName = sourceScene.Title;
			// Url starts as a scheme prefix rather than empty, so the required-URL check does not
			// fail on an untouched field.
			Url = "http://";
			this.GoBack += new DelegateCommand(OnGoBack);
			this.GoToState += new DelegateCommand<DialogState>(OnGoToState);
			this.SelectTargetState += new DelegateCommand(OnSelectTargetState);
			this.SelectScreenTarget += new DelegateCommand(OnSelectScreenTarget);
			this.OpenUrl += new DelegateCommand(OnOpenUrl);
			this.CreateNavigateToUrl += new DelegateCommand(OnCreateNavigateToUrl);
			this.CreateNewScreen += new DelegateCommand(OnCreateNavigateToNewScreen);
			this.CreateNewState += new DelegateCommand(OnCreateNewState);
			this.CreateSwitchTo += new DelegateCommand(OnCreateSwitchTo);
			this.CreateBack += new DelegateCommand(OnCreateBack);

			var screens = services.DocumentTypeServices.GetDocumentServices(DocumentType.Page);
			// Counts project files with the page extension; for example, two page files give true
			// and one gives false. ActiveProject is dereferenced here without a null check.
			this.ProjectHasMoreScreens = services.EnvironmentServices.ActiveProject.EnumerateFiles(f => f.Extension == screens.FileExtension.Extension).Count() > 1;
			this.ScreenHasMoreStates = _services.SceneEditorServices.View.Scenes.Count > 1;

			// InitializeEvents sets ComboSelectedEvent, and UpdateSelectedEvent then works from
			// the event that selection produced.
			InitializeEvents();
			UpdateSelectedEvent();
			InitializeValidations();
		}
		#endregion // Construction/initialization

		#region Data-bindings

		protected override void OnBind()
		{
			base.OnBind();

			// Subscribes to label changes so renames made elsewhere flow back into the dialog;
			// OnUnbind removes this handler.
			_controlName = ViewElementModel.ControlLabel.Bind(this.Trigger);
			_controlName.PropertyValueChanged += OnTriggerNameChanged;
			this.ControlName = _controlName.Get();
		}

		protected override void OnUnbind()
		{
			base.OnUnbind();

			_controlName.PropertyValueChanged -= OnTriggerNameChanged;
		}

		#endregion // Data-bindings

		#region Property Changes

		protected override void OnPropertyChanged(string property)
		{
			base.OnPropertyChanged(property);

			switch (property)
			{
				// Acts only when the dialog value differs from the model label, so a value pushed
				// in from OnTriggerNameChanged is not written back again.
				case "ControlName":
					{
						if (this.ControlName != _controlName.Get())
						{
							// An emptied name is not stored. It is re-checked on the UI thread and
							// replaced with the element's default description. A whitespace-only
							// name is not empty, so it takes the else branch and is written as the
							// name.
							if (String.IsNullOrEmpty(this.ControlName))
							{
								UIElementExtensions.RunOnUi(() => {
									if (String.IsNullOrWhiteSpace(this.ControlName))
										this.ControlName = ViewElementModel.GetDefaultDescription(this.Trigger);
								}, true);
							}
							else
							{
								// Typing exactly the default description stores an empty name. For
								// example, with default "Button 1", typing "Button 1" writes "",
								// and the element keeps no explicit name.
								var name = this.ControlName != ViewElementModel.GetDefaultDescription(this.Trigger) ? this.ControlName : String.Empty;
								_services.SceneEditorServices.UpdateElementName(this.Trigger, name);
							}
						}
					} break;
				// A new event choice resets the auto-revert default and, for the scene-applied
				// event, the condition.
				case "SelectedEvent":
					UpdateSelectedEvent();
					break;
			}
		}

		#endregion // Property Changes

		#region Base Class Overrides

		/// <summary>
		/// The states flow is unbound before the base class reports the result, so its bindings do
		/// not outlive the dialog.
		/// </summary>
		protected override void NotifyClosed(SceneTransition addedTransition, bool transitionOpened, bool isCanceled)
		{
			CloseStatesFlow();
			base.NotifyClosed(addedTransition, transitionOpened, isCanceled);
		}

		#endregion

		#region Initializations

		private void InitializeEvents()
		{
			// Starts from the trigger's events that have no handler yet and then narrows them to
			// those the platform supports. When redefining, the overridden transition's event is
			// added with Prefix, because that event already has a handler and would otherwise be
			// missing.
			var supportedEvents = _services.SceneEditorServices.GetUnhandledEvents(this.Trigger);

			supportedEvents = _services.PlatformServices.SelectSupportedEvents(supportedEvents);
			if (this.OverridenTransition != null) supportedEvents = supportedEvents.Prefix(this.OverridenTransition.DataEvent);

			// The trigger type's design-metadata default event; it is only used for preselection
			// when no transition is being redefined.
			var Defaultsel = this.Trigger.GetDataType().GetMetadata<DesignMetadata, DataEvent>(metadata => metadata.DefaultEvent) as object;
			foreach (var triggerEvt in supportedEvents)
			{
                var metadata = triggerEvt.GetMetadata<DesignEventMetadata>();
                // Events with no design metadata, events marked Ignore, and events whose input
                // kinds the current feature set cannot take never reach the list.
                if (metadata == null || metadata.Ignore) continue;
				// Filter for platform-specific 
				var isSupported = Features.SupportsInputKind(metadata.InputKinds.Select(inp => inp.ToString()));
				if (!isSupported) continue;

				var item = new EventViewModel
				{
					DataEvent = triggerEvt,
					EventLabel = triggerEvt.GetPresentForm(_services.PlatformServices.CurrentDevice, _services.SceneEditorServices.CurrentScene.Title),
					IsConditional = _services.SceneEditorServices.IsConditionalEvent(triggerEvt),
					HasAutoRevert = metadata.AutoRevertEvent != null,
					AutoRevertEvent = metadata.AutoRevertEvent,
					IsSameEventForAutoRevert = metadata.AutoRevertEvent == triggerEvt,
					AutoRevertEventLabel = metadata.AutoRevertEvent != null ? metadata.AutoRevertEvent.GetPresentFormNoTrigger(_services.PlatformServices.CurrentDevice, _services.SceneEditorServices.CurrentScene.Title).ToLower(System.Globalization.CultureInfo.CurrentCulture) : null
				};

                // Events that share a subcategory are grouped. The first event of a group creates
                // the group entry, lends it its conditional and auto-revert flags, and becomes its
                // SelectedEvent. Later members are only appended. The group sits in Events where
                // its first member would have been.
                if (!String.IsNullOrEmpty(metadata.SubCategory))
                {
                    var subcategory = this.Events.OfType<EventSubCategoryViewModel>().FirstOrDefault(c => c.EventLabel == metadata.SubCategory);
                    if (subcategory == null)
                    {
                        subcategory = new EventSubCategoryViewModel
                        {
                            EventLabel = metadata.SubCategory,
                            IsConditional = _services.SceneEditorServices.IsConditionalEvent(triggerEvt),
                            HasAutoRevert = metadata.AutoRevertEvent != null,
                            AutoRevertEvent = metadata.AutoRevertEvent,
							IsSameEventForAutoRevert = metadata.AutoRevertEvent == triggerEvt,
							AutoRevertEventLabel = metadata.AutoRevertEvent != null ? metadata.AutoRevertEvent.GetPresentFormNoTrigger(_services.PlatformServices.CurrentDevice, _services.SceneEditorServices.CurrentScene.Title).ToLower(System.Globalization.CultureInfo.CurrentCulture) : null
						};
                        this.Events.Add(subcategory);
                        subcategory.SelectedEvent = item;
                    }
                    subcategory.Events.Add(item);
                }
                else
                {
                    this.Events.Add(item);
                }

                // When redefining, preselection follows the overridden event, selecting its group
                // entry if it has a subcategory; otherwise the design default event is
                // preselected.
                if (this.OverridenTransition != null)
                {
                    if (this.OverridenTransition.DataEvent == triggerEvt)
                    {
                        this.ComboSelectedEvent = String.IsNullOrEmpty(metadata.SubCategory)
												? (object)item 
												: this.Events.OfType<EventSubCategoryViewModel>().First(c => c.EventLabel == metadata.SubCategory) as object;
					}
                }
                else if (Defaultsel == triggerEvt)
                {
                    this.ComboSelectedEvent = item;
                }
			}
			// Fallback when nothing was preselected: with no overridden transition and no matching
			// default, the first list entry is chosen.
			if (SelectedEvent == null && Events.Count > 0) this.ComboSelectedEvent = Events[0];
			// Swipe availability depends on which events made it into the list, so those
			// properties are refreshed now that it is filled.
			this.RaisePropertyChanged("IsSwipeLeftAvailable", "IsSwipeRightAvailable", "IsSwipeUpAvailable", "IsSwipeDownAvailable");
		}

		#endregion // Initializations

		#region Validations

		private void InitializeValidations()
		{
			this.AddValidation("NewScreenName", ValidateNewScreenName);
			this.AddValidation("Url", ValidateTargetStateUrl);
		}

		private ValidateResult ValidateTargetStateUrl()
		{
			if (this.DialogState != Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.NavigateToUrlTarget)
				return ValidateResult.Ok();

			if (string.IsNullOrEmpty(Url))
				return ValidateResult.Fail(SR.AddInteractionURLIsRequired);

			Uri result;
			if (!Uri.TryCreate(Url, UriKind.Absolute, out result))
				return ValidateResult.Fail(SR.AddInteractionInvalidURLFormat);

			return ValidateResult.Ok();
		}

		private ValidateResult ValidateNewScreenName()
		{
			// Checked only while choosing a new screen under NavigateTarget. The candidate file
			// name is the entered name plus the page extension.
			if (this.DialogState != Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.NavigateTarget || !this.IsSelectingTargetScreen)
				return ValidateResult.Ok();

			// check file name
			var screens = _services.DocumentTypeServices.GetDocumentServices(DocumentType.Page);
			var fileName = this.NewScreenName + screens.FileExtension.Extension;
			// An invalid name is reported by cause, checked in order: empty, then reserved word,
			// and otherwise invalid characters.
			if (!FileExtensions.IsValidFileName(fileName))
			{
				if (string.IsNullOrEmpty(fileName))
					return ValidateResult.Fail(SR.AddInteractionErrorDocumentNameEmpty);

				if (FileExtensions.IsReservedWord(fileName))
					return ValidateResult.Fail(SR.AddInteractionErrorDocumentNameWordsNotValid(FileExtensions.PrintReservedWords(" ")));
				
				return ValidateResult.Fail(SR.AddInteractionErrorDocumentNameCharsNotValid(FileExtensions.PrintReservedChars(" ")));
			}

			// check existing
			if (_services.EnvironmentServices.ActiveProject == null || _services.EnvironmentServices.ActiveProject.GetFile(fileName))
				return ValidateResult.Fail(SR.EditInteractionFileNameAlreadyExists);

			return ValidateResult.Ok();
		}

		#endregion // Validations

		private string GetNewTriggerName()
		{
			// Applies the same rule as the ControlName handler: a name equal to the default
			// description is passed on as empty.
			return ViewElementModel.GetDefaultDescription(this.Trigger) == this.ControlName ? string.Empty : this.ControlName;
		}

		#region Data Source Events

		private void OnTriggerNameChanged(object sender, CalculatedPropertyChangedEventArgs<string> e)
		{
			// The model label is adopted only if the dialog still showed the old label. For
			// example, with old "A", dialog "A" and new "B", ControlName becomes "B"; if the user
			// had typed "X", the rename is ignored.
			if (e.NewValue != this.ControlName && e.OldValue == this.ControlName)
				this.ControlName = e.NewValue;
		}

		#endregion // Data Source Events

		#region Command Handlers

		private void OnGoToState(DialogState state)
		{
			this.DialogState = state;
		}

		private void OnGoBack()
		{
			// Back steps one level up the dialog states. At SelectTarget there is no level above,
			// so the dialog closes as canceled. States not listed here do nothing.
			switch (this.DialogState)
			{
				case Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.SelectTarget:
					NotifyClosed(null, false, true);
					break;
				case Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.NavigateTarget:
				case Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.StateTarget:
				case Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.ConfirmingSourceState:
					OnGoToState(Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.SelectTarget);
					break;
				case Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.NavigateToUrlTarget:
				case Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.NavigateToScreenTarget:
					OnGoToState(Documents.Views.ToolBars.ContextualPropertyEditor.DialogState.NavigateTarget);
					break;
			}
		}

		private void OnSelectTargetState()
		{
			this.OpenStatesFlow(null);
			this.IsSelectingTargetState = true;
		}

		/// <summary>
		/// Only state items that are not switch-to entries are selectable. Among them, the one
		/// whose scene equals the given scene becomes StatesFlowSelectedState.
		/// </summary>
		private void ConfigureFlowSelection(Scene selected = null)
		{
			foreach (var item in this.StatesFlowViewModel.Items.OfType<TargetViewModel>())
			{
				if (item.IsState && !item.IsSwitchTo)
				{
					var state = item as StateViewModel;
					if (state != null && state.Scene == selected)
					{
						StatesFlowSelectedState = state;
					}

					item.IsSelectable = true;
				}
				else item.IsSelectable = false;
			}
		}

		private void OnSelectScreenTarget()
		{
			var documents = _services.DocumentTypeServices.GetDocumentServices(DocumentType.Page);
			// The browser lists only project files with the page extension, one at a time, and
			// opening a file creates a navigate transition to it.
			var browser = _services.ContainerServices.GetExportedValue<IDocumentBrowser>();
			browser.IsMultipleSelection = false;
			browser.BrowseFiles(_services.EnvironmentServices.ActiveProject.EnumerateFiles(f => f.Extension == documents.FileExtension.Extension), false);
			browser.FileOpen += (sender, e) => OnCreateNavigateToScreen(e);

			this.DocumentBrowser = browser;
			this.IsSelectingTargetScreen = true;
		}

		private void OnOpenUrl()
		{
			Uri uri;
			// A URL that does not parse as absolute is ignored without any message.
			bool ok = Uri.TryCreate(Url, UriKind.Absolute, out uri);
			if (ok)
				HyperlinkLoader.Open(uri);
		}

		/// <summary>
		/// No HasChanges check here, so going back always yields a transition. transitionOpened is
		/// false because no new state is created.
		/// </summary>
		private void OnCreateBack()
		{
			var transition = _services.SceneEditorServices.Back(Trigger, SelectedEvent.DataEvent, Condition,
				OldDataEvent, OldCondition, GetNewTriggerName());
			NotifyClosed(transition, false, false);
		}

		private void OnCreateNewState()
		{
			// The auto-revert event comes from the selected event's metadata only when
			// IsAutoRevert is set; a null autoRevert is passed as the boolean flag as well.
			DataEvent autoRevert = null;
			if (IsAutoRevert)
				autoRevert = SelectedEvent.DataEvent.GetMetadata<DesignEventMetadata, DataEvent>(metadata => metadata.AutoRevertEvent);

			var transition = _services.SceneEditorServices.NewScene(Trigger, SelectedEvent.DataEvent, Condition,
				OldDataEvent, OldCondition, autoRevert == null, autoRevert, -1, GetDefaultStateName(), GetNewTriggerName());

			// transitionOpened is true because a new scene was created for the transition.
			NotifyClosed(transition, true, false);
		}

		private void OnCreateSwitchTo()
		{
			DataEvent autoRevert = null;
			if (IsAutoRevert)
				autoRevert = SelectedEvent.DataEvent.GetMetadata<DesignEventMetadata, DataEvent>(metadata => metadata.AutoRevertEvent);

			var targetScene = StatesFlowSelectedState.Scene;

			SceneTransition transition;
			// Tweaking the current scene as the target does not switch to it; a new scene is
			// created exactly as OnCreateNewState does.
			if (targetScene == _services.SceneEditorServices.CurrentScene && TweakTargetState)
			{
				transition = _services.SceneEditorServices.NewScene(Trigger, SelectedEvent.DataEvent, Condition,
				OldDataEvent, OldCondition, autoRevert == null, autoRevert, -1, GetDefaultStateName(),
				GetNewTriggerName());

				NotifyClosed(transition, true, false);
			}
			else
			{
				var nextStates = _services.SceneEditorServices.GetCurrentSceneValidNextStates();

				// A target among the current scene's valid next states, left untweaked, becomes a
				// next-scene transition. An unchanged redefinition, or a null result, cancels
				// instead.
				if (nextStates.Contains(targetScene) && !TweakTargetState)
				{
					if (!HasChanges(Commands.Next(targetScene.Id, autoRevert, -1)))
					{
						this.CancelDialog();
						return;
					}

					transition = _services.SceneEditorServices.NextScene(Trigger, SelectedEvent.DataEvent, Condition,
						targetScene, OldDataEvent, OldCondition, autoRevert, -1, GetNewTriggerName());
					if (transition == null)
					{
						this.CancelDialog();
						return;
					}

					NotifyClosed(transition, false, false);
				}
				else
				{
					// Other targets: an untweaked, unchanged redefinition cancels. Tweaking copies
					// the target into a new scene.
					if (!TweakTargetState && !HasChanges(Commands.SwitchTo(targetScene.Id, autoRevert, -1)))
					{
						this.CancelDialog();
						return;
					}

					if (TweakTargetState)
					{
						transition = _services.SceneEditorServices
							.CopyScene(Trigger, SelectedEvent.DataEvent, Condition, targetScene,
							OldDataEvent, OldCondition, autoRevert, -1, GetDefaultStateName(),
							GetNewTriggerName(), true);
					}
					else
					{
						// An orphan target, other than the current scene and not an ancestor of
						// it, is reparented under the current scene; every other target gets a
						// plain switch-to.
						if (_services.SceneEditorServices.IsOrphan(targetScene) && targetScene != _services.SceneEditorServices.CurrentScene && !_services.SceneEditorServices.IsAncestorOf(targetScene, _services.SceneEditorServices.CurrentScene))
						{
							transition = _services.SceneEditorServices.ReparentScene(Trigger, SelectedEvent.DataEvent, Condition, targetScene, OldDataEvent, OldCondition, autoRevert, -1, GetNewTriggerName(), false);
						}
						else
						{
							transition = _services.SceneEditorServices.SwitchToScene(Trigger, SelectedEvent.DataEvent,
								Condition, targetScene,
								OldDataEvent, OldCondition, autoRevert, -1, GetNewTriggerName(), false);
						}
					}

					if (transition == null)
					{
						this.CancelDialog();
						return;
					}

					NotifyClosed(transition, true, false);
				}
			}
		}

		private void OnCreateNavigateToNewScreen()
		{
			var project = _services.EnvironmentServices.ActiveProject;
			var view = (View)_services.EnvironmentServices.ActiveDocument.Content;
			// The new page takes the device, viewbox size and canvas size of the active view.
			var options = new CreatePageDocumentOptions { Device = view.Device, ViewboxSize = view.Content.Viewbox.Size, CanvasSize = view.Content.Viewbox.ActualSize };

			// With no project or a loose-files project, a standalone document is created;
			// otherwise it is created in the project as a tracked file.
			var file = project == null || project.IsForLooseFiles ?
					_services.EnvironmentServices.CreateNewDocument(DocumentType.Page, NewScreenName,
					options)
				:
					_services.EnvironmentServices.CreateNewDocument(project, DocumentType.Page, RepositoryOptions.Tracked, NewScreenName,
					options);

			file.WasCreatedFromNavigation = true;
			// Open the screen
			_services.EnvironmentServices.OpenAndActivate(file, new AsyncCallback<DataObject>(result => { }));

			// Create the transition
			var transition = _services.SceneEditorServices.NavigateToScreen(Trigger, SelectedEvent.DataEvent,
				file.Content, string.Empty, 
				Condition, OldDataEvent, OldCondition, Devices.IsIOS(view.Device.Id) ? NavigateTransitionType.Transition : NavigateTransitionType.None, 
				Devices.IsIOS(view.Device.Id) ? 300 : 0, Direction.Left, GetNewTriggerName());
			
			// Activate current screen
			_services.EnvironmentServices.Activate(file);
			NotifyClosed(transition, false, false);		
		}

		private void OnCreateNavigateToScreen(FileOpenEventArgs e)
		{
			// An unchanged redefinition of a navigate to the chosen file and argument closes as
			// canceled instead of creating a transition.
			if (!HasChanges(Commands.Navigate(e.File.File.Content, e.File.Argument, NavigateTransitionType.None, 0, Direction.Left)))
			{
				this.CancelDialog();
				return;
			}

			var transition = _services.SceneEditorServices.NavigateToScreen(Trigger, SelectedEvent.DataEvent, 
				e.File.File.Content, e.File.Argument, 
				Condition, OldDataEvent, OldCondition, 
				Devices.IsIOS(_services.View.Device.Id) ? NavigateTransitionType.Transition : NavigateTransitionType.None, 
				Devices.IsIOS(_services.View.Device.Id) ? 300 : 0, Direction.Left, GetNewTriggerName());

			if (transition == null)
			{
				this.CancelDialog();
				return;
			}

			NotifyClosed(transition, false, false);
		}

		private void OnCreateNavigateToUrl()
		{
			// Redefining with the same event, URL and condition closes as canceled instead.
			if (!HasChanges(Commands.OpenUrl(Url)))
			{
				this.CancelDialog();
				return;
			}

			var transition = _services.SceneEditorServices.OpenUrl(Trigger, SelectedEvent.DataEvent, 
				Url, 
				Condition, OldDataEvent, OldCondition, GetNewTriggerName());

			if (transition == null)
			{
				this.CancelDialog();
				return;
			}

			NotifyClosed(transition, false, false);
		}

		private bool HasChanges(Command newCommand)
		{
			// True whenever no transition is being redefined. Otherwise it is false only when
			// event, command and condition all match. For example, redefining a switch-to with the
			// same event, target and condition gives false, so callers cancel.
			return this.OverridenTransition == null || this.OverridenTransition.DataEvent != this.SelectedEvent.DataEvent || !this.OverridenTransition.MatchesCommand(newCommand) || !this.OverridenTransition.MatchesCondition(this.Condition);
		}

		private void CancelDialog()
		{
			// Closes with no transition, nothing opened, and the canceled flag set.
			NotifyClosed(null, false, true);
		}

		#endregion // Command Handlers

		#region Implementation

		private void UpdateSelectedEvent()
		{
			var selectedEvent = this.SelectedEvent.DataEvent;
			var metadata = selectedEvent.GetMetadata<DesignEventMetadata>();
			// IsAutoRevert takes the metadata's AutoRevertByDefault only when the event has an
			// auto-revert event; otherwise it is false.
			if (metadata != null && metadata.AutoRevertEvent != null)
				IsAutoRevert = metadata.AutoRevertByDefault;
			else
				IsAutoRevert = false;

			// The scene-applied event is conditioned on the current scene's id. Other events leave
			// the existing Condition unchanged.
			if (selectedEvent == Content.SceneAppliedEvent)
			{
				this.Condition = new SceneCondition(this._services.SceneEditorServices.CurrentScene.Id);
			}
		}

		private void OpenStatesFlow(Scene selected = null)
		{
			// Any earlier flow is unbound first, so only one bound flow model exists at a time.
			CloseStatesFlow();

			this.StatesFlowViewModel = new Documents.Views.ToolBars.States.StatesFlowBoundViewModel(_services)
			{
				AreItemsRenamable = false,
			};
			// Selection is configured only after Bind, over the bound model's items.
			this.StatesFlowViewModel.Bind();
			ConfigureFlowSelection(selected);
		}

		private void CloseStatesFlow()
		{
			if (this.StatesFlowViewModel != null)
			{
				this.StatesFlowViewModel.Unbind();
				this.StatesFlowViewModel = null;
			}
		}

		private string GetDefaultStateName()
		{
			// The default scene name depends on the current scene, the selected event, the trigger
			// and the name currently shown in the dialog.
			return _services.SceneEditorServices.GetDefaultSceneName(_services.SceneEditorServices.CurrentScene, SelectedEvent.DataEvent, Trigger, this.ControlName);
		}

		#endregion // Implementation
	}
}
