using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using ErrorKind = Infragistics.Prototypes.Documents.Views.ToolBars.States.ErrorKind;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Direction = Infragistics.Prototypes.Model.Views.Data.Commands.Direction;

    /// <summary>
    /// View model for editing a property interaction.
    /// </summary>
    public class EditInteractionViewModel : ViewModelBase
    {
        /// <summary>
        /// Milliseconds are not stated here; this is the text value given to TransitionDuration
        /// when a type that uses a duration has none set.
        /// </summary>
        public const int DefaultDuration = 300;
        private const string CategorySwipes = "Swipes";
        private EventViewModel _selectedEvent;
        private bool _isEditingOptions;
        private bool _isAutoRevert;
        private bool _hasOptions;
        private bool _hasDuration;
        private bool _isMovable;
        private int _revertDuration;
        private int _originalRevertDuration;
        private string _controlName;
        private string _url;
        private string _originalUrl;
        private string _stateLabel;
        private ErrorKind _errorKind;
        private ImageSource _thumbnail;
        private TargetType _targetType;
        private EditDialogState _dialogState;
        private bool _isEditAtCurrentStateConfirmed;
        private bool _isChanged;
        private string _interactionChangeText;
        private bool _showBackOnFirstState = true;
        private NavigateTransitionType _transitionType;
        private string _transitionDuration;
        private Direction _transitionDirection;
        private bool _durationValidationError;

        /// <summary>
        /// Creates a new <see cref="EditInteractionViewModel"/>.
        /// </summary>
        public EditInteractionViewModel()
        {
            Events = new Collection<EventViewModel>();
        }

        /// <summary>
        /// Gets the available <see cref="EventViewModel"/>.
        /// </summary>
        public Collection<EventViewModel> Events { 
            get; 
            set; }

        

        /// <summary>
        /// Gets or sets the dialog state.
        /// </summary>
        /// <value>The dialog state.</value>
        public EditDialogState DialogState {
            get { return _dialogState; } 
            // IsBackVisible depends on the state, so its change is raised too.
            set { SetValue(ref _dialogState, value, () => DialogState, () => IsBackVisible); }
        }

        /// <value><c>true</c> if [show back on first state]; otherwise, <c>false</c>.</value>
        public bool ShowBackOnFirstState {
            get { return _showBackOnFirstState; }
            // IsBackVisible also depends on this flag, so it is raised together.
            set { SetValue(ref _showBackOnFirstState, value, () => ShowBackOnFirstState, () => IsBackVisible); }
        }


        /// <summary>
        /// The back button is hidden only on the first (Edit) state and only when
        /// ShowBackOnFirstState is false; every other state always shows it.
        /// </summary>
        public bool IsBackVisible {
            get { return DialogState != EditDialogState.Editing || _showBackOnFirstState; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is fixed event.
        /// </summary>
        /// <value><c>true</c> if this instance is fixed event; otherwise, <c>false</c>.</value>
        public bool IsFixedEvent { 
            get; 
            set; }

        /// <summary>
        /// Gets or sets the trigger.
        /// </summary>
        /// <value>The trigger.</value>
        public ViewElement Trigger {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is movable.
        /// </summary>
        /// <value><c>true</c> if this instance is movable; otherwise, <c>false</c>.</value>
        public bool IsMovable {
            get { return _isMovable; }
            set { SetValue(ref _isMovable, value, () => IsMovable); }
        }

        private bool _isChangeEventEnabled = true;
        /// <summary>
        /// Whether the trigger event of the interaction can be changed (false when its source scene is another view's).
        /// </summary>
        public bool IsChangeEventEnabled {
            get { return _isChangeEventEnabled; }
            set { SetValue(ref _isChangeEventEnabled, value, () => IsChangeEventEnabled); }
        }

        private bool _isOptionsButtonEnabled = true;
        /// <summary>
        /// Whether the options of the interaction can be opened (false when its source scene is another view's).
        /// </summary>
        public bool IsOptionsButtonEnabled {
            get { return _isOptionsButtonEnabled; }
            set { SetValue(ref _isOptionsButtonEnabled, value, () => IsOptionsButtonEnabled); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is changed.
        /// </summary>
        /// <value><c>true</c> if this instance is changed; otherwise, <c>false</c>.</value>
        public bool IsChanged
        {
            get { return _isChanged; }
            set { SetValue(ref _isChanged, value, () => IsChanged); }
        }

        /// <summary>
        /// Gets or sets the interaction change text.
        /// </summary>
        /// <value>The interaction change text.</value>
        public string InteractionChangeText {
            get { return _interactionChangeText; }
            set { SetValue(ref _interactionChangeText, value, () => InteractionChangeText); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is modifying the interaction at the current state.
        /// </summary>
        /// <value><c>true</c> if this instance is modifying at the current state; otherwise, <c>false</c>.</value>
        public bool IsEditAtCurrentStateConfirmed
        {
            get { return _isEditAtCurrentStateConfirmed; }
            set { SetValue(ref _isEditAtCurrentStateConfirmed, value, () => IsEditAtCurrentStateConfirmed); }
        }

        /// <summary>
        /// Gets or sets the target at (from) which the event will interact.
        /// </summary>
        /// <value>The target.</value>
        public TargetType TargetType
        {
            get { return _targetType; }
            set { SetValue(ref _targetType, value, () => TargetType); }
        }

        public bool IsLicensedVersion {
            get {
                return Features.IsFull();
            }
        }

        /// <summary>
        /// Gets or sets the selected event.
        /// </summary>
        /// <value>The selected event.</value>
        public EventViewModel SelectedEvent {
            // When a sub-category is stored, the getter unwraps it to the event chosen inside it,
            // so bindings always see a concrete event rather than the grouping entry.
            get { 
                return SubCategorySelected ? ((EventSubCategoryViewModel)_selectedEvent).SelectedEvent : _selectedEvent; 
            }
            // Accepts either a top-level entry of Events or an event nested in a sub-category; a
            // nested one is stored as its parent sub-category, which is remembered as the
            // sub-category's own SelectedEvent.
            set {
                
                var selectedEvent = value;
                if (!Events.Contains(value)) {
                    // First throws if the value is neither in Events nor inside any sub-category,
                    // so a null or foreign event cannot be assigned here.
                    var parentEvent = Events.First(e => e is EventSubCategoryViewModel && ((EventSubCategoryViewModel)e).Events.Contains(value));
                    ((EventSubCategoryViewModel)parentEvent).SelectedEvent = value;
                    selectedEvent = parentEvent;
                }

                SetValue(ref _selectedEvent, selectedEvent, () => SelectedEvent, () => SwipeCategorySelected);
            }
        }


        /// <summary>
        /// Directly sets <see cref="SelectedEvent"/> without unwrapping <see cref="EventSubCategoryViewModel"/>
        /// to the <see cref="EventViewModel"/>. This provides the behavior required by the combo-box.
        /// </summary>
        public EventViewModel ComboSelectedEvent {
            // Returns the raw stored entry, which may be a sub-category, because the combo box
            // lists top-level entries and must match one of them.
            get { 
                return _selectedEvent; 
            }
            set {
                // Raises SelectedEvent as well, since its unwrapped value changes whenever the
                // stored entry changes.
                SetValue(ref _selectedEvent, value, () => ComboSelectedEvent, () => SelectedEvent, () => SwipeCategorySelected);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [sub category selected].
        /// </summary>
        /// <value><c>true</c> if [sub category selected]; otherwise, <c>false</c>.</value>
        public bool SubCategorySelected {
            get {
                return _selectedEvent is EventSubCategoryViewModel;
            }
        }

        /// <summary>
        /// True only when the stored entry is a sub-category labelled with CategorySwipes; the
        /// label text is the sole test for the swipe group.
        /// </summary>
        public bool SwipeCategorySelected {
            get { 
                var eventSubCategory = _selectedEvent as EventSubCategoryViewModel;
                return !( eventSubCategory == null ) && eventSubCategory.EventLabel == CategorySwipes; 
            }
        }

        /// <summary>
        /// Checks whether the swipe sub-category offers this direction; the other three
        /// availability properties repeat the test for their own direction.
        /// </summary>
        public bool IsSwipeLeftAvailable {
            get {
                return Events.Any(e => e is EventSubCategoryViewModel && e.EventLabel == CategorySwipes && ((EventSubCategoryViewModel)e).Events.Any(ev => ev.DataEvent == Control.SwipeLeftEvent));
            }
        }

        public bool IsSwipeRightAvailable {
            get {
                return Events.Any(e => e is EventSubCategoryViewModel && e.EventLabel == CategorySwipes && ((EventSubCategoryViewModel)e).Events.Any(ev => ev.DataEvent == Control.SwipeRightEvent));
            }
        }

        public bool IsSwipeUpAvailable {
            get {
                return Events.Any(e => e is EventSubCategoryViewModel && e.EventLabel == CategorySwipes && ((EventSubCategoryViewModel)e).Events.Any(ev => ev.DataEvent == Control.SwipeUpEvent));
            }
        }

        public bool IsSwipeDownAvailable {
            get {
                return Events.Any(e => e is EventSubCategoryViewModel && e.EventLabel == CategorySwipes && ((EventSubCategoryViewModel)e).Events.Any(ev => ev.DataEvent == Control.SwipeDownEvent));
            }
        }

        /// <summary>
        /// Reads the current swipe from SelectedEvent first; if none of the four swipes is
        /// selected, falls back to the first direction the swipe category offers in the order left,
        /// right, up, down, and finally to left.
        /// </summary>
        public SwipeDirection SelectedSwipeDirection {
            get {
                // Dereferences SelectedEvent, so reading this while nothing is selected throws.
                if ( SelectedEvent.DataEvent == Control.SwipeLeftEvent )
                    return SwipeDirection.Left;
                if ( SelectedEvent.DataEvent == Control.SwipeRightEvent )
                    return SwipeDirection.Right;
                if ( SelectedEvent.DataEvent == Control.SwipeUpEvent)
                    return SwipeDirection.Up;
                if ( SelectedEvent.DataEvent == Control.SwipeDownEvent)
                    return SwipeDirection.Down;

                if (IsSwipeLeftAvailable)
                    return SwipeDirection.Left;
                if (IsSwipeRightAvailable)
                    return SwipeDirection.Right;
                if (IsSwipeUpAvailable)
                    return SwipeDirection.Up;
                if (IsSwipeDownAvailable)
                    return SwipeDirection.Down;
                return SwipeDirection.Left;
            }
            // Ignored unless the stored entry is the swipe sub-category, so a direction set while
            // another event is chosen changes nothing.
            set {
                if (!SwipeCategorySelected)
                    return;

                var selected = (EventSubCategoryViewModel)_selectedEvent;
                EventViewModel oldSwipeEvent = selected.SelectedEvent;

                switch (value){
                    case SwipeDirection.Right:
                        // First throws if the sub-category has no event for the chosen direction;
                        // the IsSwipe*Available properties tell which directions are present.
                        selected.SelectedEvent = selected.Events.First(e => e.DataEvent == Control.SwipeRightEvent);
                        break;
                    case SwipeDirection.Left:
                        selected.SelectedEvent = selected.Events.First(e => e.DataEvent == Control.SwipeLeftEvent);
                        break;
                    case SwipeDirection.Up:
                        selected.SelectedEvent = selected.Events.First(e => e.DataEvent == Control.SwipeUpEvent);
                        break;
                    case SwipeDirection.Down:
                        selected.SelectedEvent = selected.Events.First(e => e.DataEvent == Control.SwipeDownEvent);
                        break;
                }
                // Puts the previously chosen swipe event back into the sub-category when its data
                // event is no longer listed, so a direction that was selected stays selectable
                // later.
                if (oldSwipeEvent != null && !selected.Events.Any(e => e.DataEvent == oldSwipeEvent.DataEvent))
                    selected.Events.Add(oldSwipeEvent);

                // Raised by hand because the change happened inside the sub-category rather than
                // through SetValue; availability may change since an event can have been added
                // back.
                this.RaisePropertyChanged("SwipeDirection", "SelectedEvent", "IsSwipeLeftAvailable", "IsSwipeRightAvailable", "IsSwipeUpAvailable", "IsSwipeDownAvailable");
                // Runs the command after notification so listeners see the new SelectedEvent; the
                // command must be set before this setter is used.
                SelectedEventChanged.Execute();



            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is editing options].
        /// </summary>
        /// <value><c>true</c> if [is editing options]; otherwise, <c>false</c>.</value>
        public bool IsEditingOptions {
            get { return _isEditingOptions; } 
            set { SetValue(ref _isEditingOptions, value, () => IsEditingOptions); } 
        }

        public NavigateTransitionType TransitionType {
            get { return _transitionType; }
            set { 
                // DurationEnabled, DirectionEnabled and TransitionDirection all depend on the
                // type, so they are raised together with it.
                SetValue(ref _transitionType, value, () => TransitionType, () => DurationEnabled, () => DirectionEnabled, () => TransitionDirection);

                // A missing or zero duration is replaced by DefaultDuration only for types that
                // use a duration; for example switching from Fade with "0" to another type gives
                // "300". The stored text is read the same way the duration setter reads it.
                if (string.IsNullOrEmpty(TransitionDuration) || double.Parse(TransitionDuration) == 0d)
                    if ( DurationEnabled )
                        TransitionDuration = DefaultDuration.ToString(CultureInfo.InvariantCulture);

                // Types that use a direction start at Right instead of Unspecified, so a direction
                // is always shown once it becomes enabled.
                if ( TypeSupportsDirection(value) && TransitionDirection == Direction.None)
                    TransitionDirection = Direction.Right;
            }
        }

        public Direction TransitionDirection {
            // Fade and Failed report Unspecified without clearing the stored direction, so
            // switching back to another type restores it.
            get {
                if ( TransitionType == NavigateTransitionType.Fade || TransitionType == NavigateTransitionType.Failed)
                    return Direction.None;
                return _transitionDirection; 
            }
            set { 
                SetValue(ref _transitionDirection, value, () => TransitionDirection); 
            }
        }

        private static bool TypeSupportsDirection( NavigateTransitionType value ) {
            return value != NavigateTransitionType.Fade && value != NavigateTransitionType.Failed;
        }

        public string TransitionDuration {
            get { return _transitionDuration; }
            set {
                // Empty text counts as zero; any other text is parsed with the current culture and
                // throws if it is not a number. A null value also reaches double.Parse.
                double parsedValue = value == String.Empty ? 0d : double.Parse(value);
                // Values above 99999 are rejected: the old value is kept and a change notice is
                // raised so the bound editor reverts to it.
                if ( parsedValue > 99999d ) {
                    this.RaisePropertyChanged("TransitionDuration");
                    return;
                } 
                // Empty input is stored as "0" so the getter never returns an empty string after a
                // set.
                if (value == String.Empty) {
                    value = (0).ToString(CultureInfo.InvariantCulture);
                }
                
                SetValue(ref _transitionDuration, value, () => TransitionDuration); 
            }
        }

        /// <summary>
        /// Only Fade turns the duration off, while DirectionEnabled also excludes Failed; this
        /// matches TypeSupportsDirection.
        /// </summary>
        public bool DurationEnabled {
            get { 
                return ( TransitionType != NavigateTransitionType.Fade ); 
            }
        }

        public bool DirectionEnabled {
            get { return TransitionType != NavigateTransitionType.Failed && TransitionType != NavigateTransitionType.Fade; }
        }

        public bool DurationValidationError {
            get { return _durationValidationError; }
            set {
                SetValue(ref _durationValidationError, value, () => DurationValidationError);
            }
        }

        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        /// <value>The name of the control.</value>
        public string ControlName
        {
            get { return _controlName; }
            set { SetValue(ref _controlName, value, () => ControlName); }
        }

        /// <summary>
        /// Gets or sets the state label.
        /// </summary>
        /// <value>The state label.</value>
        public string StateLabel
        {
            get { return _stateLabel; }
            set { SetValue(ref _stateLabel, value, () => StateLabel); }
        }

        /// <summary>
        /// Gets or sets the thumbnail.
        /// </summary>
        /// <value>The thumbnail.</value>
        public ImageSource Thumbnail
        {
            get { return _thumbnail; }
            set { SetValue(ref _thumbnail, value, () => Thumbnail); }
        }

        /// <summary>
        /// Gets or sets the error kind.
        /// </summary>
        /// <value>The error kind.</value>
        public ErrorKind ErrorKind
        {
            get { return _errorKind; }
            set { SetValue(ref _errorKind, value, () => ErrorKind); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this event has a duration.
        /// </summary>
        /// <value><c>true</c> if this instance has duration; otherwise, <c>false</c>.</value>
        public bool HasDuration
        {
            get { return _hasDuration; }
            set { SetValue(ref _hasDuration, value, () => HasDuration); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this event has options.
        /// </summary>
        /// <value><c>true</c> if this instance has options; otherwise, <c>false</c>.</value>
        public bool HasOptions
        {
            get {
                return _hasOptions; 
            }
            set { SetValue(ref _hasOptions, value, () => HasOptions); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is auto revert.
        /// </summary>
        /// <value><c>true</c> if this instance is auto revert; otherwise, <c>false</c>.</value>
        public bool IsAutoRevert
        {
            get { return _isAutoRevert; }
            set { SetValue(ref _isAutoRevert, value, () => IsAutoRevert); }
        }

        /// <summary>
        /// Gets or sets the duration that the control will remain in the new state before reverting back.
        /// </summary>
        public int RevertDuration
        {
            get { return _revertDuration; }
            set { SetValue(ref _revertDuration, value, () => RevertDuration); }
        }

        public int OriginalRevertDuration
        {
            get { return _originalRevertDuration; }
            set { SetValue(ref _originalRevertDuration, value, () => OriginalRevertDuration); }
        }

        /// <summary>
        /// Gets or sets the URL to navigate to.
        /// </summary>
        public string Url
        {
            get { return _url; }
            set { SetValue(ref _url, value, () => Url); }
        }

        public string OriginalUrl
        {
            get { return _originalUrl; }
            set { SetValue(ref _originalUrl, value, () => OriginalUrl); }
        }


        /// <summary>
        /// Gets the old <see cref="DataEvent" />.
        /// </summary>
        public DataEvent OldDataEvent
        {
            // Reads from EditedTransition, which must be assigned before this is used.
            get { return EditedTransition.DataEvent; }
        }

        /// <summary>
        /// Gets the old <see cref="CommandCondition" /> of the command on the <see cref="DataEvent" />.
        /// </summary>
        public CommandCondition OldCondition
        {
            get { return EditedTransition.Condition; }
        }

        /// <summary>
        /// Gets the <see cref="CommandCondition" /> of the command on the <see cref="DataEvent" />.
        /// </summary>
        public CommandCondition Condition { get; set; }

        /// <summary>
        /// Gets or sets the title of the current scene.
        /// </summary>
        /// <value>The current scene title.</value>
        public string CurrentStateTitle { get; set;}

        

        /// <summary>
        /// Gets or sets the edited <see cref="SceneTransition"/>.
        /// </summary>
        public SceneTransition EditedTransition { get; set; }
        
        /// <summary>
        /// Gets the command navigating back.
        /// </summary>
        public DelegateCommand GoBack { get; set; }

        /// <summary>
        /// Gets the command opening the URL.
        /// </summary>
        public DelegateCommand OpenUrl { get; set; }

        /// <summary>
        /// Gets the command editing the options.
        /// </summary>
        public DelegateCommand EditOptions { get; set; }

        /// <summary>
        /// Gets the command updating the URL.
        /// </summary>
        public DelegateCommand UpdateUrl { get; set; }

        /// <summary>
        /// Gets the command re-defining the interaction.
        /// </summary>
        public DelegateCommand RedefineInteraction { get; set; }

        /// <summary>
        /// Gets the command selecting a new event.
        /// </summary>
        public DelegateCommand SelectedEventChanged { get; set; }

        /// <summary>
        /// Gets the command editing the event at the event's source (leaving the draw tool).
        /// </summary>
        public DelegateCommand EditAtSource { get; set; }

        /// <summary>
        /// Gets the command opening the interaction flow.
        /// </summary>
        public DelegateCommand OpenInteraction { get; set; }

        /// <summary>
        /// Notifies about the update.
        /// </summary>
        /// <param name="updatedTransition">The updated interaction.</param>
        protected virtual void NotifyUpdated(SceneTransition updatedTransition)
        {
            // Passes Trigger along with the transition, so Trigger should be set before notifying.
            if (Updated != null)
                Updated(this, new TransitionUpdatedEventArgs(Trigger, updatedTransition));
        }

        /// <summary>
        /// Notifies about the closing of the view.
        /// </summary>
        protected virtual void NotifyClosed()
        {
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the interaction has been updated.
        /// </summary>
        public event EventHandler<TransitionUpdatedEventArgs> Updated;
        /// <summary>
        /// Occurs when the view has been closed.
        /// </summary>
        public event EventHandler<EventArgs> Closed;
    }
}
