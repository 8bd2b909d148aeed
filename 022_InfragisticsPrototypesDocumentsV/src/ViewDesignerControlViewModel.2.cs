/*
 * Abstract base view model that holds designer state: panel visibility flags, timeline and
 * explorer switches, the source and target states of a transition, and the notice and toolbox
 * models. The constructor creates the notice collection, the notification control model and the
 * toolbox model, and these stay fixed for the life of the object. Commands and several models are
 * plain settable properties that stay null until assigned. Notice handling is left abstract for
 * subclasses.
 */
using System;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views
{
    public abstract class ViewDesignerControlViewModel : ViewModelBase, IViewDesignerShellServices
    {

        #region Constructor

        protected ViewDesignerControlViewModel()
        {
            this._notices = new ObservableCollection<ViewDesignerNoticeViewModel>();
            this._notificationControlViewModel = new DesignerNotificationControlViewModel();
            this._toolboxViewModel = new ViewDesignerToolboxViewModel();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only the reference is read-only. Its contents change through the collection itself,
        /// which reports those changes as an ObservableCollection.
        /// </summary>
        public ObservableCollection<ViewDesignerNoticeViewModel> Notices
        {
            get { return this._notices; }
        }

        public DesignerNotificationControlViewModel NotificationControlViewModel
        {
            get { return this._notificationControlViewModel; }
        }

        public ViewDesignerToolboxViewModel ToolboxViewModel
        {
            get { return this._toolboxViewModel; }
        }

        /// <summary>
        /// Each flag setter below changes only its own field and announces only its own name, so no
        /// flag implies another.
        /// </summary>
        public bool IsNoticesVisible
        {
            get
            {
                return this._isNoticesVisible;
            }
            set
            {
                this.SetValue(ref this._isNoticesVisible, value, "IsNoticesVisible");
            }
        }

        public bool IsTimelineEnabled
        {
            get
            {
                return this._isTimelineEnabled;
            }
            set
            {
                this.SetValue(ref this._isTimelineEnabled, value, "IsTimelineEnabled");
            }
        }

        public bool PreviewForAnimationsVisible
        {
            get
            {
                return this._previewForAnimationsVisible;
            }
            set
            {
                this.SetValue(ref this._previewForAnimationsVisible, value, "PreviewForAnimationsVisible");
            }
        }

        public bool StatesPreviewVisible
        {
            get
            {
                return this._statesPreviewVisible;
            }
            set
            {
                this.SetValue(ref this._statesPreviewVisible, value, "StatesPreviewVisible");
            }
        }

        /// <summary>
        /// Announces only SourceState itself, and no computed property here reads it.
        /// </summary>
        public StateViewModel SourceState
        {
            get { return this._sourceState; }
            set
            {
                this.SetValue( ref this._sourceState, value, "SourceState" );
            }
        }

        /// <summary>
        /// Besides TargetState, the setter announces IsEditingTransition and
        /// IsEditingForwardTransition. Both are computed from _targetState and have no setters that
        /// could announce a change on their own.
        /// </summary>
        public StateViewModel TargetState
        {
            get { return this._targetState; }
            set
            {
                this.SetValue( ref this._targetState, value, "TargetState", "IsEditingTransition", "IsEditingForwardTransition" );
            }
        }

        public bool IsHighlightingAllInteractions
        {
            get
            {
                return this._isHighlightingAllInteractions;
            }
            set
            {
                this.SetValue(ref this._isHighlightingAllInteractions, value, "IsHighlightingAllInteractions");
            }
        }

        public bool IsTimelineVisible
        {
            get
            {
                return this._isTimelineVisible;
            }
            set
            {
                this.SetValue(ref this._isTimelineVisible, value, "IsTimelineVisible");
            }
        }

        /// <summary>
        /// True whenever a target state is set, whatever its transition.
        /// </summary>
        public bool IsEditingTransition
        {
            get { return ( null != this._targetState ); }
        }

        /// <summary>
        /// True only when a target state exists, has a transition, and that transition is forward;
        /// a null at either step gives false. A change to IsForward on the same target state is not
        /// announced from this class, because only assigning TargetState names this property.
        /// </summary>
        public bool IsEditingForwardTransition
        {
            get { return ( null != this._targetState ) && ( null != this._targetState.Transition ) && this._targetState.Transition.IsForward; }
        }

        public bool IsSharedInteraction
        {
            get
            {
                return _isSharedInteraction;
            }
            set
            {
                SetValue(ref _isSharedInteraction, value, "IsSharedInteraction");
            }
        }

        /// <summary>
        /// Services, TimelineViewModel and the commands are auto-properties, so replacing them
        /// raises no change notification from this class.
        /// </summary>
        public ViewDesignerServices Services { get; set; }

        public bool IsExplorerMinimized
        {
            get
            {
                return this._isExplorerMinimized;
            }
            set
            {
                this.SetValue( ref this._isExplorerMinimized, value, "IsExplorerMinimized" );
            }
        }

        public bool IsDesignOptionsVisible
        {
            get
            {
                return this._isDesignOptionsVisible;
            }
            set
            {
                this.SetValue(ref this._isDesignOptionsVisible, value, "IsDesignOptionsVisible");
            }
        }

        public StatePhaseEditorViewModel TimelineViewModel { get; set; }

        /// <summary>
        /// Unlike Services, FlowViewModel goes through SetValue, so a new flow model is announced.
        /// </summary>
        public StatesFlowViewModel FlowViewModel
        {
            get { return this._flowViewModel; }
            set { this.SetValue( ref this._flowViewModel, value, "FlowViewModel" ); }
        }

        #region Commands

        /// <summary>
        /// No command is created in this class, and each one stays null until something assigns it.
        /// </summary>
        public DelegateCommand ShowExplorer { get; set; }
        public DelegateCommand CloseExplorer { get; set; }
        public DelegateCommand HideExplorer { get; set; }

        public DelegateCommand ShowPreviewForAnimations { get; set; }
        public DelegateCommand HidePreview { get; set; }
        public DelegateCommand HidePreviewForAnimations { get; set; }

        public DelegateCommand ToggleStatesExplorer { get; set; }
        public DelegateCommand AddOpeningAnimation { get; set; }

        public DelegateCommand GoBackState { get; set; }
        public DelegateCommand GoForwardState { get; set; }
        public DelegateCommand PreviewFromHome { get; set; }
        public DelegateCommand PreviewFromCurrentState { get; set; }
        public DelegateCommand PreviewFromPreviousState { get; set; }
        public DelegateCommand PreviewFromStart { get; set; }
        public DelegateCommand PreviewOnHtml { get; set; }
        public DelegateCommand<SceneTransition> EditState { get; set; }
        public DelegateCommand<SceneTransition> EditTrigger { get; set; }
        public DelegateCommand<StateSelectedEventArgs> SelectState { get; set; }
        public DelegateCommand<StatesDeletedEventArgs> DeleteState { get; set; }
        public DelegateCommand<StatesToExportEventArgs> StatesToExport { get; set; }

        #endregion Commands



        #endregion

        #region Methods

        /// <summary>
        /// dismissOnInteraction defaults to false, and okLabel and okAction default to null, so
        /// callers may leave out the trailing arguments.
        /// </summary>
        public abstract IDesignerNotice AddNotice(NotificationArea area, string title, string description, ViewElement relativeTo, NoticeSeverity severity, bool dismissOnInteraction = false, string okLabel = null, Action okAction = null );

        public abstract bool RemoveNotice( IDesignerNotice notice );
        /// <summary>
        /// This overload takes an already built DesignerNoticeViewModel instead of separate fields.
        /// Both overloads return IDesignerNotice.
        /// </summary>
        public abstract IDesignerNotice AddNotice(Infragistics.Prototypes.Documents.Views.Services.NotificationArea area, DesignerNoticeViewModel notice);
        public abstract void RemoveNoticesFromState(string id);
        /// <summary>
        /// RemoveNoticesFromState and HasVersionCompatibilityProblems have no base behavior, and
        /// each subclass decides what they do.
        /// </summary>
        public abstract bool HasVersionCompatibilityProblems();

        #endregion

        #region Private Members

        /// <summary>
        /// Global notices
        /// </summary>
        private readonly ObservableCollection<ViewDesignerNoticeViewModel> _notices;

        /// <summary>
        /// Created once in the constructor and never replaced, so the same instances are exposed
        /// for the object's lifetime.
        /// </summary>
        private readonly DesignerNotificationControlViewModel _notificationControlViewModel;
        private readonly ViewDesignerToolboxViewModel _toolboxViewModel;
        /// <summary>
        /// Stored directly and read by the computed editing properties above.
        /// </summary>
        private StateViewModel _sourceState;
        private StateViewModel _targetState;
        private bool _isTimelineEnabled;
        private bool _isDesignOptionsVisible;
        private bool _isExplorerMinimized;
        private bool _isSharedInteraction;
        private StatesFlowViewModel _flowViewModel;
        /// <summary>
        /// The explicit false initializers match the bool default, so every flag starts false.
        /// </summary>
        private bool _isHighlightingAllInteractions = false;
        private bool _isTimelineVisible;
        private bool _statesPreviewVisible = false;
        private bool _previewForAnimationsVisible = false;
        private bool _isNoticesVisible;
        #endregion
    }
}
