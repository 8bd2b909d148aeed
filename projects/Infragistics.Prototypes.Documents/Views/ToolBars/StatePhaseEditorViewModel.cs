/*
 * Holds, for binding, the state editor's animation groups, its two interaction editors, its status
 * flags and its command slots. Most flag and editor properties raise change notification through
 * SetValue, but the collection, menus, AddToTimelineViewModel and commands are plain
 * auto-properties that notify nobody when reassigned. SelectedAnimationGroup keeps each group's
 * IsSelected flag in step with the current selection. No command is assigned here, so each slot
 * stays null until something else sets it, and the two events can be raised only through the
 * protected helpers.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Extensions;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline;
using Infragistics.Prototypes.Model.Ide;
using Application = System.Windows.Application;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Base for the state editor panel: the timeline's animation groups, the on-load transition
    /// editors and the commands bound to them. Subclasses set up the commands and report invalid
    /// actions.
    /// </summary>
    public abstract class StatePhaseEditorViewModel : ViewModelBase
    {
        #region Private state
        /// <summary>
        /// Backing fields for the bindable flags. Within this class they change only through their
        /// properties' SetValue calls, so bound views hear about every change.
        /// </summary>
        private bool _hasOperations;

        private bool _isAddAnimationGroupEnabled;

        private bool _hasMultipleAnimationGroups;
        private bool _hasTransitionAtTimelineEnd;

        /// <summary>
        /// The editors for adding an interaction and for editing an existing one. Replacing either
        /// raises a notification for its own property, so a panel bound to it switches to the new
        /// instance.
        /// </summary>
        private InteractionEditorViewModel _addInteractionViewModel;
        private InteractionEditorViewModel _editInteractionViewModel;
        private string _previewTooltip;
        /// <summary>
        /// Assign through SelectedAnimationGroup rather than this field, because the setter also
        /// moves the IsSelected flag between groups.
        /// </summary>
        private AnimationGroupViewModel _selectedAnimationGroup;
        #endregion

        #region Constructor
        protected StatePhaseEditorViewModel()
        {
            // The collection exists from construction on, so readers never start with null. Its
            // setter is public, though, and swapping in a new collection raises no notification,
            // so bound views would keep showing the old one.
            this.AnimationGroups = new ObservableCollection<AnimationGroupViewModel>();
        }
        #endregion //Constructor

        /// <summary>
        /// Like the other auto-properties, these stay null until assigned, and reassigning them
        /// notifies no binding.
        /// </summary>
        public ItemsMenuViewModel EditTimelineInteractionMenuViewModel { get; set; }
        public ItemsMenuViewModel AddToTimelineMenuViewModel { get; set; }
        public ObservableCollection<AnimationGroupViewModel> AnimationGroups { get; set; }

        public AnimationGroupViewModel SelectedAnimationGroup
        {
            get
            {
                return _selectedAnimationGroup;
            }
            set
            {
                // The old group is deselected before the new one is selected, so at most one group
                // carries IsSelected. Setting the same group again does nothing.
                if (_selectedAnimationGroup != value)
                {
                    // This check covers the first selection and a switch between groups. For
                    // example, with group A selected, setting group B clears A.IsSelected, sets
                    // B.IsSelected, stores B and raises one notification. Setting null clears A
                    // and leaves no group selected.
                    if (_selectedAnimationGroup != null)
                    {
                        _selectedAnimationGroup.IsSelected = false;
                    }

                    if (value != null)
                    {
                        value.IsSelected = true;
                    }

                    _selectedAnimationGroup = value;
                    // Raised by hand rather than through SetValue, because the IsSelected flags on
                    // both groups have to change first.
                    this.RaisePropertyChanged("SelectedAnimationGroup");
                }
            }
        }

        public bool HasTransitionAtTimelineEnd
        {
            get { return _hasTransitionAtTimelineEnd; }
            set { this.SetValue(ref _hasTransitionAtTimelineEnd, value, "HasTransitionAtTimelineEnd"); }
        }

        /// <summary>
        /// The derived class computes this value, and the base never raises a notification for it.
        /// A view bound to it sees a new result only if the subclass raises "HasInvalidActions"
        /// itself.
        /// </summary>
        public abstract bool HasInvalidActions { get; }

        public bool HasMultipleAnimationGroups
        {
            get { return _hasMultipleAnimationGroups; }
            set { this.SetValue(ref _hasMultipleAnimationGroups, value, "HasMultipleAnimationGroups"); }
        }

        public bool HasOperations
        {
            get { return _hasOperations; }
            set { this.SetValue(ref _hasOperations, value, "HasOperations"); }
        }

        public string PreviewTooltip
        {
            get { return _previewTooltip; }
            set { this.SetValue(ref _previewTooltip, value, "PreviewTooltip"); }
        }

        public bool IsAddAnimationGroupEnabled
        {
            get { return _isAddAnimationGroupEnabled; }
            set { this.SetValue(ref _isAddAnimationGroupEnabled, value, "IsAddAnimationGroupEnabled"); }
        }

        /// <summary>
        /// A plain auto-property, unlike the two editor properties below: assigning a new instance
        /// updates no binding.
        /// </summary>
        public AddToTimelineViewModel AddToTimelineViewModel
        {
            get;
            set;
        }

        public InteractionEditorViewModel AddInteractionViewModel
        {
            get
            {
                return _addInteractionViewModel;
            }
            set
            {
                this.SetValue(ref _addInteractionViewModel, value, "AddInteractionViewModel");
            }
        }

        public InteractionEditorViewModel EditInteractionViewModel
        {
            get
            {
                return _editInteractionViewModel;
            }
            set
            {
                this.SetValue(ref _editInteractionViewModel, value, "EditInteractionViewModel");
            }
        }

        /// <summary>
        /// The generic command receives the group it acts on as its parameter. Every command slot
        /// here is null until assigned, so a binding to an unset slot has nothing to run.
        /// </summary>
        public DelegateCommand<AnimationGroupViewModel> SelectionAllActionsFromGroup { get; set; }
        public DelegateCommand ClearSelection { get; set; }
        public DelegateCommand RemoveInvalidActions { get; set; }

        public DelegateCommand PreviewFromCurrentState { get; set; }
        public DelegateCommand AddAnimationGroup { get; set; }
        public DelegateCommand AddOnLoadTransition { get; set; }
        public DelegateCommand CloseAddOnLoadTransition { get; set; }
        public DelegateCommand RemoveOnLoadTransition { get; set; }
        public DelegateCommand EditOnLoadTransition { get; set; }
        public DelegateCommand CloseEditOnLoadTransition { get; set; }
        public DelegateCommand OpenOnLoadTransition { get; set; }

        public DelegateCommand StartChange { get; set; }
        public DelegateCommand EndChange { get; set; }
        public DelegateCommand BeforeEndChange { get; set; }

        public DelegateCommand DeleteAction { get; set; }
        public DelegateCommand ConfigureContextMenu { get; set; }
        /// <summary>
        /// These commands take the WPF KeyEventArgs, so their handlers can read the pressed key and
        /// mark the event handled.
        /// </summary>
        public DelegateCommand<KeyEventArgs> TimelineKeyDown { get; set; }
        public DelegateCommand<KeyEventArgs> AnimationGroupListKeyDown { get; set; }

        /// <summary>
        /// C# lets only the declaring class invoke these events, so subclasses fire them through
        /// the two protected helpers below. Both helpers pass EventArgs.Empty, so handlers get no
        /// data beyond the sender.
        /// </summary>
        public event EventHandler<EventArgs> AnimationGroupAdded;
        public event EventHandler<EventArgs> InvalidActionsRemoved;

        /// <summary>
        /// Raised only when a handler is attached; with none, nothing happens.
        /// </summary>
        protected void RaiseAnimationGroupAdded()
        {
            if (this.AnimationGroupAdded != null)
            {
                this.AnimationGroupAdded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same pattern: the event fires only when someone is subscribed.
        /// </summary>
        protected void RaiseInvalidActionsRemoved()
        {
            if (this.InvalidActionsRemoved != null)
            {
                this.InvalidActionsRemoved(this, EventArgs.Empty);
            }
        }
    }
}
