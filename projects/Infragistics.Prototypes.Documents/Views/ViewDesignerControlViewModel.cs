/*
 * Abstract base view model for a view designer. It owns a notices collection, a notification view
 * model and a toolbox view model, all created once in the constructor. Most of its bindable flags
 * and state properties go through SetValue. Some setters also name derived properties
 * (IsExplorerVisible, IsPopupOpened, IsEditingTransition, IsEditingForwardTransition) so that
 * bindings to those computed values refresh too. Commands, Services and the timeline view model
 * are plain settable properties that outside code fills in. Adding and removing notices and the
 * version compatibility check are left to subclasses.
 */
namespace Infragistics.Prototypes.Documents.Views
{
	#region Using Directives
	
	using System;
	using System.Collections.ObjectModel;
	
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	
	using System.Windows.Media;
	using System.Windows.Media.Animation;

	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Documents.Views.ToolBars;
    using Infragistics.Prototypes.Documents.Views.Services.Notices;
	using Infragistics.Prototypes.Documents.Views.ToolBars.States;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.Rendering;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Models.Data;
	#endregion // Using Directives
	
	public abstract class ViewDesignerControlViewModel : ViewModelBase
	{
        /// <summary>
        /// These readonly fields are assigned only in the constructor, so the getter-only
        /// properties below return the same instances for the whole lifetime of the object.
        /// </summary>
        private readonly ObservableCollection<ViewModelBase> _notices;
        private readonly DesignerNotificationControlViewModel _notificationControlViewModel;
        private readonly ViewDesignerToolboxViewModel _toolboxViewModel;
        private ToolBars.States.StateViewModel _sourceState;

        private ToolBars.States.StateViewModel _targetState;
		private bool _isTimelineEnabled;
		private bool _isDesignOptionsVisible;
		private bool _isExplorerMinimized;
		private bool _isSharedInteraction;

        private StatesFlowViewModel _flowViewModel;
		private bool _isHighlightingAllInteractions;
	    private bool _isTimelineVisible;

	    private bool _isTimelineOpen;

	    private bool _statesPreviewVisible;
        private bool _previewForAnimationsVisible;

	    private bool _isNoticesVisible;
        private ViewModelBase _popup;

		#region Constructor

        /// <summary>
        /// Creates only the three owned objects. Commands, Services, TimelineViewModel,
        /// FlowViewModel, Popup and both states stay null until something assigns them.
        /// </summary>
        protected ViewDesignerControlViewModel()
        {
            _notices = new ObservableCollection<ViewModelBase>();
            _notificationControlViewModel = new DesignerNotificationControlViewModel();
            _toolboxViewModel = new ViewDesignerToolboxViewModel();
        }

	    #endregion // Constructor

        public ObservableCollection<ViewModelBase> Notices
        {
            get { return _notices; }
        }
        public DesignerNotificationControlViewModel NotificationControlViewModel
        {
            get { return _notificationControlViewModel; }
        }
        public ViewDesignerToolboxViewModel ToolboxViewModel
        {
            get { return _toolboxViewModel; }
        }

	    /// <summary>
	    /// Unlike most properties here, this does not go through SetValue, so this class raises no
	    /// change notification when it changes. The same holds for Services and TimelineViewModel.
	    /// </summary>
	    public bool IsScreenPart { get; set; }

        public bool IsNoticesVisible
	    {
            get { return _isNoticesVisible; }
	        set { SetValue(ref _isNoticesVisible, value); }
	    }

		#region IsTimelineEnabled

        public bool IsTimelineEnabled
		{
			get
			{
				return this._isTimelineEnabled;
			}
			set
			{
                this.SetValue(ref _isTimelineEnabled, value);
			}
		}

		#endregion // IsTimelineEnabled

        public bool PreviewForAnimationsVisible
        {
            get { return _previewForAnimationsVisible; }
            set { SetValue(ref _previewForAnimationsVisible, value); }
        }

	    public bool StatesPreviewVisible {
	        get { return _statesPreviewVisible; }
	        // Also notifies IsExplorerVisible, so anything bound to that value re-reads it when
	        // the preview visibility changes.
	        set { SetValue(ref _statesPreviewVisible, value, "StatesPreviewVisible", "IsExplorerVisible"); }
	    }

