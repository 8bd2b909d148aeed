/*
 * Drives the contextual property editor for whatever was hit on the design surface.
 * UpdateDisplayOnElements turns hit models into tree nodes, a breadcrumb of outer controls and a
 * list of elements under the mouse, and setting DisplayOnElements refreshes highlighting, the
 * tooltip and the cached name view model. A single shown element becomes SelectedElement, which
 * feeds the control-type label and an Interactions list built from the scene editor's active and
 * disabled transitions. At most one add dialog and one edit dialog exist at a time: each is bound
 * when opened and unbound when replaced or closed, and both are closed on bind, unbind, dismiss
 * and every interaction refresh. Scene and undo events are subscribed in OnBind and released in
 * OnUnbind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class ControlPropertyEditorBoundViewModel :
        ControlPropertyEditorViewModel
    {
        private bool _showElementsBelow;

        /// <summary>
        /// Tree nodes for the models under the mouse, filled by UpdateElementsUnder; unlike
        /// DisplayOnElements, entries whose model is not in the tree stay in the list as null.
        /// </summary>
        private ICollection<DataObjectTreeNode> _otherElements;
        /// <summary>
        /// The nodes the editor is shown for; every derived property (DisplayOnElement,
        /// AmountElementsSelected, SingleSelection, SelectionName) reads this field, so it must
        /// only change through the DisplayOnElements setter.
        /// </summary>
        private ICollection<DataObjectTreeNode> _displayOnElements;

        private DataObjectTreeNode _elementSelected;
        /// <summary>
        /// Cached name view model for the single shown element, kept bound while it stays current
        /// and unbound before it is replaced.
        /// </summary>
        private ControlNameViewModel _displayOnElementNameViewModel;
        /// <summary>
        /// Set when a transition, or an operation over an event, changes; OnTransactionEnded
        /// consumes it, so many changes in one undo transaction cause a single rebuild of
        /// Interactions.
        /// </summary>
        private bool _updateInteractions;

        private DataObjectTreeNode _otherElementSelected;

        #region Constructor

        /// <summary>
        /// Commands are created before UpdateSelection runs; at that point DisplayOnElements is
        /// still null, so SelectedElement starts as null and the interaction flags start false.
        /// </summary>
        public ControlPropertyEditorBoundViewModel(ViewDesignerServices services)
        {
            this.Services = services;
            this.OpenInteraction =
                new DelegateCommand<InteractionViewModel>(OnOpenInteraction);
            this.DeleteInteraction =
                new DelegateCommand<InteractionViewModel>(OnDeleteInteraction);
            this.EnableInteraction =
                new DelegateCommand<InteractionViewModel>(OnEnableInteraction);
            this.EditInteraction =
                new DelegateCommand<InteractionViewModel>(OnEditInteraction);
            this.AddInteraction =
                new DelegateCommand(OnAddInteraction);

            this.ExpandSelectedElements =
                new DelegateCommand(OnExpandSelectedElements);
            this.CollapseSelectedElements =
                new DelegateCommand(OnCollapseSelectedElements);
            this.Group =
                new DelegateCommand(OnGroup);
            this.ConvertToScreenPart =
                new DelegateCommand(OnConvertToScreenPart);
            this.Dismiss =
                new DelegateCommand(OnDismiss);
            this.Close =
                new DelegateCommand(OnClose);

            this.DeleteInteractionAtCurrentState =
                new DelegateCommand<InteractionViewModel>(
                    OnDeleteInteractionAtCurrentState);
            this.DeleteInteractionEverywhere =
                new DelegateCommand<InteractionViewModel>(
                    OnDeleteInteractionEverywhere);

            UpdateSelection();

            // Created after UpdateSelection, so nothing in the selection refresh may touch the
            // tooltip view model during construction.
            this.ElementInfoTooltipViewModel = new ElementInfoTooltipViewModel
            {
                Services = services
            };
        }

        #endregion

        #region Properties

        public DataObjectTreeNode ElementSelected
        {
            get
            {
                return _elementSelected;
            }
            set
            {
                // The new node is stored even when its model is not selectable; only the selection
                // service call is skipped in that case.
                SetValue(ref _elementSelected, value, "ElementSelected");
                if (_elementSelected != null &&
                    Services.IsSelectable(_elementSelected.Model))
                {
                    Services.SelectionServices.SelectOnly(_elementSelected.Model);
                }
            }
        }

        public DataObjectTreeNode OtherElementSelected
        {
            get
            {
                return _otherElementSelected;
            }
            set
            {
                // Picking one of the elements under the mouse moves the real selection to it,
                // clears any sub-selection first so only that model remains selected, hands
                // keyboard focus back to the surface and dismisses the editor without minimizing
                // it.
                SetValue(ref _otherElementSelected, value, "OtherElementSelected");
                if (_otherElementSelected != null &&
                    Services.IsSelectable(_otherElementSelected.Model))
                {
                    Services.SelectionServices.ClearSubSelection();
                    Services.SelectionServices.SelectOnly(_otherElementSelected.Model);
                    Services.InputServices.SetFocus();
                    OnDismiss();
                }
            }
        }

        public bool ShowElementsBelow
        {
            get
            {
                return _showElementsBelow;
            }
            set
            {
                SetValue(ref _showElementsBelow, value, "ShowElementsBelow");
            }
        }

        public ICollection<DataObjectTreeNode> DisplayOnElements
        {
            get
            {
                return _displayOnElements;
            }
            set
            {
                // Each incoming node is made visible in the tree only when its model is a visible
                // Control; any other model type is hidden.
                if (value != null)
                {
                    foreach (var node in value)
                    {
                        bool visible = node.Model is Control &&
                                       ((Control)node.Model).IsVisible;
                        TreeServices.SetVisible(node, visible);
                    }

                    // Clearing the field and raising DisplayOnElement first means SetValue always
                    // starts from a null old value, and any handler reading DisplayOnElement in
                    // between sees null.
                    _displayOnElements = null;
                    RaisePropertyChanged("DisplayOnElement");
                }

                // A null value skips the visibility loop and reaches this line with the old
                // collection still stored, so it is replaced by null here, the dependent
                // properties are raised and the early return below leaves highlighting untouched.
                SetValue(ref _displayOnElements, value, "DisplayOnElements");
                RaisePropertyChanged("DisplayOnElement");
                RaisePropertyChanged("AmountElementsSelected");
                RaisePropertyChanged("SingleSelection");
                RaisePropertyChanged("SelectionName");
                RaisePropertyChanged("DisplayOnElementNameViewModel");
                RaisePropertyChanged("ElementInfoTooltipViewModel");

                if (_displayOnElements == null)
                {
                    return;
                }

                // Reading DisplayOnElement already sets the tooltip's Control; the explicit
                // assignment repeats it for the single-element case.
                var element = this.DisplayOnElement;
                if (element != null)
                {
                    this.ElementInfoTooltipViewModel.Control = element.Model;
                }

                // One shown element that is neither selected nor sub-selected is highlighted
                // alone, for example a hovered control next to the current selection. Otherwise
                // any hover highlight left by MouseOverItem is cleared, so a selected element is
                // not also drawn as hovered.
                if (_displayOnElements.Count == 1 &&
                    !Services.SelectionServices.IsSelectedOrSubselected(_displayOnElements.Single().Model))
                {
                    Services.HighlightServices.HighlightOnlyItem(_displayOnElements.Single().Model);
                    return;
                }

                if (this.MouseOverItem != null)
                {
                    this.MouseOverItem = null;
                    Services.HighlightServices.StopHighlighting();
                }
            }
        }

        /// <summary>
        /// Returns the node only when exactly one is shown; zero or several give null. The getter
        /// also points the tooltip at that node's model, so every read has that side effect.
        /// </summary>
        public DataObjectTreeNode DisplayOnElement
        {
            get
            {
                if (_displayOnElements == null || _displayOnElements.Count != 1)
                {
                    return null;
                }

                var element = _displayOnElements.Single();
                this.ElementInfoTooltipViewModel.Control = element.Model;
                return element;
            }
        }

        public ControlNameViewModel DisplayOnElementNameViewModel
        {
            get
            {
                if (DisplayOnElement == null)
                {
                    return null;
                }

                // The cache is rebuilt only when the shown model changes; the old instance is
                // unbound first so its subscriptions are released before the new one is bound.
                if (_displayOnElementNameViewModel == null ||
                    _displayOnElementNameViewModel.Control != DisplayOnElement.Model)
                {
                    if (_displayOnElementNameViewModel != null)
                    {
                        _displayOnElementNameViewModel.Unbind();
                    }

                    // The `as` cast leaves Control null when the model is not a ViewElement.
                    _displayOnElementNameViewModel = new ControlNameViewModel
                    {
                        Control = DisplayOnElement.Model as ViewElement,
                        Services = this.Services
                    };
                    _displayOnElementNameViewModel.Bind();
                }

                return _displayOnElementNameViewModel;
            }
        }

        /// <summary>
        /// Zero both when nothing has been set and when the last update had no hits.
        /// </summary>
        public int AmountElementsSelected
        {
            get
            {
                if (_displayOnElements == null)
                {
                    return 0;
                }
                return _displayOnElements.Count;
            }
        }

        public bool SingleSelection
        {
            get
            {
                return _displayOnElements != null && _displayOnElements.Count == 1;
            }
        }

        public ICollection<DataObjectTreeNode> OtherElements
        {
            get
            {
                return _otherElements;
            }
            set
            {
                SetValue(ref _otherElements, value, "OtherElements");
            }
        }

        public string SelectionName
        {
            get
            {
                // With zero or several shown elements, or a model that is not a ViewElement, the
                // generic selection text is used instead of the control's label.
                var element = _displayOnElements != null && _displayOnElements.Count == 1 ?
                    _displayOnElements.Single().Model as ViewElement : null;

                if (element == null)
                {
                    return SR.Selection;
                }
                return ViewElementModel.ControlLabel.Get(element);
            }
        }

        #endregion

        #region Behaviors

        /// <summary>
        /// Unlike OnDismiss, closing also switches the user profile to show the editor on
        /// right-click only and saves it, then reports the editor as minimized.
        /// </summary>
        public void OnClose()
        {
            this.Services.EnvironmentServices.UserRoot.Profile.DisplayPropertyEditorOnRightClickOnly = true;
            this.Services.EnvironmentServices.UpdateUserProfile();
            CloseEditDialogs();
            if (Dismissed != null)
            {
                Dismissed(this, new PropertyEditorClosedEventArgs
                {
                    Minimized = true
                });
            }
        }

        public void UpdateDisplayOnElements(
            ICollection<DataObject> hitModels, DataObject innerHitModel)
        {
            UpdateDisplayOnElements(hitModels, innerHitModel, null);
        }

        /// <summary>
        /// Rebuilds the breadcrumb and the shown elements from a hit test. One hit model together
        /// with an inner model gives a single-element view with a breadcrumb; several hits, or one
        /// hit without an inner model, give a multi-element view; null or empty hits give an empty
        /// list.
        /// </summary>
        public void UpdateDisplayOnElements(
            ICollection<DataObject> hitModels, DataObject innerHitModel,
            ICollection<DataObject> modelsUnderMouse)
        {
            // The breadcrumb is rebuilt from scratch on every call, so entries from an earlier hit
            // never remain.
            this.OuterControls.Clear();
            if (hitModels != null && hitModels.Count > 0)
            {
                if (innerHitModel != null && hitModels.Count == 1)
                {
                    var hitModel = hitModels.Single();

                    // The hit model always comes first, which guarantees OuterControls is not
                    // empty when Last() is called below.
                    this.OuterControls.Add(new OuterControlViewModel(this, hitModel));
                    var node = this.Services.Tree.Find(innerHitModel);
                    if (node != null)
                    {
                        this.DisplayOnElements = new[] { node };
                        // Ancestors are taken only until the hit model is reached, so the
                        // breadcrumb covers the levels between the hit model and the inner model.
                        // Ancestors that cannot be sub-selected or whose metadata hides them from
                        // the title path are skipped. Reverse flips the Ancestors order before the
                        // entries are appended after the hit model.
                        IEnumerable<DataObjectTreeNode> ancestors =
                            node.Ancestors
                            .TakeWhile(n => n.Model != hitModel)
                            .Where(n =>
                                Services.IsSubSelectable(n.Model) &&
                                !Services.ControlDesignServices.GetMetadata(n.Model).HideInPropertyEditorTitlePath)
                            .Reverse();
                        foreach (var ancestor in ancestors)
                        {
                            this.OuterControls.Add(new OuterControlViewModel(this, ancestor.Model));
                        }
                    }
                    else
                    {
                        // An inner model missing from the tree is wrapped in a detached node with
                        // no parent, so single-element display still works and no ancestors are
                        // added.
                        this.DisplayOnElements = new []
                        {
                            new DataObjectTreeNode(null, innerHitModel, null, null)
                        };
                    }
                    this.OuterControls.Last().IsLast = true;

                    if (modelsUnderMouse != null)
                    {
                        UpdateElementsUnder(modelsUnderMouse);
                    }
                }
                else
                {
                    // Hit models that are not in the tree are dropped, so three hits with one
                    // unknown model show two elements.
                    this.DisplayOnElements = hitModels
                        .Select(model => this.Services.Tree.Find(model))
                        .Where(node => node != null)
                        .ToList();
                    if (modelsUnderMouse != null)
                    {
                        UpdateElementsUnder(modelsUnderMouse);
                    }
                }
            }
            else
            {
                this.DisplayOnElements = new List<DataObjectTreeNode>();
            }

            // The group and screen-part actions are judged on the raw hit models as a set:
            // duplicates collapse, and null hits give an empty set.
            var selectedModels = new HashSet<DataObject>(
                hitModels ?? Enumerable.Empty<DataObject>());
            this.DisplayGroupAction =
                this.Services.GroupingServices.GroupEnabled(selectedModels);
            // Converting needs both project support for screen parts and a set of models that can
            // form one.
            this.DisplayConvertToScreenPartAction =
                this.Services.SupportsScreenParts() &&
                this.Services.ScreenPartServices.CanCreateScreenPart(selectedModels);

            // Update if selected changes
            ((Action)UpdateSelection)
                .OneShot(
                    handler => Services.UndoRedoServices.Ended += handler,
                    handler => Services.UndoRedoServices.Ended -= handler,
                    !Services.UndoRedoServices.IsTransactionInProgress);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Any dialog left from an earlier binding is closed before the handlers are attached; each
        /// subscription here has a matching removal in OnUnbind.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();
            CloseEditDialogs();
            Services.SceneEditorServices.OperationAdded +=
                OnOperationChanged;
            Services.SceneEditorServices.OperationRemoved +=
                OnOperationChanged;
            Services.SceneEditorServices.TransitionAdded +=
                OnTransitionChanged;
            Services.SceneEditorServices.TransitionRemoved +=
                OnTransitionChanged;
            Services.SceneEditorServices.EditedStateChanged +=
                OnEditedStateChanged;
            Services.UndoRedoServices.Ended +=
                OnTransactionEnded;
        }

        /// <summary>
        /// Handlers are removed before the dialogs are closed and the base is unbound, so no scene
        /// or undo event can reopen or refresh dialogs during teardown.
        /// </summary>
        protected override void OnUnbind()
        {
            Services.SceneEditorServices.OperationAdded -=
                OnOperationChanged;
            Services.SceneEditorServices.OperationRemoved -=
                OnOperationChanged;
            Services.SceneEditorServices.TransitionAdded -=
                OnTransitionChanged;
            Services.SceneEditorServices.TransitionRemoved -=
                OnTransitionChanged;
            Services.SceneEditorServices.EditedStateChanged -=
                OnEditedStateChanged;
            Services.UndoRedoServices.Ended -=
                OnTransactionEnded;
            CloseEditDialogs();
            base.OnUnbind();
        }

        #endregion

        /// <summary>
        /// While a group is being edited, that group is removed from the list so it is not offered
        /// as an element under the mouse; Tree.Find results are not filtered for null.
        /// </summary>
        private void UpdateElementsUnder(IEnumerable<DataObject> modelsUnderMouse)
        {
            if (modelsUnderMouse == null)
            {
                return;
            }

            OtherElements = Services.GroupingServices.IsEditingGroup
                ? modelsUnderMouse
                    .Where(model => model != Services.GroupingServices.CurrentEditingGroup)
                    .Select(model => Services.Tree.Find(model))
                    .ToList()
                : modelsUnderMouse
                    .Select(model => Services.Tree.Find(model))
                    .ToList();
        }

        #region Event Handlers

        private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            // The flag is cleared before UpdateInteractions runs so a refresh happens once per
            // marked transaction, and transactions that changed no transitions cause no work.
            if (_updateInteractions)
            {
                _updateInteractions = false;
                UpdateInteractions();
            }
        }

        private void OnOperationChanged(object sender, KeyFrameChangedEventArgs e)
        {
            // Only operations the scene editor reports as over an event can change interactions;
            // other keyframe operations leave the flag as it is.
            if (Services.SceneEditorServices.IsOperationOverEvent(e.Operation))
            {
                _updateInteractions = true;
            }
        }

        private void OnTransitionChanged(object sender, SceneTransitionEventArgs e)
        {
            _updateInteractions = true;
        }

        private void UpdateSelection()
        {
            // A single shown node's model is cast directly to ViewElement; zero or several shown
            // nodes clear SelectedElement, and the label and interactions are then reset.
            if (DisplayOnElements != null && DisplayOnElements.Count == 1)
            {
                this.SelectedElement = (ViewElement)DisplayOnElements.Single().Model;
            }
            else
            {
                this.SelectedElement = null;
            }

            UpdateControlTypeLabel();
            UpdateInteractions();
        }

        private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            UpdateInteractions();
        }

        private void UpdateControlTypeLabel()
        {
            // Elements without an owner view get an empty label, just as no selection does.
            if (SelectedElement != null &&
                SelectedElement.OwnerView != null)
            {
                // The label is the metadata's ControlName, falling back to the data type name when
                // ControlName is null or the type has no design metadata; for example, a type
                // whose metadata has no ControlName is labelled with its type name.
                ControlTypeLabel = ((DataObject)SelectedElement).GetDataType()
                    .GetMetadata<Model.Design.DesignMetadata, string>(
                    metadata => metadata.ControlName ?? ((DataObject)SelectedElement).GetDataType().Name,
                    ((DataObject)SelectedElement).GetDataType().Name);
            }
            else
            {
                ControlTypeLabel = string.Empty;
            }
        }

        private void UpdateInteractions()
        {
            // The list is always rebuilt from scratch: active transitions come first, then
            // disabled ones, and only active transitions whose source scene is the current scene
            // count as defined at the current state.
            Interactions.Clear();
            if (SelectedElement != null && SelectedElement.OwnerView != null)
            {
                var transitions = Services.SceneEditorServices.GetActiveTransitions(SelectedElement);

                foreach (var transition in transitions)
                {
                    Interactions.Add(new InteractionViewModel
                    {
                        Label = transition.InteractionPresentForm,
                        Parent = this,
                        Transition = transition,
                        IsDefinedAtCurrentState = transition.SourceScene == Services.SceneEditorServices.CurrentScene,
                        IsDisabled = false
                    });
                }

                var disabledTransitions = Services.SceneEditorServices.GetDisabledTransitions(SelectedElement);

                foreach (var disabledTransition in disabledTransitions)
                {
                    Interactions.Add(new InteractionViewModel
                    {
                        Label = disabledTransition.InteractionPresentForm,
                        Parent = this,
                        Transition = disabledTransition,
                        IsDefinedAtCurrentState = false,
                        IsDisabled = true
                    });
                }

                // Disabled transitions also count here, so the list is shown even when every
                // interaction is disabled.
                ShowInteractions = Interactions.Count > 0;

                var designMeta = ((DataObject)SelectedElement).GetDataType().GetMetadata<Model.Design.DesignMetadata>(true);
                // Adding is offered only when the element is not the active content, still has an
                // event with no handler, its metadata allows interactions and no template is being
                // edited; for example, a control whose events are all handled gets no add button.
                ShowAddInteraction = SelectedElement != this.Services.LayerManager.ActiveContent &&
                                     this.Services.SceneEditorServices.GetUnhandledEvents(SelectedElement)
                                         .Any() && designMeta.CanDefineInteractions &&
                                     !Services.TemplateEditorServices.IsEditingTemplate;
                // Every refresh closes both dialogs, so an open add or edit dialog is discarded
                // whenever interactions change or the edited state changes.
                CloseEditDialogs();
            }
            else
            {
                ShowInteractions = false;
                ShowAddInteraction = false;
                CloseEditDialogs();
            }
        }

        private void OnExpandSelectedElements()
        {
            SelectedElementsExpanded = true;
        }

        private void OnCollapseSelectedElements()
        {
            SelectedElementsExpanded = false;
        }

        private void OnGroup()
        {
            // Select is deferred, so the models are read from the current DisplayOnElements
            // collection only when the action runs inside the group transaction.
            var models = DisplayOnElements.Select(n => n.Model);
            Func<Model.Views.Group> action =
                () => this.Services.Group(new HashSet<DataObject>(models));
            Services.ExecuteInsideTransaction(
                SR.TransactionGroup, action);
        }

        private void OnConvertToScreenPart()
        {
            this.Services.ScreenPartServices.CreateScreenPart();
        }

        private void OnDismiss()
        {
            CloseEditDialogs();
            if (Dismissed != null)
            {
                Dismissed(this, new PropertyEditorClosedEventArgs
                {
                    Minimized = false
                });
            }
        }

        private void OnEditInteraction(InteractionViewModel viewModel)
        {
            OpenEditInteraction(
                viewModel.Transition,
                false, false, false);
        }

        private void OnAddInteraction()
        {
            AddNewInteraction();
        }

        private void OnOverrideInteractionTarget()
        {
            // The edited transition must be read before CloseEditInteraction nulls
            // EditInteractionViewModel; the add dialog opens in redefine mode with add at current
            // state already confirmed.
            OpenAddInteraction(
                this.EditInteractionViewModel.EditedTransition, true);
            CloseEditInteraction();
        }

        private void OnEditAtSource()
        {
            // The element, its owner scene and the dialog's selected event are captured before
            // EditScene. If switching scenes raises EditedStateChanged, the refresh closes the
            // dialogs and nulls EditInteractionViewModel.
            var selected = SelectedElement;
            var scene = Services.SceneEditorServices.GetOwnerScene(selected);
            var currentEvent = this.EditInteractionViewModel.SelectedEvent;

            Services.SceneEditorServices.EditScene(scene);
            this.Services.SelectionServices.Select((DataObject)selected);

            // After switching to the owner scene, an interaction on the same event is edited; if
            // there is none, the add dialog opens with add at current state confirmed.
            var ix = this.Interactions.FirstOrDefault(
                i => i.Transition.DataEvent == currentEvent.DataEvent);
            if (ix != null)
            {
                OpenEditInteraction(ix.Transition, false, false, false);
            }
            else
            {
                OpenAddInteraction(null, true);
            }
        }

        private void OnEnableInteraction(InteractionViewModel viewModel)
        {
            // Re-enabling is attempted only for disabled rows, and the row is updated only when
            // the scene editor reports success, so a failed call leaves it disabled.
            if (viewModel.IsDisabled &&
                Services.SceneEditorServices.ReenableInteraction(
                    SelectedElement, viewModel.Transition.DataEvent,
                    viewModel.Transition.Command, viewModel.Transition.Condition))
            {
                viewModel.IsDisabled = false;
            }
        }

        private void OnDeleteInteraction(InteractionViewModel viewModel)
        {
            // A transition defined in the current scene with fewer than two transitions for its
            // event and condition is deleted at once. Any other case, for example one inherited
            // from another scene, stores the row and shows a confirmation whose choices run the
            // two delete commands below.
            if (viewModel.Transition.SourceScene ==
                Services.SceneEditorServices.CurrentScene &&
                Services.SceneEditorServices.GetTransitions(
                        SelectedElement, viewModel.Transition.DataEvent,
                        viewModel.Transition.Condition)
                    .Count() < 2)
            {
                OnDeleteInteractionAtCurrentState(viewModel);
                return;
            }

            SelectedInteraction = viewModel;
            IsShowingRemoveConfirmation = true;
        }

        private void OnDeleteInteractionEverywhere(InteractionViewModel viewModel)
        {
            // Removes the interaction from every scene, so the row always leaves the list and the
            // confirmation closes.
            Services.SceneEditorServices.RemoveInteractionsEverywhere(
                SelectedElement, viewModel.Transition.DataEvent, viewModel.Transition.Condition);

            Interactions.Remove(viewModel);
            ShowInteractions = Interactions.Count > 0;

            IsShowingRemoveConfirmation = false;
        }

        private void OnDeleteInteractionAtCurrentState(
            InteractionViewModel viewModel)
        {
            // A row defined in the current scene is removed from the list. An inherited row stays
            // and is shown as disabled, matching how UpdateInteractions lists disabled
            // transitions.
            Services.SceneEditorServices.RemoveInteraction(
                SelectedElement, viewModel.Transition.DataEvent, viewModel.Transition.Condition);

            if (viewModel.IsDefinedAtCurrentState)
            {
                Interactions.Remove(viewModel);
                ShowInteractions = Interactions.Count > 0;
            }
            else
            {
                viewModel.IsDisabled = true;
            }

            IsShowingRemoveConfirmation = false;
        }

        private void OnOpenInteraction(InteractionViewModel viewModel)
        {
            // Navigation transitions open the target screen's project file instead of editing the
            // transition; a screen with no file in the active project does nothing. A failed open
            // shows a warning popup.
            if (viewModel.Transition.IsNavigation)
            {
                var target = (NavigateTarget)viewModel.Transition.Target;
                var file = this.Services.EnvironmentServices.ActiveProject.GetFile(target.Screen);

                if (file != null)
                {
                    // A non-empty target scene is passed as the state to open at; null or empty
                    // opens the screen with no state.
                    if (!string.IsNullOrEmpty(target.ScreenScene))
                    {
                        this.Services.EnvironmentServices.OpenAndActivate(file, (result) =>
                            {
                                if (!result.Succeeded)
                                {
                                    this.Services.NotificationServices.WarningPopup(SR.StateFlowUnableToOpenSelectedScreen);
                                }
                            },
                            state: target.ScreenScene);
                    }
                    else
                    {
                        this.Services.EnvironmentServices.OpenAndActivate(file, (result) =>
                        {
                            if (!result.Succeeded)
                            {
                                this.Services.NotificationServices.WarningPopup(SR.StateFlowUnableToOpenSelectedScreen);
                            }
                        },
                            state: null);
                    }
                }
            }
            else
            {
                // Non-navigation transitions are opened in the scene editor's transition editor.
                this.Services.SceneEditorServices.EditTransition(viewModel.Transition);
            }
        }

        #endregion

        #region Add Interaction

        private void AddNewInteraction()
        {
            OpenAddInteraction(null, false);
        }

        /// <summary>
        /// Any existing add dialog is unbound first so only one is ever bound. Handlers and
        /// IsMovable are set before Bind, and the property is assigned last.
        /// </summary>
        private void OpenAddInteraction(
            SceneTransition editedInteraction,
            bool isAddAtCurrentStateConfirmed)
        {
            CloseAddInteraction();

            var vm = new AddInteractionBoundViewModel(
                Services, SelectedElement,
                editedInteraction, isAddAtCurrentStateConfirmed);

            vm.Closed +=
                OnAddInteractionClosed;
            vm.AddAtSource +=
                OnAddAtSource;
            vm.IsMovable =
                CanBeMoved;
            vm.Bind();

            AddInteractionViewModel = vm;
        }

        private void CloseAddInteraction()
        {
            if (AddInteractionViewModel != null)
            {
                AddInteractionViewModel.Unbind();
                AddInteractionViewModel = null;
            }
        }

        private void OnAddAtSource()
        {
            // The selected event is captured before EditScene for the same reason as in
            // OnEditAtSource: a refresh triggered by the scene switch would null
            // AddInteractionViewModel.
            var selected = SelectedElement;
            var scene = Services.SceneEditorServices.GetOwnerScene(selected);
            var currentEvent = this.AddInteractionViewModel.SelectedEvent;

            Services.SceneEditorServices.EditScene(scene);
            this.Services.SelectionServices.Select((DataObject)selected);

            var ix = this.Interactions.FirstOrDefault(
                i => i.Transition.DataEvent == currentEvent.DataEvent);
            if (ix != null)
            {
                OpenEditInteraction(ix.Transition, false, false, false);
            }
            else
            {
                OpenAddInteraction(null, true);
            }
        }

        private void OnAddInteractionClosed(
            object sender,
            InteractionAddedEventArgs e)
        {
            // An override is recognised by the event carrying the transition being redefined.
            var overrideMode = e.OverridenTransition != null;

            // The add dialog is always closed first; the branches below either open an edit dialog
            // or refresh the selection.
            CloseAddInteraction();

            // Cancelling a redefinition returns to editing the original transition instead of
            // dropping the user out of the flow.
            if (SelectedElement != null && e.IsCanceled && e.OverridenTransition != null)
            {
                OpenEditInteraction(e.OverridenTransition, false, false, false);
                return;
            }
            if (SelectedElement != null && !e.TransitionOpened && e.AddedTransition != null)
            {
                // A newly added transition opens for editing: a plain add passes isNew true, while
                // an override passes isOverriden and edit at current state confirmed. For example,
                // overriding gives (transition, false, true, true).
                OpenEditInteraction(e.AddedTransition, !overrideMode, overrideMode, overrideMode);
                return;
            }

            // Any other outcome, such as a plain cancel or a transition already opened elsewhere,
            // just refreshes SelectedElement and Interactions.
            UpdateSelection();
        }

        #endregion

        #region Edit interaction

        private void OpenEditInteraction(
            SceneTransition editedTransition,
            bool isNew,
            bool isOverriden,
            bool isEditAtCurrentStateConfirmed)
        {
            // Every caller must have a selected element; the contract check rejects a null
            // SelectedElement before any dialog is built.
            DataContract.Requires(SelectedElement != null, "SelectedElement != null");

            // The previous edit dialog is unbound first, so only one is ever bound and its
            // handlers no longer fire.
            CloseEditInteraction();

            var vm = new EditInteractionBoundViewModel(
                Services, SelectedElement,
                editedTransition, isNew, isOverriden, isEditAtCurrentStateConfirmed);

            vm.RedefineInteraction +=
                OnOverrideInteractionTarget;
            vm.EditAtSource +=
                OnEditAtSource;
            vm.Closed +=
                OnEditInteractionClosed;
            vm.Updated +=
                OnEditInteractionUpdated;
            vm.IsMovable =
                CanBeMoved;
            vm.Bind();

            EditInteractionViewModel = vm;
        }

        private void OnEditInteractionUpdated(
            object sender, TransitionUpdatedEventArgs e)
        {
            // An update replaces the dialog with a fresh one for the updated transition, with edit
            // at current state confirmed so the user is not asked again; the sending dialog is
            // unbound by CloseEditInteraction.
            OpenEditInteraction(
                e.UpdatedTransition, false, false, true);
        }

        private void OnEditInteractionClosed(object sender, EventArgs e)
        {
            // After the edit dialog closes, the selection refresh rebuilds Interactions so changes
            // made in the dialog appear in the list.
            CloseEditInteraction();
            UpdateSelection();
        }

        private void CloseEditInteraction()
        {
            if (EditInteractionViewModel != null)
            {
                EditInteractionViewModel.Unbind();
                EditInteractionViewModel = null;
            }
        }

        /// <summary>
        /// Both dialogs are closed together; each close does nothing when its dialog is not open.
        /// </summary>
        private void CloseEditDialogs()
        {
            CloseAddInteraction();
            CloseEditInteraction();
        }

        #endregion

        /// <summary>
        /// Raised by OnClose with Minimized true and by OnDismiss, including when an element under
        /// the mouse is picked, with Minimized false.
        /// </summary>
        public event EventHandler<PropertyEditorClosedEventArgs> Dismissed;
    }
}
