/*
 * Drives the popup that edits one existing interaction: a trigger element, its scene transition,
 * and the event that fires it. It turns property edits from the view into updates of the
 * transition's model command. The constructor records the trigger, transition and current scene
 * title, picks the change notice, wires the commands, then builds the event list, target
 * description, URL validation and navigation fields. OnBind subscribes to undo/redo transaction
 * endings and to the trigger's calculated label, and OnUnbind detaches both, so each bind needs a
 * matching unbind. Changing the selected event or the URL rebuilds the whole transition through
 * the scene editor services and reports the result with NotifyUpdated.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Transactions;
	using Infragistics.Prototypes.Activation;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Documents.Views.ToolBars.States;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Extensions.Commands;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Files;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Data.Commands;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Views.Interactions;
	using Infragistics.Prototypes.Model.Views.Operations;
	using Infragistics.Prototypes.Model.Views.Platforms;
	using Infragistics.Prototypes.Services;


	/// <summary>
	/// The view model keeps working copies of the transition's settings in its own properties and
	/// pushes each change back to the model only when it differs from the model's value.
	/// </summary>
	public class EditInteractionBoundViewModel : EditInteractionViewModel
	{
		private readonly ViewDesignerServices _services;
		/// <summary>
		/// Calculated label of the trigger; it stays null until OnBind runs, so OnPropertyChanged
		/// and OnUnbind rely on a prior bind.
		/// </summary>
		private Infragistics.Prototypes.Model.Expressions.ICalculatedProperty<string> _controlName;

		public EditInteractionBoundViewModel(ViewDesignerServices services, ViewElement trigger, SceneTransition currentTransition, bool isNew, bool isOverriden, bool isEditAtCurrentStateConfirmed)
		{
			_services = services;

			DialogState = EditDialogState.Editing;

			Trigger = trigger;
			EditedTransition = currentTransition;
			CurrentStateTitle = services.SceneEditorServices.CurrentScene.Title;    
            
			// The edit counts as being at the current state when the trigger belongs to the
			// current scene, or when the trigger is the scene view's own content.
			bool isEditAtCurrentState = ReferenceEquals(_services.SceneEditorServices.GetOwnerScene(trigger), _services.SceneEditorServices.CurrentScene) || ReferenceEquals(trigger, _services.SceneEditorServices.SceneView.Content);
			// Editing at the current state needs no confirmation, so the flag is forced to true;
			// otherwise the caller's value is kept.
			IsEditAtCurrentStateConfirmed = isEditAtCurrentState ? true : isEditAtCurrentStateConfirmed;

			// New interactions get the "added" notice. Overridden ones get "modified" at the
			// current state and "overridden" elsewhere. When neither flag is set, no notice text
			// is assigned.
			IsChanged = isNew ? true : isOverriden;
			if (isNew)
			{
				InteractionChangeText = SR.EditInteractionInteractionAddedPopup;
			}
			else if (isOverriden)
			{
				if (isEditAtCurrentState)
				{
					InteractionChangeText = SR.EditInteractionInteractionModifiedPopup;
				}
				else
				{
					InteractionChangeText = SR.EditInteractionInteractionOverridenPopup;
				}
			}

			OpenInteraction = new DelegateCommand(OnOpenInteraction);
			this.OpenUrl += new DelegateCommand(this.OnOpenUrl);
			this.GoBack += new DelegateCommand(this.OnGoBack);
			this.EditOptions += new DelegateCommand(this.OnEditOptions);
			UpdateUrl += new DelegateCommand(OnUpdateUrl);
			this.SelectedEventChanged += new DelegateCommand(this.OnSelectedEventChanged);

			// InitializeEvents must run before InitializeTargetState, because UpdateOptions reads
			// SelectedEvent.HasAutoRevert for state targets.
			this.InitializeEvents();
			this.InitializeTargetState();
			this.InitializeValidations();
			this.InitializaNavigateToFields();
		}

		protected override void OnBind()
		{
			base.OnBind();

			// After every undo/redo transaction ends, the auto-revert options are refreshed from
			// the model.
			_services.UndoRedoServices.Ended += OnEnded;

			_controlName = ViewElementModel.ControlLabel.Bind(this.Trigger);
			_controlName.PropertyValueChanged += this.OnTriggerNameChanged;
			// Seeding ControlName from the model means the resulting ControlName change matches
			// _controlName.Get() and writes nothing back.
			ControlName = _controlName.Get();
		}

		protected override void OnUnbind()
		{
			// Leaving options mode first means a later bind starts on the main editing page.
			IsEditingOptions = false;
			_services.UndoRedoServices.Ended -= OnEnded;

			_controlName.PropertyValueChanged -= this.OnTriggerNameChanged;
			base.OnUnbind();
		}

		protected override void OnPropertyChanged(string property)
		{
			base.OnPropertyChanged(property);

			if (property == "ControlName")
			{
				// Only a name that differs from the model's label is written back.
				if (this.ControlName != this._controlName.Get())
				{
					// Cleared text is checked again later on the UI thread, and the default
					// description is restored only if the field is still blank.
					if (string.IsNullOrEmpty(this.ControlName))
					{
						UIElementExtensions.RunOnUi(delegate
							{
								if (string.IsNullOrWhiteSpace(this.ControlName))
								{
									this.ControlName = ViewElementModel.GetDefaultDescription(this.Trigger);
								}
							});
					}
					else
					{
						// Text equal to the default description is sent as an empty string, and
						// any other text is sent as typed.
						string oldDescription = this.ControlName != ViewElementModel.GetDefaultDescription(this.Trigger) ? this.ControlName : string.Empty;

						this._services.SceneEditorServices.UpdateElementName(Trigger, oldDescription);
					}
				}
			}
			else if (property == "IsAutoRevert")
			{
				// GetAutoRevertEvent returns null when IsAutoRevert is off, so turning the option
				// off passes null here.
				_services.SceneEditorServices.SetAutoRevertEvent(EditedTransition.Command, this.GetAutoRevertEvent());
			}
			else if (property == "RevertDuration")
			{
				_services.ExecuteInsideTransaction(SR.TransactionChangeToggleOption, delegate
					{
						_services.SceneEditorServices.UpdateViewObject<Command>(EditedTransition.Command, delegate(Command element)
							{
								// The command must implement IWithAutoRevertCommand, or this cast
								// throws.
								IWithAutoRevertCommand navigateEditedTransition = (IWithAutoRevertCommand)element;
								navigateEditedTransition.AutoRevertDuration = RevertDuration;
							});
					});
			}
			else if (property == "TransitionType")
			{
				// The model is written only when the type actually differs, so echoing the model's
				// own value does nothing.
				if (((CommandNavigate)(this.EditedTransition.Command)).Transition.Type != this.TransitionType)
				{
					_services.ExecuteInsideTransaction(SR.TransactionChangeToggleOption, delegate
						{
							_services.SceneEditorServices.UpdateViewObject<Command>(EditedTransition.Command, delegate(Command element)
								{
									CommandNavigate navigateEditedTransition = (CommandNavigate)element;
									navigateEditedTransition.Transition.Type = this.TransitionType;

									// Cut forces a zero duration. Other types take the typed
									// duration, with 0 replaced by 300; for example, switching
									// from Cut, whose duration is 0, to another type stores 300.
									if (this.TransitionType == NavigateTransitionType.Cut)
									{
										navigateEditedTransition.Transition.Duration = 0;
									}
									else
									{
										// TransitionDuration is written and parsed with the current
										// culture; its setter refuses non-numeric text.
										double duration = double.Parse(this.TransitionDuration);
										navigateEditedTransition.Transition.Duration = duration == 0 ? 300 : duration;
									}

									// A non-Cut type needs a direction, so None becomes Right; for
									// example, Cut with None changed to another type gets Right.
									if (this.TransitionType != NavigateTransitionType.Cut && this.TransitionDirection == Direction.None)
									{
										navigateEditedTransition.Transition.Direction = Direction.Right;
									}
									else
									{
										navigateEditedTransition.Transition.Direction = this.TransitionDirection;
									}
								});
						});
				}
			}
			else if (property == "TransitionDirection")
			{
				CommandNavigate navEditedTransition = (CommandNavigate)(this.EditedTransition.Command);
				if (navEditedTransition.Transition.Direction != this.TransitionDirection)
				{
					// For non-Cut transitions, None is not written, so the model keeps its
					// previous direction.
					if (navEditedTransition.Transition.Type != NavigateTransitionType.Cut && this.TransitionDirection == Direction.None)
					{
						return;
					}
					else
					{
						_services.ExecuteInsideTransaction(SR.TransactionChangeToggleOption, delegate
							{
								_services.SceneEditorServices.UpdateViewObject<Command>(EditedTransition.Command, delegate(Command element)
									{
										CommandNavigate navigateEditedTransition = (CommandNavigate)element;
										navigateEditedTransition.Transition.Direction = this.TransitionDirection;
									});
							});
					}
				}
			}
			else if (property == "TransitionDuration")
			{
				// The duration is stored only when the parsed value differs from the model's
				// duration.
				var transitionDuration = double.Parse(this.TransitionDuration);
				if (((CommandNavigate)(this.EditedTransition.Command)).Transition.Duration != transitionDuration)
				{
					_services.ExecuteInsideTransaction(SR.TransactionChangeToggleOption, delegate
						{
							_services.SceneEditorServices.UpdateViewObject<Command>(EditedTransition.Command, delegate(Command element)
								{
									CommandNavigate navigateEditedTransition = (CommandNavigate)element;
									navigateEditedTransition.Transition.Duration = transitionDuration;
								});
						});
				}
			}
		}

		private void OnEnded(object sender, UndoableTransactionEndedEventArgs e)
		{
			UpdateOptions();
		}

		private void OnTriggerNameChanged(object sender, Infragistics.Prototypes.Model.Expressions.CalculatedPropertyChangedEventArgs<string> e)
		{
			// The new model label is adopted only while the field still shows the old label, so
			// text the user is typing is not overwritten.
			if (!string.Equals(e.NewValue, this.ControlName) && string.Equals(e.OldValue, this.ControlName))
			{
				this.ControlName = e.NewValue;
			}
		}

		private void InitializeTargetState()
		{
			// The target kind is tested in order Back, Close, Url, Navigation, and anything else
			// is treated as a state in this view.
			if (this.EditedTransition.IsBack)
			{
				this.TargetType = TargetType.Back;
			}
			else if (this.EditedTransition.IsClose)
			{
				this.TargetType = TargetType.Close;
			}
			else if (this.EditedTransition.IsOpenUrl)
			{
				this.TargetType = TargetType.Url;
				this.Url = ((UrlTarget)this.EditedTransition.Target).Url;
				// The URL as first loaded is kept separately from the editable Url.
				this.OriginalUrl = this.Url;
			}
			else if (this.EditedTransition.IsNavigation)
			{
				this.TargetType = TargetType.Screen;

				// Screen target details arrive through a callback. When the load does not succeed,
				// the label, thumbnail and error kind are left unchanged.
				TargetInfoLoader.GetTargetInfo(_services, EditedTransition.Target, result =>
					{
						if (result.Succeeded)
						{
							if (result.Data.ErrorKind == TargetErrorKind.None)
							{
								this.StateLabel = result.Data.Label;
							}
							else
							{
								// Default to the target name
								this.StateLabel = ((NavigateTarget)this.EditedTransition.Target).Screen.FullName;
							}

							// The thumbnail and error kind are copied even when the label falls
							// back to the screen's full name.
							this.Thumbnail = result.Data.Thumbnail;
							this.ErrorKind = result.Data.ErrorKind;
						}
					});
			}
			else
			{
				this.TargetType = TargetType.State;

				var targetScene = this.EditedTransition.TargetScene;
				this.StateLabel = targetScene.Title;
				DocRef docRef = DocRef.GetDocumentId(this._services.View);
				// The thumbnail of the target scene is fetched at large size from the document
				// that owns this view.
				Thumbnail = _services.ThumbnailServices.GetThumbnail(docRef, new ViewThumbnailRenderOptions(targetScene.Id, null, ThumbnailSize.Large));

				UpdateOptions();

				// A transition fired by the scene-applied event gets a condition on its source
				// scene.
				if (EditedTransition.DataEvent == Content.SceneAppliedEvent)
				{
					Condition = new SceneCondition(EditedTransition.SourceScene.Id);
				}
			}
		}

		private void UpdateOptions()
		{
			if (this.TargetType == TargetType.State)
			{
				// The original duration is the latest end time among the target scene's
				// operations, or 0 when there are none; for example, operations ending at 200 and
				// 450 ms give 450. HasDuration is true only when this value is above 0.
				this.OriginalRevertDuration = EditedTransition.TargetScene.Operations.Any() ? EditedTransition.TargetScene.Operations.Max(op => op.EndTimeMilliseconds) : 0;
				RevertDuration = GetCurrentRevertDuration();
				HasDuration = OriginalRevertDuration > 0;
				IsAutoRevert = EditedTransition.AutoRevertEvent != null;
				// Options appear only for state targets whose selected event supports auto-revert.
				HasOptions = SelectedEvent.HasAutoRevert;
			}
			else
			{
				HasOptions = false;
			}
		}

		/// <summary>
		/// Uses the command's own revert duration; a result of -1 means none is set, and the
		/// scene's original duration is used instead.
		/// </summary>
		private int GetCurrentRevertDuration()
		{
			var revertDuration = Commands.GetRevertDuration(EditedTransition.Command);
			if (revertDuration != -1)
			{
				return revertDuration;
			}

			return OriginalRevertDuration;
		}

		private void InitializaNavigateToFields()
		{
			// Initialize fields only if it's a navigation transition
			if (EditedTransition.IsNavigation)
			{
				// The duration is kept as current-culture text, so the later double.Parse calls
				// read it back under the same culture.
				this.TransitionDuration = ((CommandNavigate)this.EditedTransition.Command).Transition.Duration.ToString(CultureInfo.CurrentCulture);
				this.TransitionType = ((CommandNavigate)this.EditedTransition.Command).Transition.Type;
				this.TransitionDirection = ((CommandNavigate)this.EditedTransition.Command).Transition.Direction;
			}
		}

		private void InitializeEvents()
		{
			// The selected event might not yet be added to the element. We may need to add it to the list here.
			var events = _services.SceneEditorServices.GetUnhandledEvents(Trigger).Prefix(this.EditedTransition.DataEvent);

			// Filter events based. (design events, custom events, and/or platform inputs)
			events = _services.PlatformServices.SelectSupportedEvents(events);

			// Events with no design metadata, or marked Ignore, are skipped. Events with
			// unsupported input kinds are also dropped, except the transition's own event, so the
			// current event stays listed.
			foreach (var dataEvent in events)
			{
				var metadata = dataEvent.GetMetadata<DesignEventMetadata>();
				if (metadata == null || metadata.Ignore) continue;

				if (this.EditedTransition.DataEvent != dataEvent && !Features.SupportsInputKind(metadata.InputKinds.Select(inp => inp.ToString())))
				{
					continue;
				}

				var eventViewModel = new EventViewModel
					{
						DataEvent = dataEvent,
						EventLabel = dataEvent.GetPresentForm(this._services.PlatformServices.CurrentDevice, this._services.SceneEditorServices.CurrentScene.Title),
						IsConditional = _services.SceneEditorServices.IsConditionalEvent(dataEvent),
						HasAutoRevert = metadata.AutoRevertEvent != null,
						AutoRevertEvent = metadata.AutoRevertEvent,
						IsSameEventForAutoRevert = metadata.AutoRevertEvent == dataEvent,
						AutoRevertEventLabel = metadata.AutoRevertEvent != null ? metadata.AutoRevertEvent.GetPresentFormNoTrigger(this._services.PlatformServices.CurrentDevice, this._services.SceneEditorServices.CurrentScene.Title).ToLower(CultureInfo.CurrentCulture) : null,
					};

				// The first event in a subcategory creates the group and becomes its selected
				// entry. Later events in that subcategory are only appended to the group.
				if (!string.IsNullOrEmpty(metadata.SubCategory))
				{
					var subCategoryViewModel = this.Events.OfType<EventSubCategoryViewModel>().FirstOrDefault(c => c.EventLabel == metadata.SubCategory);
					if (subCategoryViewModel == null)
					{
						subCategoryViewModel = new EventSubCategoryViewModel
							{
								EventLabel = metadata.SubCategory,
								IsConditional = _services.SceneEditorServices.IsConditionalEvent(dataEvent),
								HasAutoRevert = metadata.AutoRevertEvent != null,
								AutoRevertEvent = metadata.AutoRevertEvent,
								IsSameEventForAutoRevert = metadata.AutoRevertEvent == dataEvent,
								AutoRevertEventLabel = metadata.AutoRevertEvent != null ? metadata.AutoRevertEvent.GetPresentFormNoTrigger(this._services.PlatformServices.CurrentDevice, this._services.SceneEditorServices.CurrentScene.Title).ToLower(CultureInfo.CurrentCulture) : null,
							};
						this.Events.Add(subCategoryViewModel);

						subCategoryViewModel.SelectedEvent = eventViewModel;
					}

					subCategoryViewModel.Events.Add(eventViewModel);
				}
				else
				{
					Events.Add(eventViewModel);
				}

				if (this.EditedTransition.DataEvent == dataEvent)
				{
					this.SelectedEvent = eventViewModel;
				}
			}

			// When the transition's event was not listed, the first entry is selected; this entry
			// may be a subcategory group.
			if (this.SelectedEvent == null && this.Events.Count > 0)
			{
				this.SelectedEvent = this.Events[0];
			}

			// Raised once after the list is built, so the swipe availability flags are read again.
			RaisePropertyChanged("IsSwipeLeftAvailable", "IsSwipeRightAvailable", "IsSwipeUpAvailable", "IsSwipeDownAvailable");
		}

		private void InitializeValidations()
		{
			this.AddValidation("Url", this.ValidateTargetStateUrl);
		}

		private ValidateResult ValidateTargetStateUrl()
		{
			// A URL is required and must parse as an absolute URI only when the target is a URL.
			// For example, relative text fails with the invalid-format message. Every other target
			// type passes.
			if (this.TargetType == TargetType.Url)
			{
				if (string.IsNullOrEmpty(this.Url))
				{
					return ValidateResult.Fail(SR.AddInteractionURLIsRequired);
				}
				else
				{
					Uri uri;
					if (!Uri.TryCreate(this.Url, UriKind.Absolute, out uri))
					{
						return ValidateResult.Fail(SR.AddInteractionInvalidURLFormat);
					}
				}
			}

			return ValidateResult.Ok();
		}

		private CommandCondition GetNewCondition()
		{
			// Only the scene-applied event gets a condition, tied to the current scene; every
			// other event gets no condition.
			if (SelectedEvent.DataEvent == Content.SceneAppliedEvent)
			{
				return new SceneCondition(_services.SceneEditorServices.CurrentScene.Id);
			}
			else
			{
				return null;
			}
		}

		private void OnSelectedEventChanged()
		{
			// The transition is rebuilt only while bound and valid, and only when the selected
			// event really differs from the transition's event.
			if (IsBound && IsValid && SelectedEvent.DataEvent != EditedTransition.DataEvent)
			{
				UpdateInteraction();
			}
		}

		private void UpdateInteraction()
		{
			// Each branch rebuilds the transition for its target kind. It passes the new event and
			// condition along with the old event and condition, so the services can identify the
			// interaction being replaced.
			SceneTransition updatedTransition;
			if (this.EditedTransition.IsBack)
			{
				updatedTransition = _services.SceneEditorServices.Back(Trigger, SelectedEvent.DataEvent, GetNewCondition(), this.EditedTransition.DataEvent, this.EditedTransition.Condition, null);
			}
			else if (this.EditedTransition.IsClose)
			{
				updatedTransition = _services.SceneEditorServices.Close(Trigger, SelectedEvent.DataEvent, GetNewCondition(), this.EditedTransition.DataEvent, this.EditedTransition.Condition, null);
			}
			else if (this.EditedTransition.IsNavigation)
			{
				var target = (NavigateTarget)this.EditedTransition.Target;
				updatedTransition = _services.SceneEditorServices.NavigateToScreen(
					Trigger,
					this.SelectedEvent.DataEvent,
					target.Screen,
					target.ScreenScene,
					GetNewCondition(),
					this.EditedTransition.DataEvent,
					this.EditedTransition.Condition,
					this.TransitionType,
					double.Parse(this.TransitionDuration),
					this.TransitionDirection,
					null);
			}
			else if (this.EditedTransition.IsOpenUrl)
			{
				var target = (UrlTarget)this.EditedTransition.Target;
				updatedTransition = _services.SceneEditorServices.OpenUrl(Trigger, SelectedEvent.DataEvent, target.Url, GetNewCondition(), this.EditedTransition.DataEvent, this.EditedTransition.Condition, null);
			}
			else if (this.EditedTransition.IsNext)
			{
				// A next-scene transition keeps NextScene only when its source is the current
				// scene; from another scene it is rebuilt as SwitchToScene.
				if (ReferenceEquals(EditedTransition.SourceScene, _services.SceneEditorServices.CurrentScene))
				{
					updatedTransition = _services.SceneEditorServices.NextScene(Trigger, SelectedEvent.DataEvent, GetNewCondition(), this.EditedTransition.TargetScene, this.EditedTransition.DataEvent, this.EditedTransition.Condition, GetAutoRevertEvent(), RevertDuration, null, false);
				}
				else
				{
					updatedTransition = _services.SceneEditorServices.SwitchToScene(Trigger, SelectedEvent.DataEvent, GetNewCondition(), this.EditedTransition.TargetScene, this.EditedTransition.DataEvent, this.EditedTransition.Condition, GetAutoRevertEvent(), RevertDuration, null, false);
				}
			}
			else if (this.EditedTransition.IsSwitchTo)
			{
				updatedTransition = _services.SceneEditorServices.SwitchToScene(Trigger, SelectedEvent.DataEvent, GetNewCondition(), this.EditedTransition.TargetScene, this.EditedTransition.DataEvent, this.EditedTransition.Condition, GetAutoRevertEvent(), RevertDuration, null, false);
			}
			else
			{
				// Any other transition kind cannot be rebuilt here.
				throw new NotSupportedException("Unsupported transition type");
			}

			// A null result from the services leads to no notification.
			if (updatedTransition != null)
			{
				this.NotifyUpdated(updatedTransition);
			}
		}

		/// <summary>
		/// Returns null when auto-revert is off. Otherwise it returns the event named by the
		/// selected event's metadata, or the selected event itself when the metadata names none.
		/// </summary>
		private DataEvent GetAutoRevertEvent()
		{
			if (!this.IsAutoRevert)
			{
				return null;
			}

			return SelectedEvent.DataEvent.GetMetadata<DesignEventMetadata, DataEvent>(metadata => metadata.AutoRevertEvent ?? SelectedEvent.DataEvent);
		}

		private void OnUpdateUrl()
		{
			// The transition is rebuilt only while bound and valid, and only when the edited URL
			// differs from the target's URL.
			if (IsBound && IsValid)
			{
				var target = (UrlTarget)this.EditedTransition.Target;
				if (target.Url != this.Url)
				{
					var updatedTransition = _services.SceneEditorServices.OpenUrl(Trigger, this.SelectedEvent.DataEvent, this.Url, GetNewCondition(), this.EditedTransition.DataEvent, this.EditedTransition.Condition, null);
					NotifyUpdated(updatedTransition);
				}
			}
		}

		private void OnEditOptions()
		{
			this.IsEditingOptions = true;
		}

		private void OnOpenInteraction()
		{
			// Only navigation targets open anything, and nothing happens when the project has no
			// file for the target screen.
			if (EditedTransition.IsNavigation)
			{
				var target = (NavigateTarget)EditedTransition.Target;

				File toOpen = _services.EnvironmentServices.ActiveProject.GetFile(target.Screen);
				if (toOpen != null)
				{
					// A named screen scene is passed on so that scene is opened; a failed open
					// shows a warning popup in both branches.
					if (!string.IsNullOrEmpty(target.ScreenScene))
					{
						_services.EnvironmentServices.OpenAndActivate(toOpen, result =>
							{
								if (!result.Succeeded)
								{
									_services.NotificationServices.WarningPopup(SR.StateFlowUnableToOpenSelectedScreen);
								}
							}, target.ScreenScene);
					}
					else
					{
						_services.EnvironmentServices.OpenAndActivate(toOpen, result =>
							{
								if (!result.Succeeded)
								{
									_services.NotificationServices.WarningPopup(SR.StateFlowUnableToOpenSelectedScreen);
								}
							});
					}
				}
			}
		}

		private void OnOpenUrl()
		{
			Uri uri;
			// Text that is not an absolute URI is ignored without any message.
			if (Uri.TryCreate(Url, UriKind.Absolute, out uri))
			{
				Infragistics.Prototypes.Extensions.HyperlinkLoader.Open(uri);
			}
		}

		private void OnGoBack()
		{
			// Back moves up one level at a time: from source confirmation to editing, then from
			// options to editing, and only then closes the popup.
			if (this.DialogState == EditDialogState.ConfirmingSourceState)
			{
				this.DialogState = EditDialogState.Editing;
			}
			else if (IsEditingOptions)
			{
				IsEditingOptions = false;
			}
			else
			{
				this.NotifyClosed();
			}
		}
	}
}