        public ViewModelBase Popup
        {
            get { return _popup; }
            // Also notifies IsPopupOpened, because that value is computed from Popup.
            set { SetValue(ref _popup, value, "Popup", "IsPopupOpened"); }
        }

        public bool IsPopupOpened
        {
            // True whenever any popup object is set, whatever its state.
            get { return Popup != null; }
            set
            {
                // Only a false value with a popup present has any effect. Unbind runs before the
                // reference is cleared, and clearing it through Popup notifies both Popup and
                // IsPopupOpened. Setting true, or false with no popup, does nothing.
                if (!value && Popup != null)
                {
                    Popup.Unbind();
                    Popup = null;
                }
            }
        }

		#region SourceState

        public StateViewModel SourceState
		{
			get
			{
				return this._sourceState;
			}
			set
			{
                this.SetValue(ref _sourceState, value);
			}
		}

		#endregion // SourceState

		#region TargetState

        public StateViewModel TargetState
		{
			get
			{
				return this._targetState;
			}
			set
			{
                // Also notifies the two editing flags, because both are computed from
                // _targetState.
                this.SetValue(ref _targetState, value, "TargetState", "IsEditingTransition", "IsEditingForwardTransition");
			}
		}

		#endregion // TargetState

        
		#region IsHighlightingAllInteractions

        public bool IsHighlightingAllInteractions
		{
			get
			{
				return this._isHighlightingAllInteractions;
			}
			set
			{
                this.SetValue(ref _isHighlightingAllInteractions, value);
			}
		}

		#endregion // IsHighlightingAllInteractions

		#region IsTimelineVisible

        public bool IsTimelineVisible
		{
			get
			{
				return this._isTimelineVisible;
			}
			set
			{
                this.SetValue(ref _isTimelineVisible, value);
			}
		}

		#endregion // IsTimelineVisible

		#region IsTimelineOpen

        public bool IsTimelineOpen
		{
			get
			{
				return this._isTimelineOpen;
			}
			set
			{
                this.SetValue(ref _isTimelineOpen, value);
			}
		}

		#endregion // IsTimelineOpen

		#region IsEditingTransition

		public bool IsEditingTransition
		{
			get
			{
                // True whenever a target state is set, whether or not it has a transition.
                return this._targetState != null;
			}
		}
		
		#endregion // IsEditingTransition

        #region IsEditingForwardTransition

        public bool IsEditingForwardTransition
        {
            get
            {
                // True only when the target state, its Transition, and that transition's IsForward
                // are all present and true. If Transition or IsForward changes on the same target
                // state object, this class raises no notification; only assigning TargetState
                // does.
                return this._targetState != null && this._targetState.Transition != null && this._targetState.Transition.IsForward;
            }
        }
        
        #endregion // IsEditingForwardTransition


        #region IsSharedInteraction

        public bool IsSharedInteraction {
            get {
                return this._isSharedInteraction;
            }
            set {
                this.SetValue(ref _isSharedInteraction, value);
            }
        }

        #endregion // IsSharedInteraction

        #region IsExplorerMinimized

        public bool IsExplorerMinimized {
            get {
                return this._isExplorerMinimized;
            }
            set {
                // Also notifies IsExplorerVisible, as StatesPreviewVisible does, so both inputs
                // refresh that binding.
                this.SetValue(ref _isExplorerMinimized, value, "IsExplorerMinimized", "IsExplorerVisible");
            }
        }

        #endregion // IsExplorerMinimized
        
        #region IsDesignOptionsVisible

        public bool IsDesignOptionsVisible {
            get {
                return this._isDesignOptionsVisible;
            }
            set {
                this.SetValue(ref _isDesignOptionsVisible, value);
            }
        }

        #endregion // IsDesignOptionsVisible

        public StatesFlowViewModel FlowViewModel {
            get { return this._flowViewModel; }
            set { this.SetValue(ref _flowViewModel, value); }
        }

	    public ViewDesignerServices Services { get; set; }

