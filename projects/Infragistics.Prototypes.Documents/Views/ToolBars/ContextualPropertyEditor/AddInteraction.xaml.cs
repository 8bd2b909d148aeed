/*
 * Code-behind for a dialog control that adds an interaction, together with the view model it
 * displays. The control mirrors its own DataContext into the Context dependency property. Elements
 * created in XAML, such as the title check box, bind through Context to the view model. The view
 * model keeps a list of events in which swipe events sit inside a subcategory labelled "Swipes".
 * SelectedEvent, ComboSelectedEvent and SelectedSwipeDirection all read and write the single
 * _selectedEvent field, going through that subcategory's own SelectedEvent where needed. The
 * remaining properties hold the dialog state and target choices, and NotifyClosed reports the
 * outcome through the Closed event.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Control = Infragistics.Prototypes.Model.Views.Control;
using SR = Infragistics.Prototypes.Documents.Views.SR;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public partial class AddInteraction
    {
        /// <summary>
        /// Registered with null metadata, so the default value is null and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty ContextProperty = DependencyProperty.Register(
          "Context",
          typeof(object),
          typeof(AddInteraction),
          null);

        public AddInteraction()
        {
            InitializeComponent();
            // A "." path with no source binds to the DataContext itself, so Context follows every
            // DataContext change. It is set after InitializeComponent, so the binding applies to
            // the fully built control.
            SetBinding(ContextProperty, new Binding("."));
        }

        public object Context
        {
            get
            {
                return GetValue(ContextProperty);
            }
            set
            {
                SetValue(ContextProperty, value);
            }
        }

        private void OpenHelp(object sender, RoutedEventArgs e)
        {
            // The help address comes from the SR resource class, not from the view model.
            HyperlinkLoader.Open(new Uri(SR.UnderstandingHelpDocUrl));
        }

        private void TitleLoaded(object sender, RoutedEventArgs e)
        {
            // This handler is meant for the Loaded event of the title check box, so sender is
            // expected to be that CheckBox.
            var t = sender as CheckBox;

            // The path runs through this control's Context, so the check box tracks
            // TweakTargetState on whatever view model is the current DataContext. TwoWay writes
            // each toggle back to the view model.
            t.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Context.TweakTargetState")
            {
                Source = this,
                Mode = BindingMode.TwoWay
            });
        }

        /// <summary>
        /// Runs when the event combo box changes its selection. It shows or hides the swipe
        /// direction chooser, then closes the drop-down.
        /// </summary>
        private void OnEventChanged(object sender, SelectionChangedEventArgs e)
        {
            var avm = DataContext as AddInteractionViewModel;
            if (avm != null)
            {
                // If the DataContext is not an AddInteractionViewModel, the chooser keeps its
                // current visibility.
                SwipesDirection.Visibility = avm.SwipeCategorySelected ? Visibility.Visible : Visibility.Collapsed;
            }
            var comb = sender as ComboBox;
            if (comb != null)
            {
                comb.IsDropDownOpen = false;
            }
        }
    }

    public class AddInteractionViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// A subcategory is recognised as the swipe group only by an exact match on its EventLabel.
        /// </summary>
        const string CategorySwipes = "Swipes";

        /// <summary>
        /// Entries may be plain events or EventSubCategoryViewModel groups whose children are not
        /// themselves entries of this list.
        /// </summary>
        public Collection<EventViewModel> Events { get; set; }

        public bool ShowBackOnFirstState
        {
            get
            {
                return _showBackOnFirstState;
            }
            set
            {
                // IsBackVisible is notified as well because its value reads this flag.
                SetValue(ref _showBackOnFirstState, value, "ShowBackOnFirstState", "IsBackVisible");
            }
        }
        public bool IsBackVisible
        {
            get
            {
                // IsBackVisible is false only in the SelectTarget (first) state with no transition being
                // overridden and ShowBackOnFirstState off. In every other dialog state it is true.
                Contract.Ensures(this.DialogState == DialogState.SelectTarget && (OverridenTransition != null || _showBackOnFirstState) || this.DialogState != DialogState.SelectTarget);
                // For example, with DialogState SelectTarget, no OverridenTransition and
                // ShowBackOnFirstState false, the result is false. Any other DialogState gives
                // true. The constructor sets ShowBackOnFirstState to true, so the default is true.
                return this.DialogState != DialogState.SelectTarget || OverridenTransition != null || _showBackOnFirstState;
            }
        }


        public bool IsMovable
        {
            get
            {
                return _isMovable;
            }
            set
            {
                SetValue(ref _isMovable, value, "IsMovable");
            }
        }

        public bool TweakTargetState
        {
            get
            {
                return _tweakTargetState;
            }
            set
            {
                SetValue(ref _tweakTargetState, value, "TweakTargetState");
            }
        }
        public bool SwipeCategorySelected
        {
            get
            {
                // _selectedEvent holds the top-level entry, so this stays true while any direction
                // inside the Swipes group is chosen.
                var cat = _selectedEvent as EventSubCategoryViewModel;
                return cat != null && cat.EventLabel == CategorySwipes;
            }
        }
        public bool IsSwipeLeftAvailable
        {
            get
            {
                // Looks for a Swipes subcategory that contains the swipe-left event. The Right, Up
                // and Down getters below differ only in which event they compare. All four return
                // false when no Swipes group exists.
                return
                    Events.Any(e =>
                               e is EventSubCategoryViewModel && e.EventLabel == CategorySwipes &&
                               ((EventSubCategoryViewModel)e).Events.Any(
                                   ev => ev.DataEvent == Control.SwipeLeftEvent));
            }
        }
        public bool IsSwipeRightAvailable
        {
            get
            {
                return
                    Events.Any(e =>
                               e is EventSubCategoryViewModel && e.EventLabel == CategorySwipes &&
                               ((EventSubCategoryViewModel)e).Events.Any(
                                   ev => ev.DataEvent == Control.SwipeRightEvent));
            }
        }
        public bool IsSwipeUpAvailable
        {
            get
            {
                return
                    Events.Any(e =>
                               e is EventSubCategoryViewModel && e.EventLabel == CategorySwipes &&
                               ((EventSubCategoryViewModel)e).Events.Any(
                                   ev => ev.DataEvent == Control.SwipeUpEvent));
            }
        }
        public bool IsSwipeDownAvailable
        {
            get
            {
                return
                    Events.Any(e =>
                               e is EventSubCategoryViewModel && e.EventLabel == CategorySwipes &&
                               ((EventSubCategoryViewModel)e).Events.Any(
                                   ev => ev.DataEvent == Control.SwipeDownEvent));
            }
        }

        public SwipeDirection SelectedSwipeDirection
        {
            get
            {
                // The current event is checked first and is resolved through the subcategory by
                // SelectedEvent. Failing that, the getter falls back to the first available
                // direction in the order Left, Right, Up, Down, and to Left if none is available.
                // For example, if a non-swipe event is selected and the group holds only Up and
                // Down, the result is Up.
                if(SelectedEvent.DataEvent == Control.SwipeLeftEvent) return SwipeDirection.Left;
                if(SelectedEvent.DataEvent == Control.SwipeRightEvent) return SwipeDirection.Right;
                if(SelectedEvent.DataEvent == Control.SwipeUpEvent) return SwipeDirection.Up;
                if(SelectedEvent.DataEvent == Control.SwipeDownEvent) return SwipeDirection.Down;
                if(IsSwipeLeftAvailable) return SwipeDirection.Left;
                if(IsSwipeRightAvailable) return SwipeDirection.Right;
                if(IsSwipeUpAvailable) return SwipeDirection.Up;
                if(IsSwipeDownAvailable) return SwipeDirection.Down;
                return SwipeDirection.Left;
            }
            set
            {
                // The setter does nothing unless the Swipes group is the selected top-level entry.
                if(!SwipeCategorySelected) return;
                var cat = (EventSubCategoryViewModel)_selectedEvent;
                switch(value)
                {
                    case SwipeDirection.Right:
                        // First throws InvalidOperationException if the group has no event for the
                        // requested direction. The IsSwipe*Available properties report which
                        // directions exist.
                        cat.SelectedEvent = cat.Events.First(e => e.DataEvent == Control.SwipeRightEvent);
                        break;
                    case SwipeDirection.Left:
                        cat.SelectedEvent = cat.Events.First(e => e.DataEvent == Control.SwipeLeftEvent);
                        break;
                    case SwipeDirection.Up:
                        cat.SelectedEvent = cat.Events.First(e => e.DataEvent == Control.SwipeUpEvent);
                        break;
                    case SwipeDirection.Down:
                        cat.SelectedEvent = cat.Events.First(e => e.DataEvent == Control.SwipeDownEvent);
                        break;
                }
                // SelectedEvent is raised because changing the group's inner selection changes
                // what its getter returns, even though _selectedEvent itself is unchanged.
                base.RaisePropertyChanged(new[] {"SwipeDirection", "SelectedEvent"});
            }
        }

        public DialogState DialogState
        {
            get
            {
                return _dialogState;
            }
            set
            {
                // IsBackVisible is notified too, because its result depends on the dialog state.
                SetValue(ref _dialogState, value, "DialogState", "IsBackVisible");
            }
        }

        public EventViewModel SelectedEvent
        {
            get
            {
                // When a subcategory is stored, its inner choice is returned, so callers always
                // see a concrete event rather than the group.
                if (SubCategorySelected)
                    return ((EventSubCategoryViewModel)_selectedEvent).SelectedEvent;
                return _selectedEvent;
            }
            set
            {
                // A value that is not a top-level entry is resolved to the group that contains it.
                // That group's inner selection is set, and the group is stored instead. For
                // example, assigning the swipe-left event stores the Swipes group with
                // SelectedEvent set to swipe-left, and the getter then returns swipe-left. First
                // throws when no group contains the value.
                if (!Events.Contains(value))
                {
                    var cat = Events.First(e => e is EventSubCategoryViewModel && ((EventSubCategoryViewModel)e).Events.Contains(value));
                    ((EventSubCategoryViewModel)cat).SelectedEvent = value;
                    value = cat;
                }
                // Every property derived from _selectedEvent is notified, so the combo box and the
                // swipe chooser both refresh.
                SetValue(ref _selectedEvent, value, "SelectedEvent", "SwipeCategorySelected", "ComboSelectedEvent");
            }
        }
        /// <summary>
        /// Exposes the raw top-level entry, the group itself, for the combo box. Writing it skips
        /// the group lookup that the SelectedEvent setter performs.
        /// </summary>
        public EventViewModel ComboSelectedEvent
        {
            get
            {
                return _selectedEvent;
            }
            set
            {
                SetValue(ref _selectedEvent, value, "ComboSelectedEvent", "SelectedEvent");
            }
        }

        public bool SubCategorySelected
        {
            // True when the stored entry is a group, whatever its label.
            get { return _selectedEvent is EventSubCategoryViewModel; }
        }

        /// <summary>
        /// A plain auto property, so changes raise no notification.
        /// </summary>
        public bool IsFixedEvent
        {
            get;
            set;
        }

        public StateViewModel StatesFlowSelectedState
        {
            get
            {
                return _statesFlowSelectedState;
            }
            set
            {
                SetValue(ref _statesFlowSelectedState, value, "StatesFlowSelectedState");
            }
        }

        public string ControlName
        {
            get { return _controlName; }
            set
            {
                SetValue(ref _controlName, value, "ControlName");
            }
        }

        public string SourceStateName
        {
            get
            {
                return _sourceStateName;
            }
            set
            {
                SetValue(ref _sourceStateName, value, "SourceStateName");
            }
        }
        public string CurrentStateName
        {
            get
            {
                return _currentStateName;
            }
            set
            {
                SetValue(ref _currentStateName, value, "CurrentStateName");
            }
        }

        public string NewScreenName
        {
            get { return _newScreenName; }
            set
            {
                SetValue(ref _newScreenName, value, "NewScreenName");
            }
        }

        public bool ScreenHasMoreStates
        {
            get
            {
                return _screenHasMoreStates;
            }
            set
            {
                SetValue(ref _screenHasMoreStates, value, "ScreenHasMoreStates");
            }
        }

        public bool ProjectHasMoreScreens
        {
            get
            {
                return _projectHasMoreScreens;
            }
            set
            {
                SetValue(ref _projectHasMoreScreens, value, "ProjectHasMoreScreens");
            }
        }

        public bool IsScreenPart
        {
            get
            {
                return _isScreenPart;
            }
            set
            {
                SetValue(ref _isScreenPart, value, "IsScreenPart");
            }
        }

        public bool IsCreateNewScreenEnabled
        {
            get
            {
                return _isCreateNewScreenEnabled;
            }
            set
            {
                SetValue(ref _isCreateNewScreenEnabled, value, "IsCreateNewScreenEnabled");
            }
        }
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                SetValue(ref _url, value, "Url");
            }
        }
        public bool IsAutoRevert
        {
            get
            {
                return _isAutoRevert;
            }
            set
            {
                SetValue(ref _isAutoRevert, value, "IsAutoRevert");
            }
        }

        public bool IsAddAtCurrentStateConfirmed
        {
            get
            {
                return _isAddAtCurrentStateConfirmed;
            }
            set
            {
                SetValue(ref _isAddAtCurrentStateConfirmed, value, "IsAddAtCurrentStateConfirmed");
            }
        }

        public bool IsSelectingTargetState
        {
            get
            {
                return _isSelectingTargetState;
            }
            set
            {
                SetValue(ref _isSelectingTargetState, value, "IsSelectingTargetState");
            }
        }

        public bool IsSelectingTargetScreen
        {
            get
            {
                return _isSelectingTargetScreen;
            }
            set
            {
                SetValue(ref _isSelectingTargetScreen, value, "IsSelectingTargetScreen");
            }
        }

        public StatesFlowViewModel StatesFlowViewModel
        {
            get
            {
                return _statesFlowViewModel;
            }
            set
            {
                SetValue(ref _statesFlowViewModel, value, "StatesFlowViewModel");
            }
        }


        public IDocumentBrowser DocumentBrowser
        {
            get
            {
                return _documentBrowser;
            }
            set
            {
                SetValue(ref _documentBrowser, value, "DocumentBrowser", "DocumentBrowserControl");
            }
        }
        /// <summary>
        /// Derived from DocumentBrowser and refreshed by that property's setter. It is null when no
        /// browser is assigned.
        /// </summary>
        public UIElement DocumentBrowserControl
        {
            get
            {
                if (DocumentBrowser == null)
                    return null;
                return DocumentBrowser.Control;
            }
        }

        /// <summary>
        /// The existing transition this dialog replaces, or null when a new one is being added.
        /// IsBackVisible, OldDataEvent and OldCondition all read it.
        /// </summary>
        public Model.Views.Interactions.SceneTransition OverridenTransition
        {
            get;
            set;
        }
        /// <summary>
        /// Returns null when no transition is being overridden. OldCondition below follows the same
        /// rule.
        /// </summary>
        public Models.Data.DataEvent OldDataEvent
        {
            get
            {
                if (OverridenTransition == null)
                    return null;
                return OverridenTransition.DataEvent;
            }
        }
        public Model.Views.Data.Commands.CommandCondition OldCondition
        {
            get
            {
                if (OverridenTransition == null)
                    return null;
                return OverridenTransition.Condition;
            }
        }

        /// <summary>
        /// Passed unchanged into InteractionAddedEventArgs when the dialog closes.
        /// </summary>
        public ViewElement Trigger
        {
            get;
            set;
        }

        public Model.Views.Data.Commands.CommandCondition Condition
        {
            get;
            set;
        }
        private string _controlName;
        /// <summary>
        /// The top-level Events entry, which is either a plain event or a group. SelectedEvent,
        /// ComboSelectedEvent, SwipeCategorySelected and SubCategorySelected all read it.
        /// </summary>
        private EventViewModel _selectedEvent;
        private bool _isSelectingTargetScreen;
        private bool _isSelectingTargetState;
        private bool _screenHasMoreStates;
        private bool _projectHasMoreScreens;
        private bool _isScreenPart;
        private bool _isCreateNewScreenEnabled;
        private bool _isAutoRevert;
        private bool _isMovable;
        private string _newScreenName;
        private string _url;
        private string _sourceStateName;
        private string _currentStateName;
        private IDocumentBrowser _documentBrowser;
        private DialogState _dialogState;
        private StatesFlowViewModel _statesFlowViewModel;
        private StateViewModel _statesFlowSelectedState;
        private bool _isAddAtCurrentStateConfirmed;
        private bool _tweakTargetState;
        #endregion

        /// <summary>
        /// this command when we notify the add interaciton component that we have a selected target
        /// state.
        /// </summary>
        public DelegateCommand<DialogState> GoToState
        {
            get;
            set;
        }

        /// <summary>
        /// Like the other command properties, this is assigned from outside the class. The
        /// constructor leaves every command null.
        /// </summary>
        public DelegateCommand SelectTargetState
        {
            get;
            set;
        }

        public DelegateCommand SelectScreenTarget
        {
            get;
            set;
        }

        public DelegateCommand CreateBack
        {
            get;
            set;
        }

        public DelegateCommand CreateNewState
        {
            get;
            set;
        }

        public DelegateCommand CreateSwitchTo
        {
            get;
            set;
        }

        public DelegateCommand CreateNewScreen
        {
            get;
            set;
        }

        public DelegateCommand CreateNavigateToUrl
        {
            get;
            set;
        }

        public DelegateCommand AddAtSource
        {
            get;
            set;
        }

        public DelegateCommand OpenUrl
        {
            get;
            set;
        }

        public DelegateCommand GoBack
        {
            get;
            set;
        }

        /// <summary>
        /// Starts with an empty event list. It turns ShowBackOnFirstState on, so the back button is
        /// visible even in the first state.
        /// </summary>
        public AddInteractionViewModel()
        {
            Events = new Collection<EventViewModel>();
            ShowBackOnFirstState = true;
        }

        /// <summary>
        /// Raises Closed only when there is a subscriber. The arguments combine the caller's
        /// transition and flags with this instance's Trigger and OverridenTransition.
        /// </summary>
        protected virtual void NotifyClosed(Model.Views.Interactions.SceneTransition addedTransition, bool transitionOpened, bool isCanceled)
        {
            if (Closed != null)
            {
                Closed(this, new InteractionAddedEventArgs(Trigger, addedTransition, OverridenTransition, transitionOpened, isCanceled));
            }
        }

        /// <summary>
        /// Backing field for ShowBackOnFirstState. IsBackVisible reads it directly rather than
        /// through the property.
        /// </summary>
        bool _showBackOnFirstState;

        /// <summary>
        /// Raised only from NotifyClosed; it carries the result of the dialog.
        /// </summary>
        public event EventHandler<InteractionAddedEventArgs> Closed;
    }
}
