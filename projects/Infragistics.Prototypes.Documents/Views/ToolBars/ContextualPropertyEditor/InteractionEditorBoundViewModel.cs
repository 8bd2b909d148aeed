/*
 * Drives the add and edit interaction panels of the contextual editor and swaps between them as
 * the user acts. The constructor's commands open the edit panel for a transition or handle the
 * current scene's on-load transition. Each Open method closes the previous panel of its kind,
 * builds a bound view model, wires its events and binds it before assigning it. Close and update
 * events from the panels either reopen a panel or raise Closed.
 */
using System;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class InteractionEditorBoundViewModel : InteractionEditorViewModel
    {
        private readonly ViewDesignerServices _services;

        public InteractionEditorBoundViewModel(ViewDesignerServices services)
        {
            _services = services;
            AddOnLoadTransition = new DelegateCommand(OnAddOnLoadTransition);
            RemoveOnLoadTransition = new DelegateCommand(OnRemoveOnLoadTransition);
            EditOnLoadTransition = new DelegateCommand(OnEditOnLoadTransition);
            AddTransition = new DelegateCommand<SceneTransition>(OnAddTransition);
            EditTransition = new DelegateCommand<SceneTransition>(OnEditTransition);
        }

        private ViewDesignerServices Services
        {
            get { return _services; }
        }

        private void OnAddTransition(SceneTransition transition)
        {
            // Adding and editing both open the edit panel for the current Trigger, which must be
            // set because OpenEditInteraction requires it.
            OpenEditInteraction(Trigger, transition, false, false, false);
        }

        private void OnEditTransition(SceneTransition transition)
        {
            OpenEditInteraction(Trigger, transition, false, false, false);
        }

        private void OnRemoveOnLoadTransition()
        {
            // Does nothing when the current scene has no on-load transition; otherwise it removes
            // the interaction by resolved trigger, event and condition.
            var transition = Services.SceneEditorServices.GetCurrentOnLoadTransition();
            if (transition != null)
                Services.SceneEditorServices.RemoveInteraction(Services.SceneEditorServices.ResolveTrigger(transition), transition.DataEvent, transition.Condition);
        }

        private void OnAddOnLoadTransition()
        {
            // The on-load trigger is the view's content, the event is SceneAppliedEvent and the
            // condition ties it to the current scene's id.
            var content = Services.SceneEditorServices.ToSceneObject(Services.View.Content);
            OpenAddInteraction(content, Content.SceneAppliedEvent, new SceneCondition(Services.SceneEditorServices.CurrentScene.Id), null, false);
        }

        private void OnEditOnLoadTransition()
        {
            var content = Services.SceneEditorServices.ToSceneObject(Services.View.Content);
            var transition = Services.SceneEditorServices.GetCurrentOnLoadTransition();
            if (transition != null)
                OpenEditInteraction(content, transition, false, false, false);
        }


        private void OnAddInteractionClosed(object sender, InteractionAddedEventArgs e)
        {
            // Read before closing: a non-null overridden transition means the add panel was
            // redefining an existing interaction.
            bool isRedefinition = e.OverridenTransition != null;
            CloseAddInteraction();
            // Cancelling a redefinition returns to editing the transition that was being
            // overridden.
            if (e.IsCanceled && e.OverridenTransition != null)
            {
                OpenEditInteraction(e.Trigger, e.OverridenTransition, false, false, false);
                return;
            }
            // An added transition not yet opened goes to the edit panel: a fresh add gives isNew
            // true and the other flags false, a redefinition gives isNew false with overridden and
            // confirmed true. Anything else, such as a plain cancel, raises Closed.
            if (!e.TransitionOpened && e.AddedTransition != null)
            {
                OpenEditInteraction(e.Trigger, e.AddedTransition, !isRedefinition, isRedefinition, isRedefinition);
                return;
            }
            NotifyClosed();
        }


        private void CloseAddInteraction()
        {
            // Unbinds before clearing, so the replaced panel stops reacting; with no open panel it
            // does nothing.
            if (AddInteractionViewModel != null)
            {
                AddInteractionViewModel.Unbind();
                AddInteractionViewModel = null;
            }
        }

        private void OpenAddInteraction(ViewElement trigger, DataEvent dataEvent, SceneCondition condition, SceneTransition editedInteraction, bool isAddAtCurrentStateConfirmed)
        {
            CloseAddInteraction();
            var addInteractionViewModel = new AddInteractionBoundViewModel(
                Services,
                trigger,
                editedInteraction, isAddAtCurrentStateConfirmed
                );
            addInteractionViewModel.ShowBackOnFirstState = ShowBackOnFirstState;

            addInteractionViewModel.Closed += OnAddInteractionClosed;
            addInteractionViewModel.AddAtSource += new DelegateCommand(OnAddAtSource);

            if (dataEvent != null)
            {
                // The requested event is preselected only if the panel chose none: a top-level
                // entry is used if present, else the matching entry in the first subcategory
                // listing it; First throws if neither has it.
                if (addInteractionViewModel.SelectedEvent == null)
                {
                    var ev = !addInteractionViewModel.Events.Any(e => e.DataEvent == dataEvent) ?
                        addInteractionViewModel.Events.Where(e => e is EventSubCategoryViewModel && ((EventSubCategoryViewModel)e).Events.Any(se => se.DataEvent == dataEvent)).Cast<EventSubCategoryViewModel>().Select(e => e.Events.First(subE => subE.DataEvent == dataEvent)).First() :
                        addInteractionViewModel.Events.First(e => e.DataEvent == dataEvent);
                    addInteractionViewModel.SelectedEvent = ev;
                }
                if (condition != null)
                    addInteractionViewModel.Condition = condition;
                // The event is locked whenever it is the on-load SceneAppliedEvent, given directly
                // or taken from the edited interaction.
                addInteractionViewModel.IsFixedEvent = dataEvent == Content.SceneAppliedEvent;
            }
            else
                addInteractionViewModel.IsFixedEvent = editedInteraction != null && editedInteraction.DataEvent == Content.SceneAppliedEvent;
            addInteractionViewModel.Bind();
            AddInteractionViewModel = addInteractionViewModel;
        }

        private void OpenEditInteraction(ViewElement trigger, SceneTransition editedTransition, bool isNew, bool isOverriden, bool isEditAtCurrentStateConfirmed)
        {
            // editedTransition must be non-null too, since IsFixedEvent below dereferences it.
            DataContract.Requires(trigger != null, "trigger != null");
            CloseEditInteraction();
            var editInteractionViewModel = new EditInteractionBoundViewModel(Services,
                                                                             trigger,
                                                                             editedTransition, isNew, isOverriden, isEditAtCurrentStateConfirmed);
            editInteractionViewModel.ShowBackOnFirstState = ShowBackOnFirstState;
            editInteractionViewModel.RedefineInteraction += new DelegateCommand(OnOverrideInteractionTarget);
            editInteractionViewModel.EditAtSource += new DelegateCommand(OnEditAtSource);

            editInteractionViewModel.Closed += OnEditInteractionClosed;
            editInteractionViewModel.Updated += OnEditInteractionUpdated;

            editInteractionViewModel.IsFixedEvent = editedTransition.DataEvent == Content.SceneAppliedEvent;

            editInteractionViewModel.Bind();
            EditInteractionViewModel = editInteractionViewModel;
        }

        private void OnAddAtSource()
        {
            // Needs an open add panel with a selected event, both read before the scene switch.
            // The owner scene is edited and the trigger selected; the first active transition for
            // that event opens for editing, or else a confirmed add panel opens.
            var currentTrigger = AddInteractionViewModel.Trigger;
            var owner = Services.SceneEditorServices.GetOwnerScene(currentTrigger);
            var currentEvent = AddInteractionViewModel.SelectedEvent;
            Services.SceneEditorServices.EditScene(owner);
            Services.SelectionServices.Select(currentTrigger);
            var defaultInteraction = Services.SceneEditorServices.GetActiveTransitions(currentTrigger).FirstOrDefault(t => t.DataEvent == currentEvent.DataEvent);
            if (defaultInteraction != null)
                OpenEditInteraction(currentTrigger, defaultInteraction, false, false, false);
            else
                OpenAddInteraction(currentTrigger, null, null, null, true);

        }


        private void OnEditAtSource()
        {
            // Same as OnAddAtSource, starting from the open edit panel's trigger and event.
            var currentTrigger = EditInteractionViewModel.Trigger;
            var owner = Services.SceneEditorServices.GetOwnerScene(currentTrigger);
            var currentEvent = EditInteractionViewModel.SelectedEvent;
            Services.SceneEditorServices.EditScene(owner);
            Services.SelectionServices.Select(currentTrigger);
            var defaultInteraction = Services.SceneEditorServices.GetActiveTransitions(currentTrigger).FirstOrDefault(t => t.DataEvent == currentEvent.DataEvent);
            if (defaultInteraction != null)
                OpenEditInteraction(currentTrigger, defaultInteraction, false, false, false);
            else
                OpenAddInteraction(currentTrigger, null, null, null, true);
        }

        private void OnOverrideInteractionTarget()
        {
            // The edit panel's trigger and transition are read as arguments before
            // CloseEditInteraction clears the property; swapping these two calls would find
            // EditInteractionViewModel null.
            OpenAddInteraction(EditInteractionViewModel.Trigger, null, null, EditInteractionViewModel.EditedTransition, true);
            CloseEditInteraction();
        }

        private void OnEditInteractionUpdated(object sender, TransitionUpdatedEventArgs e)
        {
            // Reopens the edit panel on the updated transition with edit-at-current-state
            // confirmed.
            OpenEditInteraction(e.Trigger, e.UpdatedTransition, false, false, true);
        }

        private void OnEditInteractionClosed(object sender, EventArgs e)
        {
            // Closing the edit panel ends the whole interaction edit.
            CloseEditInteraction();
            NotifyClosed();
        }

        private void CloseEditInteraction()
        {
            if (EditInteractionViewModel != null)
            {
                EditInteractionViewModel.Unbind();
                EditInteractionViewModel = null;
            }
        }
    }
}