        public StatePhaseEditorViewModel TimelineViewModel { get; set; }


        #region Commands

        /// <summary>
        /// Command properties are assigned by outside code and stay null until then. Their setters
        /// raise no change notification, so they should be set before views bind to them.
        /// </summary>
        public Extensions.Commands.DelegateCommand ShowExplorer { get; set; }
        public Extensions.Commands.DelegateCommand CloseExplorer { get; set; }
        public Extensions.Commands.DelegateCommand HideExplorer { get; set; }
        public Extensions.Commands.DelegateCommand ShowPreviewForAnimations { get; set; }
        public Extensions.Commands.DelegateCommand HidePreview { get; set; }
        public Extensions.Commands.DelegateCommand HidePreviewForAnimations { get; set; }


        public Extensions.Commands.DelegateCommand ToggleStatesExplorer { get; set; }
        public Extensions.Commands.DelegateCommand AddOpeningAnimation { get; set; }
        public Extensions.Commands.DelegateCommand GoBackState { get; set; }
        public Extensions.Commands.DelegateCommand GoForwardState { get; set; }
        public Extensions.Commands.DelegateCommand PreviewFromHome { get; set; }
        public Extensions.Commands.DelegateCommand PreviewFromCurrentState { get; set; }
        public Extensions.Commands.DelegateCommand PreviewFromPreviousState { get; set; }
        public Extensions.Commands.DelegateCommand PreviewFromStart { get; set; }
        public Extensions.Commands.DelegateCommand PreviewOnHtml { get; set; }
        public Extensions.Commands.DelegateCommand<SceneTransition> EditState { get; set; }
        public Extensions.Commands.DelegateCommand<SceneTransition> EditTrigger { get; set; }
        public Extensions.Commands.DelegateCommand<StateSelectedEventArgs> SelectState { get; set; }
        public Extensions.Commands.DelegateCommand<StatesDeletedEventArgs> DeleteState { get; set; }
        public Extensions.Commands.DelegateCommand<StatesToExportEventArgs> StatesToExport { get; set; }

        #endregion // Commands


        #region Notice Management
        /// <summary>
        /// Every parameter after severity is optional. Because C# takes default values from the
        /// type used at the call site, callers going through this base type get these defaults
        /// whatever an override declares.
        /// </summary>
        public abstract IDesignerNotice AddNotice(string title, string description, ViewElement relativeTo, NoticeSeverity severity,
                              string checkBoxText = null, bool dismissOnInteraction = false,
                              string okLabel = null, string okButton = null, Action okAction = null, 
                              Action<ViewDesignerNoticeViewModel> onDismissAction = null, bool showCloseButton = true, ImageSource image = null);
        
        /// <summary>
        /// The content object must derive from DesignerNoticeViewModel, and the dismiss callback
        /// receives it with its own type T, so no cast is needed.
        /// </summary>
        public abstract IDesignerNotice AddNotice<T>(ViewElement relativeTo, NoticeSeverity severity, T content, string title = null,
                                bool dismissOnInteraction = false, Action<T> onDismissAction = null, bool showCloseButton = true) where T : DesignerNoticeViewModel;

	    /// <summary>
	    /// The bool result tells the caller whether removal succeeded. The custom AddNotice
	    /// overload below relies on this method to remove notices on dismiss.
	    /// </summary>
	    public abstract bool RemoveNotice(IDesignerNotice notice);

        /// <summary>
        /// Adds a notice in the specified <paramref name="area"/>.
        /// This method is used for custom scenarios.
        /// Any notice can be added and it should implement the specific behavior.
        /// For instance, in case of dismiss, the notice itself should be removed by calling the <see cref="RemoveNotice"/> method.
        /// </summary>
        /// <param name="area">Notification area</param>
        /// <param name="notice">View model instance used as a DataContext</param>
        /// <returns>The notice that is added depending on the value of the area.</returns>
        public abstract IDesignerNotice AddNotice(NotificationArea area, ViewModelBase notice);

        #endregion


        /// <summary>
        /// Each subclass supplies its own check. This base class never calls it.
        /// </summary>
        public abstract bool HasVersionCompatibilityProblems();    
	}
}
