/*
 * Backs the contextual editor for one existing interaction: a trigger element plus a
 * SceneTransition that fires on an event and leads to a state, screen, URL, back or close target.
 * The constructor fills the event list, target details, URL validation and navigation fields from
 * the transition, in that order, because the state branch of target setup reads the selected
 * event. While bound, edits made in the editor are pushed into the model through the scene editor
 * services, mostly inside undoable transactions, and the end of any transaction refreshes the
 * auto-revert options. Changing the event or URL rebuilds the transition and reports it through
 * NotifyUpdated.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Transactions;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Documents.Views.ToolBars.States;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Expressions;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Flows;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Data.Commands;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Prototypes.Model.Views.Operations;
    using Infragistics.Prototypes.Model.Views.Platforms;
    using Infragistics.Prototypes.Services;

    public class EditInteractionBoundViewModel : EditInteractionViewModel
    {
        #region Members

        /// <summary>
        /// Shared designer services; model edits, thumbnails, platform queries and notifications
        /// all go through this object.
        /// </summary>
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Resolved from the container once, in the constructor; used only to load screen info for
        /// navigation targets.
        /// </summary>
        private readonly TargetInfoLoader _targetInfoLoader;

        /// <summary>
        /// Live binding to the trigger's control label, created in OnBind and detached in OnUnbind,
        /// so it is only usable between those calls; OnPropertyChanged compares the edited name
        /// against it.
        /// </summary>
        private ICalculatedProperty<string> _controlName;

        #endregion Members

        #region constructor

        public EditInteractionBoundViewModel(
            ViewDesignerServices services, 
            ViewElement trigger, 
            SceneTransition currentTransition,
            bool isNew, 
            bool isOverriden,
            bool isEditAtCurrentStateConfirmed) 
        {
            _services = services;
            _targetInfoLoader = _services.ContainerServices.GetExportedValue<TargetInfoLoader>();

            DialogState = EditDialogState.Editing;
            Trigger = trigger;
            EditedTransition = currentTransition;
            CurrentStateTitle = services.SceneEditorServices.CurrentScene.Title;
            // The edit counts as happening at the current state when the trigger belongs to the
            // current scene or is the scene view's content itself; in that case the confirmation
            // flag is forced to true, otherwise the caller's value is used.
            var isEditAtCurrentState = services.SceneEditorServices.GetOwnerScene(trigger) == services.SceneEditorServices.CurrentScene ||
                trigger == services.SceneEditorServices.SceneView.Content;
            IsEditAtCurrentStateConfirmed = isEditAtCurrentState ? true : isEditAtCurrentStateConfirmed;
            // A new interaction is always marked changed; an existing one only when it is
            // overridden.
            IsChanged = isNew ? true : isOverriden;

            // New gives the added message; overridden at the current state gives modified,
            // overridden elsewhere gives overridden; an existing, unchanged interaction leaves the
            // text unset.
            if (isNew)
            {
                InteractionChangeText = Views.SR.EditInteractionInteractionAddedPopup;
            }
            else if (isOverriden)
            {
                if (isEditAtCurrentState)
                {
                    InteractionChangeText = Views.SR.EditInteractionInteractionModifiedPopup;
                }
                else
                {
                    InteractionChangeText = Views.SR.EditInteractionInteractionOverridenPopup;
                }
            }

            OpenInteraction = new DelegateCommand(OnOpenInteraction);
            OpenUrl += new DelegateCommand(OnOpenUrl);
            GoBack += new DelegateCommand(OnGoBack);
            EditOptions += new DelegateCommand(OnEditOptions);
            UpdateUrl += new DelegateCommand(OnUpdateUrl);
            SelectedEventChanged += new DelegateCommand(OnSelectedEventChanged);

            // When the source scene belongs to a different view, the event and options cannot be
            // changed from here; a transition with no source scene counts as local.
            if (currentTransition.SourceScene != null && currentTransition.SourceScene.OwnerView != _services.View)
            {
                IsChangeEventEnabled = false;
                IsOptionsButtonEnabled = false;
            }
            else
            {
                IsChangeEventEnabled = true;
                IsOptionsButtonEnabled = true;
            }

            // Order matters: InitializeEvents must set SelectedEvent before InitializeTargetState,
            // whose state branch calls UpdateOptions and reads SelectedEvent.HasAutoRevert.
            InitializeEvents();
            InitializeTargetState();
            InitializeValidations();
            InitializaNavigateToFields();
        }

        #endregion constructor

        #region base overrides

        /// <summary>
        /// Each subscription made here is undone in OnUnbind; ControlName is seeded from the bound
        /// label, so the first comparison in OnPropertyChanged sees no difference.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();
            // After every undoable transaction, including undo and redo, OnEnded re-reads the
            // auto-revert options from the model.
            _services.UndoRedoServices.Ended += new EventHandler<UndoableTransactionEndedEventArgs>(OnEnded);

            _controlName = Infragistics.Prototypes.Model.Views.ViewElementModel.ControlLabel.Bind(Trigger);
            _controlName.PropertyValueChanged += new EventHandler<CalculatedPropertyChangedEventArgs<string>>(OnTriggerNameChanged);
            ControlName = _controlName.Get();
        }

        protected override void OnUnbind()
        {
            // Leaving the editor also closes the options panel.
            IsEditingOptions = false;
            // Removing with a fresh delegate instance works because delegates with the same target
            // and method compare equal.
            _services.UndoRedoServices.Ended -= new EventHandler<UndoableTransactionEndedEventArgs>(OnEnded);

            _controlName.PropertyValueChanged -= new EventHandler<CalculatedPropertyChangedEventArgs<string>>(OnTriggerNameChanged);

            base.OnUnbind();
        }

        protected override void OnPropertyChanged(string property)
        {
            base.OnPropertyChanged(property);

            // Only a name that differs from the bound label is acted on, so a name already equal
            // to the model's label, as when it was copied from the model, is not written back.
            if (property == "ControlName")
            {
                if (ControlName != _controlName.Get())
                {
                    // A cleared name is not stored; on the UI dispatcher the field is refilled
                    // with the element's default description if it is still blank by then.
                    if (string.IsNullOrEmpty(ControlName))
                    {
                        UIElementExtensions.RunOnUi(() =>
                            {
                                if (string.IsNullOrWhiteSpace(ControlName))
                                {
                                    ControlName = Infragistics.Prototypes.Model.Views.ViewElementModel.GetDefaultDescription(Trigger);
                                }
                            },
                            true);
                    }
                    else
                    {
                        // Typing the default description itself stores an empty name, so the
                        // element keeps no custom name; any other text is stored as typed.
                        var value = ControlName != Infragistics.Prototypes.Model.Views.ViewElementModel.GetDefaultDescription(Trigger) ? ControlName : string.Empty;
                        _services.SceneEditorServices.UpdateElementName(Trigger, value);
                    }
                }
            }
            else if (property == "IsAutoRevert")
            {
                // Auto-revert applies only to commands implementing IWithAutoRevertCommand; for
                // any other command the toggle changes nothing in the model.
                if (EditedTransition.Command is IWithAutoRevertCommand)
                {
                    _services.SceneEditorServices.SetAutoRevertEvent(EditedTransition.Command, GetAutoRevertEvent());
                }
            }
            else if (property == "RevertDuration")
            {
                if (EditedTransition.Command is IWithAutoRevertCommand)
                {
                    // The duration edit runs inside an undoable transaction, so its end also
                    // reaches OnEnded and UpdateOptions.
                    _services.ExecuteInsideTransaction(Views.SR.TransactionChangeToggleOption, () =>
                    {
                        _services.SceneEditorServices.UpdateCommand<Command>(Trigger, EditedTransition, (element) =>
                        {
                            var withAutoRevert = (IWithAutoRevertCommand)element;
                            withAutoRevert.AutoRevertDuration = RevertDuration;
                        });
                    });
                }
            }
            else if (property == "TransitionType")
            {
                var commandNavigate = EditedTransition.Command as CommandNavigate;
                // Nothing is written unless the command navigates and its stored type differs from
                // the chosen one.
                if (commandNavigate != null && commandNavigate.Transition.Type != TransitionType)
                {
                    _services.ExecuteInsideTransaction(Views.SR.TransactionChangeToggleOption, () =>
                    {
                        _services.SceneEditorServices.UpdateCommand<CommandNavigate>(Trigger, EditedTransition, (navigateCommand) =>
                        {
                            navigateCommand.Transition.Type = TransitionType;
                            // Example: choosing None sets duration 0; choosing an animated type
                            // with TransitionDuration "0" gives 300, with "450" keeps 450.
                            if (TransitionType == NavigateTransitionType.None)
                            {
                                navigateCommand.Transition.Duration = 0;
                            }
                            else
                            {
                                // TransitionDuration is text; double.Parse reads it with the
                                // current culture, matching the CurrentCulture formatting in
                                // InitializaNavigateToFields.
                                double duration = double.Parse(TransitionDuration);
                                navigateCommand.Transition.Duration = duration == 0 ? 300 : duration;
                            }

                            // An animated transition needs a direction, so a None direction
                            // becomes Right; with type None, or with a direction already chosen,
                            // TransitionDirection is stored as is.
                            if (TransitionType != NavigateTransitionType.None && TransitionDirection == Model.Views.Data.Commands.Direction.None)
                            {
                                navigateCommand.Transition.Direction = Model.Views.Data.Commands.Direction.Right;
                            }
                            else
                            {
                                navigateCommand.Transition.Direction = TransitionDirection;
                            }
                        });
                    });
                }
            }
            else if (property == "TransitionDirection")
            {
                var commandNavigate = EditedTransition.Command as CommandNavigate;
                if (commandNavigate != null && commandNavigate.Transition.Direction != TransitionDirection)
                {
                    // A None direction is refused while the stored transition is animated,
                    // matching the rule above; the model keeps its current direction.
                    if (commandNavigate.Transition.Type != NavigateTransitionType.None && TransitionDirection == Model.Views.Data.Commands.Direction.None)
                    {
                        return;
                    }

                    _services.ExecuteInsideTransaction(Views.SR.TransactionChangeToggleOption, () =>
                    {
                        _services.SceneEditorServices.UpdateCommand<CommandNavigate>(Trigger, EditedTransition, (navigateCommand) =>
                        {
                            navigateCommand.Transition.Direction = TransitionDirection;
                        });
                    });
                }
            }
            else if (property == "TransitionDuration")
            {
                var commandNavigate = EditedTransition.Command as CommandNavigate;
                // The text is parsed before the command type is checked, and the write happens
                // only when the parsed value differs from the stored duration.
                var duration = double.Parse(TransitionDuration);
                if (commandNavigate != null && commandNavigate.Transition.Duration != duration)
                {
                    _services.ExecuteInsideTransaction(Views.SR.TransactionChangeToggleOption, () =>
                    {
                        _services.SceneEditorServices.UpdateCommand<CommandNavigate>(Trigger, EditedTransition, (navigateCommand) =>
                        {
                            navigateCommand.Transition.Duration = duration;
                        });
                    });
                }
            }
        }

        #endregion base overrides

        #region event handlers

        /// <summary>
        /// Keeps the options in step with the model after edits made here or elsewhere, such as
        /// undo.
        /// </summary>
        private void OnEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            UpdateOptions();
        }

        private void OnTriggerNameChanged(object sender, CalculatedPropertyChangedEventArgs<string> e)
        {
            // The model's new name is taken only while the editor still shows the model's previous
            // name; a name the user has already changed no longer equals the old value and is left
            // alone.
            if (e.NewValue != ControlName && e.OldValue == ControlName)
            {
                ControlName = e.NewValue;
            }
        }

        #endregion event handlers

        #region initialize

        private void InitializeTargetState()
        {
            // Checks run in this order, so the first matching kind wins; anything not back, close,
            // URL or navigation is treated as a state target.
            if (EditedTransition.IsBack)
            {
                TargetType = TargetType.Back;
            }
            else if (EditedTransition.IsClose)
            {
                TargetType = TargetType.Close;
            }
            else if (EditedTransition.IsOpenUrl)
            {
                TargetType = TargetType.Url;
                // OriginalUrl keeps the starting URL next to the editable Url.
                Url = ((UrlTarget)EditedTransition.Target).Url;
                OriginalUrl = Url;
            }
            else if (EditedTransition.IsNavigation)
            {
                TargetType = TargetType.Screen;
                // Screen info arrives through a callback; when loading fails, the label, thumbnail
                // and error kind stay unset.
                _targetInfoLoader.GetTargetInfo(
                    EditedTransition.Target, 
                    result => 
                    {
                        if (result.Succeeded)
                        {
                            // When the target reports an error kind, the label falls back to the
                            // screen's full name, while the thumbnail and error kind are still
                            // taken from the result.
                            if (result.Data.ErrorKind == States.ErrorKind.None)
                            {
                                StateLabel = result.Data.Label;                                
                            }
                            else
                            {
                                StateLabel = ((NavigateTarget)EditedTransition.Target).Screen.FullName;
                            }

                            Thumbnail = result.Data.Thumbnail;
                            ErrorKind = result.Data.ErrorKind;
                        }
                    });
            }
            else
            {
                TargetType = TargetType.State;
                var targetScene = EditedTransition.TargetScene;
                StateLabel = targetScene.Title;
                // The thumbnail is requested from the document that owns the target scene, which
                // need not be the view being edited.
                var targetDocId = DocRef.GetDocumentId(targetScene.OwnerView);
                Thumbnail = _services.ThumbnailServices.GetThumbnail(targetDocId, new ViewThumbnailRenderOptions(targetScene.Id, null, ThumbnailSize.Medium));
                UpdateOptions();

                // An interaction on the scene-applied event is conditioned on its source scene.
                if (EditedTransition.DataEvent == Content.SceneAppliedEvent)
                {
                    Condition = new SceneCondition(EditedTransition.SourceScene.Id);
                }
            }
        }

        /// <summary>
        /// Called from target setup and after each transaction; only state targets have options.
        /// </summary>
        private void UpdateOptions()
        {
            if (TargetType == TargetType.State)
            {
                // The state's own length is the latest end time among its operations, e.g.
                // operations ending at 200 and 450 give 450; a state with no operations gives 0
                // and HasDuration false.
                OriginalRevertDuration = EditedTransition.TargetScene.Operations.Any() ? EditedTransition.TargetScene.Operations.Max(op => op.EndTimeMilliseconds) : 0;
                RevertDuration = GetCurrentRevertDuration();
                HasDuration = OriginalRevertDuration > 0;
                IsAutoRevert = EditedTransition.AutoRevertEvent != null;
                // Options are offered only when the selected event has an auto-revert event in its
                // metadata.
                HasOptions = SelectedEvent.HasAutoRevert;
            }
            else
            {
                HasOptions = false;
            }
        }

        /// <summary>
        /// The command reports -1 when it stores no revert duration, and the state's own length is
        /// used instead: -1 with operations ending at 450 gives 450, a stored 800 gives 800.
        /// </summary>
        private int GetCurrentRevertDuration()
        {
            var revertDuration = EditedTransition.Command.GetRevertDuration();
            if (revertDuration != -1)
            {
                return revertDuration;
            }

            return OriginalRevertDuration;
        }

        private void InitializaNavigateToFields()
        {
            // Only navigation transitions are cast to CommandNavigate here; the duration is
            // formatted as text for the editable field.
            if (EditedTransition.IsNavigation)
            {
                TransitionDuration = ((CommandNavigate)EditedTransition.Command).Transition.Duration.ToString(CultureInfo.CurrentCulture);
                TransitionType = ((CommandNavigate)EditedTransition.Command).Transition.Type;
                TransitionDirection = ((CommandNavigate)EditedTransition.Command).Transition.Direction;
            }
        }

        private void InitializeEvents()
        {
            // The list starts from events the trigger does not handle yet, combined through Prefix
            // with the transition's own event, then filtered to what the platform supports on the
            // current device.
            var device = _services.PageViewportServices.CurrentDevice;
            var dataEvents = _services.SceneEditorServices
                .GetUnhandledEvents(Trigger)
                .Prefix(EditedTransition.DataEvent);

            dataEvents = _services.PlatformInfo.SelectSupportedEvents(device, dataEvents);

            foreach (var dataEvent in dataEvents)
            {
                var metadata = dataEvent.GetMetadata<DesignEventMetadata>();

                // Events without design metadata, or marked Ignore, never appear.
                if (metadata == null || metadata.Ignore)
                {
                    continue;
                }

                // The transition's own event is kept even when its input kinds are unsupported, so
                // the existing interaction stays listed; any other event needs a supported input
                // kind.
                if (EditedTransition.DataEvent != dataEvent)
                {
                    var supported = Activation.Features.SupportsInputKind(metadata.InputKinds.Select(inp => inp.ToString()));
                    if (!supported)
                    {
                        continue;
                    }
                }

                var eventViewModel = new EventViewModel
                {
                    DataEvent = dataEvent,
                    EventLabel = dataEvent.GetPresentForm(device, _services.SceneEditorServices.CurrentScene.Title),
                    IsConditional = _services.SceneEditorServices.IsConditionalEvent(dataEvent),
                    HasAutoRevert = metadata.AutoRevertEvent != null,
                    AutoRevertEvent = metadata.AutoRevertEvent,
                    IsSameEventForAutoRevert = metadata.AutoRevertEvent == dataEvent,
                    AutoRevertEventLabel = 
                        metadata.AutoRevertEvent != null ? 
                        metadata.AutoRevertEvent.GetPresentFormNoTrigger(device, _services.SceneEditorServices.CurrentScene.Title).ToLower(CultureInfo.CurrentCulture) :
                        null
                };

                // Events with a subcategory are grouped; the first such event creates the group,
                // supplies its conditional and auto-revert settings and becomes its default
                // selection, while later ones are only appended.
                if (!string.IsNullOrEmpty(metadata.SubCategory))
                {
                    var subCategory = Events.OfType<EventSubCategoryViewModel>().FirstOrDefault(c => c.EventLabel == metadata.SubCategory);
                    if (subCategory == null)
                    {
                        subCategory = new EventSubCategoryViewModel
                        {
                            EventLabel = metadata.SubCategory,
                            IsConditional = _services.SceneEditorServices.IsConditionalEvent(dataEvent),
                            HasAutoRevert = metadata.AutoRevertEvent != null,
                            AutoRevertEvent = metadata.AutoRevertEvent,
                            IsSameEventForAutoRevert = metadata.AutoRevertEvent == dataEvent,
                            AutoRevertEventLabel = 
                                metadata.AutoRevertEvent != null ?
                                metadata.AutoRevertEvent.GetPresentFormNoTrigger(device, _services.SceneEditorServices.CurrentScene.Title).ToLower(CultureInfo.CurrentCulture) :
                                null
                        };
                        Events.Add(subCategory);
                        subCategory.SelectedEvent = eventViewModel;
                    }

                    subCategory.Events.Add(eventViewModel);
                }
                else
                {
                    Events.Add(eventViewModel);
                }

                // The current event is selected whether it sits at the top level or inside a
                // group.
                if (EditedTransition.DataEvent == dataEvent)
                {
                    SelectedEvent = eventViewModel;
                }
            }

            // Without a match, the first top-level entry is selected, which may be a group.
            if (SelectedEvent == null && Events.Count > 0)
            {
                SelectedEvent = Events[0];
            }

            // Bindings on the swipe availability properties are told to re-read them now that the
            // list is filled.
            RaisePropertyChanged("IsSwipeLeftAvailable", "IsSwipeRightAvailable", "IsSwipeUpAvailable", "IsSwipeDownAvailable");
        }

        private void InitializeValidations()
        {
            // The rule is registered under "Url", so it is evaluated for that property and feeds
            // IsValid.
            AddValidation("Url", () => this.ValidateTargetStateUrl());
        }

        private ValidateResult ValidateTargetStateUrl()
        {
            // Every target type other than URL passes.
            if (this.TargetType == TargetType.Url)
            {
                if (string.IsNullOrEmpty(Url))
                {
                    return ValidateResult.Fail(Views.SR.AddInteractionURLIsRequired);
                }

                Uri uri;
                // The URL must be absolute; text without a scheme fails with the format message.
                if (!Uri.TryCreate(Url, UriKind.Absolute, out uri))
                {
                    return ValidateResult.Fail(Views.SR.AddInteractionInvalidURLFormat);
                }
            }

            return ValidateResult.Ok();
        }

        #endregion initialize

        #region private functions

        /// <summary>
        /// The scene-applied event needs a condition on the current scene; every other event gets
        /// none.
        /// </summary>
        private CommandCondition GetNewCondition()
        {
            if (SelectedEvent.DataEvent == Content.SceneAppliedEvent)
            {
                return new SceneCondition(_services.SceneEditorServices.CurrentScene.Id);
            }

            return null;
        }

        private void OnSelectedEventChanged()
        {
            // Nothing is rebuilt while unbound, while validation fails, or when the selection
            // still matches the transition's event.
            if (IsBound && IsValid)
            {
                if (SelectedEvent.DataEvent != EditedTransition.DataEvent)
                {
                    UpdateInteraction();
                }
            }
        }

        /// <summary>
        /// Each branch asks the service for a transition with the new event and condition while
        /// passing the old event and condition, which identify the interaction being replaced.
        /// </summary>
        private void UpdateInteraction()
        {
            SceneTransition createdTransition;
            if (EditedTransition.IsBack)
            {
                createdTransition = _services.SceneEditorServices.Back(
                    Trigger,
                    SelectedEvent.DataEvent,
                    GetNewCondition(),
                    EditedTransition.DataEvent,
                    EditedTransition.Condition,
                    null);
            }
            else if (EditedTransition.IsClose)
            {
                createdTransition = _services.SceneEditorServices.Close(
                    Trigger,
                    SelectedEvent.DataEvent,
                    GetNewCondition(),
                    EditedTransition.DataEvent,
                    EditedTransition.Condition,
                    null);
            }
            else if (EditedTransition.IsNavigation)
            {
                var navigateTarget = (NavigateTarget)EditedTransition.Target;
                createdTransition = _services.SceneEditorServices.NavigateToScreen(
                    Trigger,
                    SelectedEvent.DataEvent,
                    navigateTarget.Screen,
                    navigateTarget.ScreenScene,
                    GetNewCondition(),
                    EditedTransition.DataEvent,
                    EditedTransition.Condition,
                    TransitionType,
                    double.Parse(TransitionDuration),
                    TransitionDirection,
                    null);
            }
            else if (EditedTransition.IsOpenUrl)
            {
                var navigateTarget = (UrlTarget)EditedTransition.Target;
                createdTransition = _services.SceneEditorServices.OpenUrl(
                    Trigger,
                    SelectedEvent.DataEvent,
                    navigateTarget.Url,
                    GetNewCondition(),
                    EditedTransition.DataEvent,
                    EditedTransition.Condition,
                    null);
            }
            else if (EditedTransition.IsSwitchTo)
            {
                // Only state switches carry the auto-revert event and duration into the rebuilt
                // transition.
                createdTransition = _services.SceneEditorServices.SwitchToScene(
                    Trigger,
                    SelectedEvent.DataEvent,
                    GetNewCondition(),
                    EditedTransition.TargetScene,
                    EditedTransition.DataEvent,
                    EditedTransition.Condition,
                    GetAutoRevertEvent(),
                    RevertDuration,
                    null);
            }
            else
            {
                // A transition of no known kind is rejected.
                throw new NotSupportedException("Unsupported transition type");
            }

            // Listeners are told only when the service produced a transition.
            if (createdTransition != null)
            {
                this.NotifyUpdated(createdTransition);
            }
        }

        /// <summary>
        /// With auto-revert on, the event's metadata supplies the revert event; when it supplies
        /// none, the selected event itself is used.
        /// </summary>
        private DataEvent GetAutoRevertEvent()
        {
            if (!IsAutoRevert)
            {
                return null;
            }
            return SelectedEvent.DataEvent.GetMetadata<DesignEventMetadata, DataEvent>(metadata => metadata.AutoRevertEvent ?? SelectedEvent.DataEvent);
        }

        /// <summary>
        /// Runs only while bound and valid, and only when the text differs from the stored target
        /// URL; the transition is rebuilt with the current event.
        /// </summary>
        private void OnUpdateUrl()
        {
            if (IsBound && IsValid)
            {
                var navigateTarget = (UrlTarget)EditedTransition.Target;
                if (navigateTarget.Url != Url)
                {
                    var createdTransition = _services.SceneEditorServices.OpenUrl(
                        Trigger,
                        SelectedEvent.DataEvent,
                        Url,
                        GetNewCondition(),
                        EditedTransition.DataEvent,
                        EditedTransition.Condition,
                        null);

                    NotifyUpdated(createdTransition);
                }
            }
        }

        #endregion private functions
    
        #region event handlers

        private void OnEditOptions()
        {
            IsEditingOptions = true;
        }

        private void OnOpenInteraction()
        {
            if (EditedTransition.IsNavigation)
            {
                var navigateTarget = (NavigateTarget)EditedTransition.Target;
                // The screen is looked up in the active project; if it does not resolve to a File,
                // nothing opens and no warning is shown.
                var resolvedScreen = _services.EnvironmentServices.ActiveProject.GetFile(navigateTarget.Screen, false) as File;

                if (resolvedScreen != null)
                {
                    // With a scene name the screen opens at that scene; either way a failed open
                    // shows a warning popup.
                    if (!string.IsNullOrEmpty(navigateTarget.ScreenScene))
                    {
                        _services.EnvironmentServices
                            .OpenAndActivate(
                                resolvedScreen,
                                result =>
                                {
                                    if (!result.Succeeded)
                                    {
                                        _services.NotificationServices.WarningPopup(Views.SR.StateFlowUnableToOpenSelectedScreen);
                                    }
                                },
                                navigateTarget.ScreenScene);
                    }
                    else
                    {
                        _services.EnvironmentServices
                            .OpenAndActivate(
                                resolvedScreen,
                                result =>
                                {
                                    if (!result.Succeeded)
                                    {
                                        _services.NotificationServices.WarningPopup(Views.SR.StateFlowUnableToOpenSelectedScreen);
                                    }
                                });
                    }
                }
            }
        }

        private void OnOpenUrl()
        {
            Uri uri;
            // Text that is not an absolute URL is ignored.
            if (Uri.TryCreate(Url, UriKind.Absolute, out uri))
            {
                HyperlinkLoader.Open(uri);
            }
        }

        /// <summary>
        /// Back steps out one level: source-state confirmation returns to editing, then the options
        /// panel closes, and only otherwise is the editor closed.
        /// </summary>
        private void OnGoBack()
        {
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
                NotifyClosed();
            }
        }

        #endregion event handlers
    }
}
