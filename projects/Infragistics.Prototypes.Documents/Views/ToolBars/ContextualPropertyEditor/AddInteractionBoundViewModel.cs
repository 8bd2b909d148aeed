/*
 * View model for the add-interaction dialog that is opened for one trigger element of a scene
 * editor, either to add a new interaction or, when a transition is passed in, to redefine that
 * transition. The constructor stores the services, works out flags about the current scene and
 * project, wires the dialog commands, builds the list of selectable events, and registers
 * validations. OnBind ties ControlName to the trigger's label, and OnPropertyChanged keeps the
 * name, the selected event and its condition in step. Each Create handler asks SceneEditorServices
 * for a transition (back, new state, switch to a state, navigate to a screen or open a URL) and
 * ends in NotifyClosed. When an existing transition would come out unchanged, HasChanges makes the
 * handler cancel instead.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Documents.Views.ToolBars.States;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Data.Commands;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Prototypes.Model.Views.Platforms;
    using Infragistics.Prototypes.Services;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Interactivity;

    /// <summary>
    /// View Model for the Interaction Designer that contextually edits the currently selected ViewElement <see cref="Trigger"/>, inside a given <see cref="Infragistics.Prototypes.Documents.Views.Controls.ViewDesignerSceneEditor"/>.
    /// </summary>
    public class AddInteractionBoundViewModel : AddInteractionViewModel
    {
        /// <summary>
        /// Aggregate of the services used for every scene lookup, scene edit and document
        /// operation; it is assigned once in the constructor.
        /// </summary>
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Calculated label property of the trigger; it is assigned only in OnBind, so members that
        /// call Get on it assume the view model has been bound.
        /// </summary>
        private Model.Expressions.ICalculatedProperty<string> _controlName;

        /// <summary>
        /// Phrase describing the selected event with the current device, the current scene title
        /// and the live control name, or empty when no event is selected; OnPropertyChanged raises
        /// it again whenever ControlName or SelectedEvent changes.
        /// </summary>
        public string InteractionLabel
        {
            get
            {
                if (this.SelectedEvent != null)
                {
                    return this.SelectedEvent.DataEvent.GetPresentFormOnTrigger(this._services.View.CurrentDevice, this._services.SceneEditorServices.CurrentScene.Title, this._controlName.Get());
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// A non-null redefinedTransition puts the dialog into edit mode, which later drives the
        /// initial event selection and HasChanges. The call order at the end matters:
        /// UpdateSelectedEvent reads SelectedEvent, which InitializeEvents sets through
        /// ComboSelectedEvent.
        /// </summary>
        public AddInteractionBoundViewModel(ViewDesignerServices services, ViewElement trigger, Model.Views.Interactions.SceneTransition redefinedTransition, bool isAddAtCurrentStateConfirmed)
        {
            this._services = services;
            this.Trigger = trigger;
            this.OverridenTransition = redefinedTransition;
            this.IsScreenPart = services.File.IsScreenPart;
            var ownerScene = this._services.SceneEditorServices.GetOwnerScene(trigger);
            // True when the trigger belongs to the scene being shown, when the caller already
            // confirmed adding at the current state, or when the trigger is the root content of
            // the scene view.
            this.IsAddAtCurrentStateConfirmed =
                this._services.SceneEditorServices.GetOwnerScene(trigger) == this._services.SceneEditorServices.CurrentScene ||
                isAddAtCurrentStateConfirmed ||
                trigger == this._services.SceneEditorServices.SceneView.Content;

            // Current and source scene titles are shown by the dialog; they differ when the
            // trigger is owned by another scene than the one on screen.
            this.CurrentStateName = _services.SceneEditorServices.CurrentScene.Title;
            this.SourceStateName = ownerScene.Title;
            // The URL box starts with the scheme filled in; ValidateTargetStateUrl checks the
            // final text only while the dialog is in the URL target state.
            this.Url = "http://";
            // Navigation commands only change dialog state, while the Create commands below build
            // a transition and close the dialog.
            this.GoBack += new Extensions.Commands.DelegateCommand(OnGoBack);
            this.GoToState += new Infragistics.Prototypes.Extensions.Commands.DelegateCommand<DialogState>(OnGoToState);
            this.SelectTargetState += new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(OnSelectTargetState);
            this.SelectScreenTarget += new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(OnSelectScreenTarget);
            this.OpenUrl += new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(OnOpenUrl);
            this.CreateNavigateToUrl += new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(OnCreateNavigateToUrl);
            this.CreateNewScreen += new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(OnCreateNavigateToNewScreen);
            // New screens cannot be created while the project is for loose files, and
            // IsCreateNewScreenEnabled mirrors the command for binding.
            this.CreateNewScreen.IsDisabled = this._services.Project.IsForLooseFiles;
            this.IsCreateNewScreenEnabled = !this.CreateNewScreen.IsDisabled;
            this.CreateNewState += new Extensions.Commands.DelegateCommand(OnCreateNewState);
            this.CreateSwitchTo += new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(OnCreateSwitchTo);
            this.CreateBack += new Infragistics.Prototypes.Extensions.Commands.DelegateCommand(OnCreateBack);

            var screens = this._services.DocumentTypeServices.GetDocumentServices(DocumentType.View);
            // Counts the project's files that carry the view document extension; for example, a
            // project with a single screen gives a count of 1 and the flag is false, so other
            // screens exist only when the count is above 1.
            this.ProjectHasMoreScreens = this._services.EnvironmentServices.ActiveProject.EnumerateFiles(f => f.Extension == screens.FileExtension.Extension).Count() > 1;
            this.ScreenHasMoreStates = this._services.SceneEditorServices.View.Scenes.Count > 1;

            this.InitializeEvents();

            UpdateSelectedEvent();
            InitializeValidations();
        }

        /// <summary>
        /// Fills Events from the events the trigger can still take and picks the initial selection.
        /// When editing, the edited event's item is selected; otherwise the trigger type's default
        /// event is selected, and the first item is the fallback.
        /// </summary>
        [SuppressMessage("Microsoft.FxCop", "CA1804", Justification = "This is just being used as a placeholder!!!")]
        [SuppressMessage("Microsoft.FxCop", "CA1502", Justification = "This method is long because it takes most of the view model logic in charge of adding meningfull interactions")]
        private void InitializeEvents()
        {
            var currentDevice = this._services.PageViewportServices.CurrentDevice;
            // Starts from the events the trigger does not yet handle, then keeps only those the
            // platform supports on the current device.
            IEnumerable<DataEvent> transitions = this._services.SceneEditorServices.GetUnhandledEvents(this.Trigger);

            transitions = this._services.PlatformInfo.SelectSupportedEvents(currentDevice, transitions);

            if (this.OverridenTransition != null)
            {
                // Prefix puts the edited transition's event at the front of the sequence, so it is
                // offered in the list and can be matched for selection below.
                transitions = transitions.Prefix(this.OverridenTransition.DataEvent);
            }

            // Default event from the trigger type's design metadata, used for the initial
            // selection only when no transition is being edited.
            var defaultDataEvent = this.Trigger.GetDataType().GetMetadata<DesignMetadata, DataEvent>(metadata => metadata.DefaultEvent);

            foreach (var transition in transitions)
            {
                var metadata = transition.GetMetadata<DesignEventMetadata>();
                // Events without design metadata, or marked Ignore, are left out of the list.
                if (metadata != null && !metadata.Ignore)
                {
                    // Only events whose input kinds, compared as strings, are supported by the
                    // activation features are offered.
                    if (Activation.Features.SupportsInputKind(metadata.InputKinds.Select(inp => inp.ToString())))
                    {
                        // Auto-revert fields come from the event metadata;
                        // IsSameEventForAutoRevert is true when an event reverts with itself, and
                        // the revert label is lowercased with the current culture.
                        var newEvent = new EventViewModel
                        {
                            DataEvent = transition,

                            EventLabel = transition.GetPresentForm(
                                currentDevice,
                                this._services.SceneEditorServices.CurrentScene.Title),

                            IsConditional = this._services.SceneEditorServices.IsConditionalEvent(transition),
                            HasAutoRevert = metadata.AutoRevertEvent != null,
                            AutoRevertEvent = metadata.AutoRevertEvent,
                            IsSameEventForAutoRevert = metadata.AutoRevertEvent == transition,
                            AutoRevertEventLabel = metadata.AutoRevertEvent != null ?
                                                    metadata.AutoRevertEvent.GetPresentFormNoTrigger(
                                                                    currentDevice,
                                                                    this._services.SceneEditorServices.CurrentScene.Title).ToLower(CultureInfo.CurrentCulture) :
                                                    null
                        };

                        // Events that share a SubCategory are grouped under one
                        // EventSubCategoryViewModel whose EventLabel is the subcategory text. The
                        // group is created by the first event of that subcategory, which becomes
                        // its SelectedEvent and whose conditional and auto-revert flags are copied
                        // onto the group.
                        if (!string.IsNullOrEmpty(metadata.SubCategory))
                        {
                            var category = this.Events.OfType<EventSubCategoryViewModel>().FirstOrDefault(c => c.EventLabel == metadata.SubCategory);
                            if (category == null)
                            {
                                category = new EventSubCategoryViewModel
                                {
                                    EventLabel = metadata.SubCategory,
                                    IsConditional = this._services.SceneEditorServices.IsConditionalEvent(transition),
                                    HasAutoRevert = metadata.AutoRevertEvent != null,
                                    AutoRevertEvent = metadata.AutoRevertEvent,
                                    IsSameEventForAutoRevert = metadata.AutoRevertEvent == transition,
                                    AutoRevertEventLabel = metadata.AutoRevertEvent != null ?
                                                    metadata.AutoRevertEvent.GetPresentFormNoTrigger(
                                                                    currentDevice,
                                                                    this._services.SceneEditorServices.CurrentScene.Title).ToLower(CultureInfo.CurrentCulture) :
                                                    null
                                };

                                this.Events.Add(category);
                                category.SelectedEvent = newEvent;
                            }

                            // Grouped events live only inside their group, so the top-level Events
                            // list holds groups and ungrouped events.
                            category.Events.Add(newEvent);
                        }
                        else
                        {
                            this.Events.Add(newEvent);
                        }

                        // In edit mode the item holding the edited event is selected (its group
                        // when it has a subcategory); otherwise the event equal to the default
                        // event is selected.
                        if (this.OverridenTransition != null)
                        {
                            if (this.OverridenTransition.DataEvent == transition)
                            {
                                // First cannot come up empty here, because the group for this
                                // subcategory was found or created above.
                                var childWithWrappers = !string.IsNullOrEmpty(metadata.SubCategory)
                                                            ? this.Events.OfType<EventSubCategoryViewModel>().First(c => c.EventLabel == metadata.SubCategory)
                                                            : (EventViewModel)newEvent;

                                this.ComboSelectedEvent = childWithWrappers;
                            }
                        }
                        else if (defaultDataEvent == transition)
                        {
                            this.ComboSelectedEvent = newEvent;
                        }
                    }
                }
            }

            // If neither rule selected anything, the first item is chosen; with an empty list
            // nothing is selected.
            if (this.SelectedEvent == null && this.Events.Count > 0)
            {
                this.ComboSelectedEvent = this.Events[0];
            }

            // Swipe availability depends on the event list just built, so bindings are told to
            // read it again.
            RaisePropertyChanged("IsSwipeLeftAvailable", "IsSwipeRightAvailable", "IsSwipeUpAvailable", "IsSwipeDownAvailable");
        }

        /// <summary>
        /// Validations are keyed by the property name they report against.
        /// </summary>
        private void InitializeValidations()
        {
            AddValidation("NewScreenName", this.ValidateNewScreenName);
            AddValidation("Url", this.ValidateTargetStateUrl);
        }

        /// <summary>
        /// URL rules apply only in the NavigateToUrlTarget state. Empty text fails as required, and
        /// text that does not parse as an absolute URI, such as a bare relative path, fails as an
        /// invalid format; every other state passes.
        /// </summary>
        private ValidateResult ValidateTargetStateUrl()
        {
            if (this.DialogState == DialogState.NavigateToUrlTarget)
            {
                if (string.IsNullOrEmpty(this.Url))
                {
                    return ValidateResult.Fail(Views.SR.AddInteractionURLIsRequired);
                }

                Uri uri;
                if (!Uri.TryCreate(this.Url, UriKind.Absolute, out uri))
                {
                    return ValidateResult.Fail(Views.SR.AddInteractionInvalidURLFormat);
                }
            }

            return ValidateResult.Ok();
        }

        /// <summary>
        /// Applies only while a target screen is being picked from the navigate step. The view
        /// extension is appended before checking, so the name is judged as a full file name.
        /// </summary>
        private ValidateResult ValidateNewScreenName()
        {
            if (this.DialogState == DialogState.NavigateTarget && this.IsSelectingTargetScreen)
            {
                var newName = this.NewScreenName + this._services.DocumentTypeServices
                                                        .GetDocumentServices(DocumentType.View)
                                                        .FileExtension.Extension;
                if (!newName.IsValidFileName())
                {
                    // When the name is not a valid file name, the message is chosen in order:
                    // empty, then reserved word, and otherwise invalid characters, each listing
                    // the reserved items separated by spaces.
                    if (string.IsNullOrEmpty(newName))
                    {
                        return ValidateResult.Fail(Views.SR.AddInteractionErrorDocumentNameEmpty);
                    }
                    else if (newName.IsReservedWord())
                    {
                        return ValidateResult.Fail(Views.SR.AddInteractionErrorDocumentNameWordsNotValid(Infragistics.Prototypes.Extensions.FileExtensions.PrintReservedWords(" ")));
                    }
                    else
                    {
                        return ValidateResult.Fail(Views.SR.AddInteractionErrorDocumentNameCharsNotValid(Infragistics.Prototypes.Extensions.FileExtensions.PrintReservedChars(" ")));
                    }
                }

                // Also fails when no project is active, and when the project already has a file of
                // that name according to GetFile with its flag set to true.
                if (this._services.EnvironmentServices.ActiveProject == null || this._services.EnvironmentServices.ActiveProject.GetFile(newName, true))
                {
                    return ValidateResult.Fail(Views.SR.EditInteractionFileNameAlreadyExists);
                }
            }

            return ValidateResult.Ok();
        }

        /// <summary>
        /// When the binding context is initialized, initializes various data-bound properties
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();

            // Binds the trigger's label as a calculated property, listens for outside changes, and
            // seeds ControlName with its current value.
            this._controlName = ViewElementModel.ControlLabel.Bind(Trigger);
            this._controlName.PropertyValueChanged += OnTriggerNameChanged;
            ControlName = _controlName.Get();
        }

        protected override void OnUnbind()
        {
            base.OnUnbind();
            // Detaching the handler stops the trigger's label property from calling back into this
            // view model after unbinding.
            this._controlName.PropertyValueChanged -= OnTriggerNameChanged;
        }

        /// <summary>
        /// ControlName edits are written back to the trigger, and SelectedEvent changes refresh
        /// auto-revert and condition; both refresh InteractionLabel.
        /// </summary>
        protected override void OnPropertyChanged(string property)
        {
            base.OnPropertyChanged(property);
            if (property == "ControlName")
            {
                // Skips the write when the dialog already matches the model, which is the case
                // when OnTriggerNameChanged set the value.
                if (ControlName != _controlName.Get())
                {
                    if (string.IsNullOrEmpty(ControlName))
                    {
                        // An emptied name is not written to the model; on the UI thread, if the
                        // name is still blank, it is restored to the trigger's default
                        // description.
                        UIElementExtensions.RunOnUi(() =>
                        {
                            // don't update the element name on empty.
                            if (string.IsNullOrWhiteSpace(ControlName))
                            {
                                ControlName = ViewElementModel.GetDefaultDescription(this.Trigger);
                            }
                        }, true);
                    }
                    else
                    {
                        // A name equal to the default description is stored as empty; for example,
                        // typing back the default label "Button" stores an empty name rather than
                        // "Button".
                        var defaultDescription = ControlName != ViewElementModel.GetDefaultDescription(this.Trigger) ? ControlName : string.Empty;
                        this._services.SceneEditorServices.UpdateElementName(Trigger, defaultDescription);
                    }
                }
                RaisePropertyChanged("InteractionLabel");
            }
            else if (property == "SelectedEvent")
            {
                // A new event may change the auto-revert default and the condition, so both are
                // recomputed before the label is raised.
                UpdateSelectedEvent();
                RaisePropertyChanged("InteractionLabel");
            }
        }

        protected override void NotifyClosed(SceneTransition addedTransition, bool transitionOpened, bool isCanceled)
        {
            // The states flow is unbound before the base class reports the close.
            CloseStatesFlow();
            base.NotifyClosed(addedTransition, transitionOpened, isCanceled);
        }

        /// <summary>
        /// Name passed as newTriggerName to every create call: empty when it equals the trigger's
        /// default description, otherwise ControlName.
        /// </summary>
        private string GetNewTriggerName()
        {
            var defaultDescription = ViewElementModel.GetDefaultDescription(this.Trigger);
            return ControlName == defaultDescription ? string.Empty : ControlName;
        }

        private void OnTriggerNameChanged(object sender, Model.Expressions.CalculatedPropertyChangedEventArgs<string> e)
        {
            // Only follows an outside rename while the dialog still shows the old model value, so
            // a name the user is typing is not overwritten.
            if (e.NewValue != ControlName && e.OldValue == ControlName)
            {
                ControlName = e.NewValue;
            }
        }

        private void OnGoToState(DialogState state)
        {
            this.DialogState = state;
        }

        private void OnGoBack()
        {
            // Back moves one step up the dialog: from the navigate sub-targets to NavigateTarget,
            // from NavigateTarget, StateTarget or ConfirmingSourceState to SelectTarget, and from
            // SelectTarget it cancels the dialog; any other state is left unchanged.
            switch (DialogState)
            {
                case DialogState.SelectTarget:
                    NotifyClosed(null, false, true);
                    break;
                case DialogState.NavigateTarget:
                case DialogState.StateTarget:
                case DialogState.ConfirmingSourceState:
                    this.OnGoToState(DialogState.SelectTarget);
                    break;
                case DialogState.NavigateToUrlTarget:
                case DialogState.NavigateToScreenTarget:
                    this.OnGoToState(DialogState.NavigateTarget);
                    break;
                default:
                    return;
            }
        }

        private void OnSelectTargetState()
        {
            // Opens a fresh states flow with no preselected scene before switching into state
            // selection.
            OpenStatesFlow();
            IsSelectingTargetState = true;
        }

        /// <summary>
        /// Only state items that are not switch-to items can be picked; among them, the one whose
        /// Scene equals selected becomes StatesFlowSelectedState.
        /// </summary>
        private void ConfigureFlowSelection(Scene selected = null)
        {
            foreach (var item in StatesFlowViewModel.Items.OfType<TargetViewModel>())
            {
                if (item.IsState && !item.IsSwitchTo)
                {
                    var stateviewModel = item as StateViewModel;
                    if (stateviewModel != null && stateviewModel.Scene == selected)
                    {
                        StatesFlowSelectedState = stateviewModel;
                    }

                    item.IsSelectable = true;
                }
                else
                {
                    item.IsSelectable = false;
                }
            }
        }

        private void OnSelectScreenTarget()
        {
            // Shows a single-selection browser over the project's view files; opening a file in it
            // hands the file to OnCreateNavigateToScreen.
            var docsService = this._services.DocumentTypeServices.GetDocumentServices(DocumentType.View);
            var browser = this._services.ContainerServices.GetExportedValue<IDocumentBrowser>();
            browser.IsMultipleSelection = false;
            browser.CurrentFile = _services.File;
            browser.OpenDetailText = Views.SR.AddInteractionPickState;
            browser.PanelId = PanelId.Documents;
            browser.BrowseFiles(this._services.EnvironmentServices.ActiveProject.EnumerateFiles(f => f.Extension == docsService.FileExtension.Extension), false);
            browser.FileOpen += (sender, e) => OnCreateNavigateToScreen(e);
            this.DocumentBrowser = browser;
            IsSelectingTargetScreen = true;
        }

        private void OnOpenUrl()
        {
            Uri uri;
            // Only an absolute URI is opened; any other text is ignored without a message.
            if (Uri.TryCreate(Url, UriKind.Absolute, out uri))
            {
                Infragistics.Prototypes.Extensions.HyperlinkLoader.Open(uri);
            }
        }

        private void OnCreateBack()
        {
            // Back transitions are closed with transitionOpened false, so the dialog does not ask
            // for the new transition to be opened.
            var newTransition = this._services.SceneEditorServices.Back(
                  source: Trigger,
                  dataEvent: SelectedEvent.DataEvent,
                  condition: Condition,
                  oldDataEvent: OldDataEvent,
                  oldCondition: OldCondition,
                  newTriggerName: this.GetNewTriggerName());

            NotifyClosed(newTransition, false, false);
        }

        private void OnCreateNewState()
        {
            // The metadata's auto-revert event is used only when IsAutoRevert is on; with none,
            // resetEventOnBack is true.
            var autoReverseEvent = IsAutoRevert ? SelectedEvent.DataEvent.GetMetadata<DesignEventMetadata, DataEvent>(metadata => metadata.AutoRevertEvent) : null;

            var newTransition = this._services.SceneEditorServices.NewScene(
                                        source: Trigger,
                                        dataEvent: SelectedEvent.DataEvent,
                                        condition: Condition,
                                        oldDataEvent: OldDataEvent,
                                        oldCondition: OldCondition,
                                        resetEventOnBack: (autoReverseEvent == null),
                                        autoReverseEvent: autoReverseEvent,
                                        size: -1,
                                        newSceneTitle: this.GetDefaultStateName(),
                                        newTriggerName: this.GetNewTriggerName());

            // New-state transitions are closed with transitionOpened true.
            NotifyClosed(newTransition, true, false);
        }

        private void OnCreateSwitchTo()
        {
            // Chooses how to reach StatesFlowSelectedState: a new scene, a copy, a reparent or a
            // plain switch; a null result from the scene editor cancels the dialog.
            var autoRevertEvent = IsAutoRevert ? SelectedEvent.DataEvent.GetMetadata<DesignEventMetadata, DataEvent>(metadata => metadata.AutoRevertEvent) : null;

            var targetState = this.StatesFlowSelectedState.Scene;

            // Tweaking the current scene itself is handled as creating a new state from it.
            if (targetState == this._services.SceneEditorServices.CurrentScene && TweakTargetState == true)
            {
                var newTransition = this._services.SceneEditorServices.NewScene(
                                                           source: Trigger,
                                                           dataEvent: SelectedEvent.DataEvent,
                                                           condition: Condition,
                                                           oldDataEvent: OldDataEvent,
                                                           oldCondition: OldCondition,
                                                           resetEventOnBack: (autoRevertEvent == null),
                                                           autoReverseEvent: autoRevertEvent,
                                                           size: -1,
                                                           newSceneTitle: this.GetDefaultStateName(),
                                                           newTriggerName: this.GetNewTriggerName());

                NotifyClosed(newTransition, true, false);
                return;
            }

            if (TweakTargetState == false)
            {
                // Without tweaking, an edited transition that would end up with the same event,
                // switch-to command and condition cancels instead of rebuilding it.
                if (!this.HasChanges(Commands.SwitchTo(targetState.Id, autoRevertEvent, -1)))
                {
                    CancelDialog();
                    return;
                }
            }

            Model.Views.Interactions.SceneTransition newSwitchToTransition;

            if (TweakTargetState == true)
            {
                // Tweaking copies the target scene into a new state with the default state name
                // and reuses the old visual properties.
                newSwitchToTransition = this._services.SceneEditorServices.CopyScene(
                source: Trigger,
                dataEvent: SelectedEvent.DataEvent,
                condition: Condition,
                sceneToCopy: targetState,
                oldDataEvent: OldDataEvent,
                oldCondition: OldCondition,
                autoReverseEvent: autoRevertEvent,
                size: -1,
                newSceneTitle: this.GetDefaultStateName(),
                newTriggerName: this.GetNewTriggerName(),
                useOldVizProperties: true);
            }
            else if (this._services.SceneEditorServices.IsOrphan(targetState) && targetState != this._services.SceneEditorServices.CurrentScene && !this._services.SceneEditorServices.IsAncestorOf(targetState, this._services.SceneEditorServices.CurrentScene))
            {
                // An orphan target that is neither the current scene nor an ancestor of it is
                // reparented under this trigger instead of only switched to.
                newSwitchToTransition = this._services.SceneEditorServices.ReparentScene(
                source: Trigger,
                dataEvent: SelectedEvent.DataEvent,
                condition: Condition,
                scene: targetState,
                oldDataEvent: OldDataEvent,
                oldCondition: OldCondition,
                autoReverseEvent: autoRevertEvent,
                size: -1,
                newTriggerName: this.GetNewTriggerName(),
                updateElementNames: false);
            }
            else
            {
                // Every other target gets a plain switch-to transition without tweaking.
                newSwitchToTransition = this._services.SceneEditorServices.SwitchToScene(
                source: Trigger,
                dataEvent: SelectedEvent.DataEvent,
                condition: Condition,
                targetScene: targetState,
                oldDataEvent: OldDataEvent,
                oldCondition: OldCondition,
                autoReverseEvent: autoRevertEvent,
                size: -1,
                newTriggerName: this.GetNewTriggerName(),
                tweakTargetState: false);
            }

            if (newSwitchToTransition == null)
            {
                CancelDialog();
            }
            else
            {
                NotifyClosed(newSwitchToTransition, true, false);
            }
        }

        private void OnCreateNavigateToNewScreen()
        {
            // We create a new target screen...
            var evOrigin = this._services.EnvironmentServices.ActiveDocument.Content as View;
            CreatePageDocumentOptions options = null;
            // Device and viewbox sizes are copied into the options only when the current file is a
            // screen; otherwise the new document is created with null options.
            if (this._services.File.IsScreen)
            {
                options = new CreatePageDocumentOptions
                {
                    Device = evOrigin.Device,
                    ViewboxSize = evOrigin.Content.Viewbox.Size,
                    CanvasSize = evOrigin.Content.Viewbox.ActualSize,
                };
            }

            var project = this._services.Project;
            // Without a project, or with a loose-files project, a new project is created to hold
            // the screen.
            if (project == null || project.IsForLooseFiles)
            {
                project = this._services.EnvironmentServices.CreateNewProject();
            }

            var evDestination = this._services.EnvironmentServices.CreateNewDocument(project, DocumentType.View, RepositoryOptions.Tracked, this.NewScreenName, options);
            // The new document is flagged as created from navigation, then opened and activated
            // with an empty callback.
            evDestination.WasCreatedFromNavigation = true;
            this._services.EnvironmentServices.OpenAndActivate(evDestination, result => { });

            // We navigate to it, and switch ourselves into edit mode...
            var newTransition = this._services.SceneEditorServices.NavigateToScreen(
                    source: Trigger,
                    dataEvent: SelectedEvent.DataEvent,
                    targetContent: evDestination.Content,
                    screenUri: string.Empty,
                    condition: Condition,
                    oldDataEvent: OldDataEvent,
                    oldCondition: OldCondition,
                    animation: Model.Views.Platforms.Devices.IsIOS(evOrigin.Device.Id) ? NavigateTransitionType.SlideHorizontal : NavigateTransitionType.Cut,
                    animationDuration: Model.Views.Platforms.Devices.IsIOS(evOrigin.Device.Id) ? 300 : 0,
                    slideDirection: Direction.Left,
                    newTriggerName: this.GetNewTriggerName());

            // After the transition is built in the source, the destination is activated again. The
            // transition slides horizontally with a duration of 300 on iOS devices and cuts with 0
            // elsewhere.
            this._services.EnvironmentServices.Activate(evDestination);
            this.NotifyClosed(newTransition, false, false);
        }

        private void OnCreateNavigateToScreen(FileOpenEventArgs e)
        {
            // The change check builds a Cut navigate command with duration 0 to the chosen file
            // and argument, and cancels when the edited transition already matches it, its event
            // and its condition.
            if (!this.HasChanges(Commands.Navigate(
                                    e.File.File.Content,
                                    e.File.Argument,
                                    NavigateTransitionType.Cut,
                                    0,
                                    Direction.Left)))
            {
                CancelDialog();
                return;
            }

            // Animation follows the device of the view being edited: a horizontal slide of 300 on
            // iOS, otherwise a cut of 0.
            var newTransition = this._services.SceneEditorServices.NavigateToScreen(
                 source: Trigger,
                 dataEvent: SelectedEvent.DataEvent,
                 targetContent: e.File.File.Content,
                 screenUri: e.File.Argument,
                 condition: Condition,
                 oldDataEvent: OldDataEvent,
                 oldCondition: OldCondition,
                 animation: Devices.IsIOS(this._services.View.Device.Id) ? NavigateTransitionType.SlideHorizontal : NavigateTransitionType.Cut,
                 animationDuration: Devices.IsIOS(this._services.View.Device.Id) ? 300 : 0,
                 slideDirection: Direction.Left,
                 newTriggerName: this.GetNewTriggerName());

            if (newTransition == null)
            {
                CancelDialog();
            }
            else
            {
                NotifyClosed(newTransition, false, false);
            }
        }

        private void OnCreateNavigateToUrl()
        {
            // An edited transition that already opens the same URL with the same event and
            // condition cancels rather than being rebuilt.
            if (!HasChanges(Commands.OpenUrl(this.Url)))
            {
                CancelDialog();
                return;
            }

            var newTransition = this._services.SceneEditorServices.OpenUrl(
                                    source: Trigger,
                                    dataEvent: SelectedEvent.DataEvent,
                                    url: Url,
                                    condition: Condition,
                                    oldDataEvent: OldDataEvent,
                                    oldCondition: OldCondition,
                                    newTriggerName: this.GetNewTriggerName());

            if (newTransition == null)
            {
                CancelDialog();
            }
            else
            {
                NotifyClosed(newTransition, false, false);
            }
        }

        private bool HasChanges(Command newCommand)
        {
            // True when nothing is being edited, or the event, command or condition differs. For
            // example, editing a transition to the same event and command with only a new
            // condition still counts as a change.
            return this.OverridenTransition == null ||
                this.OverridenTransition.DataEvent != SelectedEvent.DataEvent ||
                !this.OverridenTransition.MatchesCommand(newCommand) ||
                !this.OverridenTransition.MatchesCondition(Condition);
        }

        private void CancelDialog()
        {
            // Cancel reports no transition, not opened, and canceled.
            NotifyClosed(null, false, true);
        }

        private void UpdateSelectedEvent()
        {
            // IsAutoRevert takes the metadata's AutoRevertByDefault only for events that have an
            // auto-revert event, and is false for all others.
            var metadata = SelectedEvent.DataEvent.GetMetadata<DesignEventMetadata>();
            if (metadata != null && metadata.AutoRevertEvent != null)
            {
                this.IsAutoRevert = metadata.AutoRevertByDefault;
            }
            else
            {
                this.IsAutoRevert = false;
            }

            // The scene-applied event always gets a condition on the current scene's id.
            if (SelectedEvent.DataEvent == Model.Views.Content.SceneAppliedEvent)
            {
                Condition = new SceneCondition(this._services.SceneEditorServices.CurrentScene.Id);
            }
        }

        private void OpenStatesFlow(Scene selected = null)
        {
            // Any previous states flow is unbound first, so only one is bound at a time; the new
            // one does not allow renaming or show the single-state info box.
            this.CloseStatesFlow();

            this.StatesFlowViewModel = new ViewDesignerStatesFlowViewModel(this._services, false)
            {
                AreItemsRenamable = false,
                ShowSingleStateInfoBox = false
            };

            this.StatesFlowViewModel.Bind();

            this.ConfigureFlowSelection(selected);
        }

        private void CloseStatesFlow()
        {
            // Clearing the property after unbinding makes further calls do nothing.
            if (this.StatesFlowViewModel != null)
            {
                this.StatesFlowViewModel.Unbind();
                this.StatesFlowViewModel = null;
            }
        }

        private string GetDefaultStateName()
        {
            // Default title for new states, derived by the scene editor from the current scene,
            // the selected event, the trigger and the current control name.
            return this._services.SceneEditorServices.GetDefaultSceneName(
                        this._services.SceneEditorServices.CurrentScene,
                        this.SelectedEvent.DataEvent,
                        this.Trigger,
                        this.ControlName);
        }
    }
}
