/*
 * Drives a two-step interaction editor in which an add-interaction child view model and an
 * edit-interaction child view model are each held in their own property, and the bound subclass
 * wires the public commands to open them. Opening a child first closes any existing child of the
 * same kind, copies ShowBackOnFirstState onto it, subscribes to its events, sets IsFixedEvent from
 * whether its event is the scene-applied event, and calls Bind before publishing it through the
 * property. Events raised by a child route control back here: closing the add step may move into
 * editing an overridden or newly added transition, while the add-at-source and edit-at-source
 * events switch to the trigger's owner scene, select the trigger and reopen the matching editor.
 * Closing a child unbinds it and clears its property, and Closed tells the owner that the whole
 * editor is finished.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class InteractionEditorViewModel : ViewModelBase
    {
        private AddInteractionViewModel _addInteractionViewModel;
        private EditInteractionViewModel _editInteractionViewModel;


        /// <summary>
        /// Copied onto every child view model when it is opened, so it must be set before the
        /// commands run for it to take effect.
        /// </summary>
        public bool ShowBackOnFirstState { get; set; }


        #region Public

        /// <summary>
        /// Null while no add step is open; OpenAddInteraction replaces it and CloseAddInteraction
        /// clears it.
        /// </summary>
        public AddInteractionViewModel AddInteractionViewModel
        {
            get { return _addInteractionViewModel; }
            set { SetValue(ref _addInteractionViewModel, value); }
        }


        /// <summary>
        /// Null while no edit step is open; OpenEditInteraction replaces it and
        /// CloseEditInteraction clears it.
        /// </summary>
        public EditInteractionViewModel EditInteractionViewModel
        {
            get { return _editInteractionViewModel; }
            set { SetValue(ref _editInteractionViewModel, value); }
        }


        /// <summary>
        /// The bound subclass assigns these in its constructor; the on-load commands act on the
        /// current scene's on-load transition, with the scene view's content as the trigger.
        /// </summary>
        public DelegateCommand RemoveOnLoadTransition { get; set; }
        public DelegateCommand EditOnLoadTransition { get; set; }
        public DelegateCommand AddOnLoadTransition { get; set; }

        public DelegateCommand<SceneTransition> EditTransition { get; set; }
        public DelegateCommand<SceneTransition> AddTransition { get; set; }
        #endregion

		#region Public Properties

        /// <summary>
        /// The element that triggered this condition-event change
        /// </summary>
        public ViewElement Trigger { get; set; }

		#endregion

        
        /// <summary>
        /// Raised through NotifyClosed once the user leaves the editor entirely, not when one step
        /// hands over to the other.
        /// </summary>
        public event EventHandler Closed;
        protected virtual void NotifyClosed()
        {
            if (Closed != null) { Closed( this, EventArgs.Empty ); }
        }
    }





    public class InteractionEditorBoundViewModel : InteractionEditorViewModel
    {
        private readonly ViewDesignerServices _services;

        public InteractionEditorBoundViewModel( ViewDesignerServices services)
        {
            this._services = services;

            // Each command is bound to a private handler below, so invoking a command from the
            // view ends in OpenAddInteraction, OpenEditInteraction or a removal through the scene
            // editor services.
            this.AddOnLoadTransition = new DelegateCommand(this.OnAddOnLoadTransition);
            this.RemoveOnLoadTransition = new DelegateCommand(this.OnRemoveOnLoadTransition);
            this.EditOnLoadTransition = new DelegateCommand(this.OnEditOnLoadTransition);

            this.AddTransition = new DelegateCommand<SceneTransition>( this.OnAddTransition );
            this.EditTransition = new DelegateCommand<SceneTransition>( this.OnEditTransition );

		}

        #region Private Properties

        private ViewDesignerServices Services
        {
            get { return _services; }
        }

        #endregion


        /// <summary>
        /// Adding and editing a listed transition both open the edit step with all flags false,
        /// meaning not new, not overridden and not confirmed; Trigger must be set, because
        /// OpenEditInteraction requires a non-null trigger.
        /// </summary>
        private void OnAddTransition( SceneTransition transition )
        {
            this.OpenEditInteraction( this.Trigger, transition, false, false, false );
        }


        private void OnEditTransition( SceneTransition transition )
        {
            this.OpenEditInteraction( this.Trigger, transition, false, false, false );
        }


        private void OnRemoveOnLoadTransition()
        {
            // Nothing is removed when the current scene has no on-load transition.
            var editedTransition = this.Services.SceneEditorServices.GetCurrentOnLoadTransition();
            if ( editedTransition != null )
            {
                // The interaction is identified by its resolved trigger together with its data
                // event and condition.
                this.Services.SceneEditorServices.RemoveInteraction(this.Services.SceneEditorServices.ResolveTrigger(editedTransition, null, true), editedTransition.DataEvent , editedTransition.Condition);
            }
        }


        private void OnAddOnLoadTransition()
        {
            var trigger = this.Services.SceneEditorServices.SceneView.Content;

            // The new on-load transition is preset to SceneAppliedEvent with a condition built
            // from the current scene's Id, so OpenAddInteraction marks the event as fixed.
            this.OpenAddInteraction (trigger, Content.SceneAppliedEvent , new SceneCondition (((ViewElement)this.Services.SceneEditorServices.CurrentScene).Id  ), null, false);
        }


        private void OnEditOnLoadTransition()
        {
            var trigger = this.Services.SceneEditorServices.SceneView.Content;
            var editedTransition = this.Services.SceneEditorServices.GetCurrentOnLoadTransition();
            // With no existing on-load transition there is nothing to edit, so no editor opens.
            if ( editedTransition == null )
            {
                return;
            }

            this.OpenEditInteraction( trigger, editedTransition, false, false, false );
        }


        private void OnAddInteractionClosed( object sender, InteractionAddedEventArgs e )
        {
            // Taken from the event arguments before the add step is closed, and later used to
            // choose the flags for the edit step.
            var couldOverride = e.OverridenTransition != null;

            // Close the add interaction
            this.CloseAddInteraction();

            // If we've canceled an add-at-source, move to the edit interaction state for the overriden events
            if ( e.IsCanceled && e.OverridenTransition != null )
            {
                this.OpenEditInteraction( e.Trigger, e.OverridenTransition, false, false, false );

                return;
            }

            // If the new interaction is not being named, edited, just open it in an editor
            if ( !e.TransitionOpened && e.AddedTransition != null )
            {
                // When no transition was overridden this opens with isNew true and both override
                // flags false; when one was overridden it opens with isNew false and isOverriden
                // and isEditAtCurrentStateConfirmed true.
                this.OpenEditInteraction( e.Trigger, e.AddedTransition, !couldOverride, couldOverride, couldOverride );

                return;
            }

            // Close the entire interaction editor
            this.NotifyClosed();
        }


        /// <summary>
        /// Unbinds the child before dropping it, and does nothing when no add step is open.
        /// </summary>
        private void CloseAddInteraction()
        {
            if ( this.AddInteractionViewModel != null )
            {
                this.AddInteractionViewModel.Unbind();

                this.AddInteractionViewModel = null;
            }
        }


        private void OpenAddInteraction(ViewElement trigger, Infragistics.Models.Data.DataEvent dataEvent, SceneCondition condition, SceneTransition editedInteraction, bool isAddAtCurrentStateConfirmed)
        {
            this.CloseAddInteraction();

            // The event handlers are attached and the preset values are applied before Bind, and
            // the child is published only after it is bound.
            var viewModel = new AddInteractionBoundViewModel(this.Services, trigger,editedInteraction, isAddAtCurrentStateConfirmed);

            viewModel.ShowBackOnFirstState = this.ShowBackOnFirstState;

            viewModel.Closed += this.OnAddInteractionClosed;

            viewModel.AddAtSource += this.OnAddAtSource;

        	if (dataEvent != null)
            {
                // An event is preselected only when the child has not already chosen one.
                if (viewModel.SelectedEvent == null)
                {
                    // Top-level events are searched first, then the events inside each
                    // subcategory; First throws InvalidOperationException if the event appears in
                    // neither.
                    var currentEvent = !viewModel.Events.Any(e => e.DataEvent == dataEvent)   
                                       ? viewModel.Events.Where(e => e is EventSubCategoryViewModel && ((EventSubCategoryViewModel)e).Events.Any(se => se.DataEvent == dataEvent)).Cast<EventSubCategoryViewModel>().Select(e => e.Events.First(subE => subE.DataEvent== dataEvent)).First()
                                       : viewModel.Events.First(e => e.DataEvent == dataEvent);
                    viewModel.SelectedEvent = currentEvent;
                }

                if (condition != null)
                {
                    viewModel.Condition = condition;
                }

                // A preset SceneAppliedEvent locks the event choice, and any other preset event
                // leaves it editable.
                viewModel.IsFixedEvent = dataEvent == Content.SceneAppliedEvent;
            }
            else
            {
                // With no preset event, the choice is fixed only when an existing interaction is
                // being redefined and it uses SceneAppliedEvent.
                viewModel.IsFixedEvent = editedInteraction != null && editedInteraction.DataEvent == Content.SceneAppliedEvent;
            }

            viewModel.Bind();

            this.AddInteractionViewModel = viewModel;
        }


        /// <summary>
        /// The trigger is checked explicitly, and editedTransition must also be non-null because
        /// its DataEvent is read below.
        /// </summary>
        private void OpenEditInteraction( ViewElement trigger, SceneTransition editedTransition, bool isNew, bool isOverriden, bool isEditAtCurrentStateConfirmed )
        {
            DataContract.Requires( trigger != null, "trigger != null" );

            this.CloseEditInteraction();

            var viewModel = new EditInteractionBoundViewModel( this.Services, trigger, editedTransition, isNew, isOverriden, isEditAtCurrentStateConfirmed );

            viewModel.ShowBackOnFirstState = this.ShowBackOnFirstState;
            viewModel.RedefineInteraction += this.OnOverrideInteractionTarget;
            viewModel.EditAtSource += this.OnEditAtSource;
            viewModel.Closed += this.OnEditInteractionClosed;
            viewModel.Updated += this.OnEditInteractionUpdated;

            viewModel.IsFixedEvent = editedTransition.DataEvent == Content.SceneAppliedEvent;

			viewModel.Bind();

            this.EditInteractionViewModel = viewModel;


		}


        /// <summary>
        /// Moves editing to the scene that owns the trigger and selects the trigger there. If the
        /// trigger has an active transition for the same event, that transition opens in the edit
        /// step; otherwise the add step opens with its current-state flag confirmed.
        /// </summary>
        private void OnAddAtSource()
        {
            var trigger = this.AddInteractionViewModel.Trigger;
            var scene = this.Services.SceneEditorServices.GetOwnerScene( trigger );
			var currentEvent = this.AddInteractionViewModel.SelectedEvent;

            this.Services.SceneEditorServices.EditScene( scene, null );

            this.Services.SelectionServices.Select( trigger );

            var editedTransition = this.Services.SceneEditorServices.GetActiveTransitions( trigger, true ).FirstOrDefault(t =>t.DataEvent==currentEvent.DataEvent);
            if ( editedTransition != null )
            {
                this.OpenEditInteraction( trigger, editedTransition, false, false, false );
            }
            else
            {
                this.OpenAddInteraction( trigger, null, null, null, true );
            }
        }


        /// <summary>
        /// Mirrors OnAddAtSource, but reads the trigger and the selected event from the edit step
        /// instead of the add step.
        /// </summary>
        private void OnEditAtSource()
        {
            var trigger = this.EditInteractionViewModel.Trigger;
            var scene = this.Services.SceneEditorServices.GetOwnerScene( trigger );
			var currentEvent = this.EditInteractionViewModel.SelectedEvent;
            this.Services.SceneEditorServices.EditScene( scene, null );

            this.Services.SelectionServices.Select( trigger );

            SceneTransition editedTransition = this.Services.SceneEditorServices.GetActiveTransitions( trigger, true ).FirstOrDefault( t => t.DataEvent == currentEvent.DataEvent );
            if ( editedTransition != null )
            {
                this.OpenEditInteraction( trigger, editedTransition, false, false, false );
            }
            else
            {
                this.OpenAddInteraction( trigger, null, null, null, true );
            }
        }


        private void OnOverrideInteractionTarget()
        {
            // The trigger and the edited transition are read before CloseEditInteraction sets
            // EditInteractionViewModel to null, so this call must stay ahead of the close.
            this.OpenAddInteraction( this.EditInteractionViewModel.Trigger, null, null, this.EditInteractionViewModel.EditedTransition, true );

            this.CloseEditInteraction();
        }


        private void OnEditInteractionUpdated( object sender, TransitionUpdatedEventArgs e )
        {
            // Replaces the current edit step with one for the updated transition, with the
            // confirmation flag now set.
            this.OpenEditInteraction( e.Trigger, e.UpdatedTransition, false, false, true );
        }


        private void OnEditInteractionClosed( object sender, EventArgs e )
        {
            // The child is unbound before the owner is told, through Closed, that the editor is
            // done.
            this.CloseEditInteraction();

            this.NotifyClosed();
        }


        /// <summary>
        /// Does nothing when no edit step is open.
        /// </summary>
        private void CloseEditInteraction()
        {
            if ( this.EditInteractionViewModel != null )
            {
                this.EditInteractionViewModel.Unbind();

                this.EditInteractionViewModel = null;
            }
        }
    }
}
