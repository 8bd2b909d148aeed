namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using Infragistics.Prototypes.Documents.Controls;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Interactions;

    /// <summary>
    /// Provides a view model for the StatesFlowView.
    /// </summary>
	public class StatesFlowViewModel : ViewModelBase, IContentElement
	{
        public const int StateLabelHeight = 30;
        public const int MaxWidth = 260;
        public const int MaxHeight = 225;
        public const int DefaultLabelHeight = 42;
        public const int DefaultLabelWidth = 260;
        public const int DefaultHorizontalSpacing = 100;
        public const int DefaultVerticalSpacing = 50;
        private bool _expanded;
        private bool _hasConnectorGroups;
        private TargetViewModel _targetDetail;
        private TargetViewModel _currentTarget;
        private bool _areItemsRenamable = true;
        private TargetViewModel _currentSource;
        private int _currentZoom;
        private int _selectedCount;
        private int _sharedConnectorPointerWidth;
        private int _connectorThickness;
        private int _selectedThickness;
        private int _targetThickness;
        private bool _thumbnailsEnabled;
        private Rect _currentViewport;
        /// <summary>
        /// The default alert text comes from the string resources until a caller sets another.
        /// </summary>
        private string _targetStateAlertText = Views.SR.StatesFlowYouAreHere;

        /// <summary>
        /// Creates a new instance of StatesFlowViewModel.
        /// </summary>
        public StatesFlowViewModel()
		{
			this.ArrowWidth = 9;
			this.ArrowHeight = 6;
			// Items is created here and has a private setter, so AreItemsRenamable can enumerate
			// it without a null check.
			this.Items = new ObservableCollection<IFlowItem>();
			// Bounds starts as Rect.Empty rather than a zero-sized rectangle at the origin.
			this.Bounds = Rect.Empty;
		}

		#region Commands
		/// <summary>
		/// Gets or sets the <see cref="View"/> the flow belongs to.
		/// </summary>
		public View View { get; set; }

		/// <summary>
		/// Gets or sets the command used to show the detail of a target.
		/// </summary>
        public DelegateCommand<TargetViewModel> ShowTargetDetail { get; set; }

		/// <summary>
		/// Gets or sets the command used to clear the target detail.
		/// </summary>
        public DelegateCommand ClearTargetDetail { get; set; }

        /// <summary>
        /// Gets or sets the command used to toggle the 
        /// <see cref="Expanded"/> property on and off.
        /// </summary>
        public DelegateCommand ToggleExpanded { get; set; }
        
        /// <summary>
        /// Gets or sets the command used to highlight connectors.
        /// </summary>
        public DelegateCommand<ConnectorTrigger> EnableInteractionHighlight { get; set; }
        
        /// <summary>
        /// Gets or sets the command used to disable highlighting connectors.
        /// </summary>
        public DelegateCommand<ConnectorTrigger> DisableInteractionHighlight { get; set; }

        /// <summary>
        /// Gets or sets the command used to highlight connector sources.
        /// </summary>
        public DelegateCommand<ConnectorTrigger> EnableInteractionSourceHighlight { get; set; }

        /// <summary>
        /// Gets or sets the command used to disable highlighting connector sources.
        /// </summary>
        public DelegateCommand<ConnectorTrigger> DisableInteractionSourceHighlight { get; set; }

        /// <summary>
        /// Gets or sets the command used to highlight a specific based-on state.
        /// </summary>
        public DelegateCommand<TargetViewModel> EnableBasedOnHighlight { get; set; }

        /// <summary>
        /// Gets or sets the command used to disable highlighting a specific based-on state.
        /// </summary>
        public DelegateCommand<TargetViewModel> DisableBasedOnHighlight { get; set; }

        /// <summary>
        /// Gets or sets the command used to highlight a specific state.
        /// </summary>
        public DelegateCommand<StateViewModel> EnableStateHighlight { get; set; }

        /// <summary>
        /// Gets or sets the command used to disable highlighting a specific state.
        /// </summary>
        public DelegateCommand<StateViewModel> DisableStateHighlight { get; set; }
        
        /// <summary>
        /// Gets or sets the command used to edit a state.
        /// </summary>
        public DelegateCommand<SceneTransition> EditState { get; set; }
        
        /// <summary>
        /// Gets or sets the command used to edit a trigger.
        /// </summary>
        public DelegateCommand<SceneTransition> EditTrigger { get; set; }

        /// <summary>
        /// Gets or sets the command used when a user selects a state.
        /// </summary>
        public DelegateCommand<StateSelectedEventArgs> SelectState { get; set; }
        
        /// <summary>
        /// Gets or sets the command used when a user deletes states.
        /// </summary>
        public DelegateCommand<StatesDeletedEventArgs> DeleteState { get; set; }

        /// <summary>
        /// Gets or sets the command used when a user exports states.
        /// </summary>
        public DelegateCommand<StatesToExportEventArgs> StatesToExport { get; set; }

        /// <summary>
        /// Gets or sets the command to hide edit explorer (hide window or collapse explorer)
        /// </summary>
        public DelegateCommand HideExplorer { get; set; }

        /// <summary>
        /// Gets or sets the command to close edit explorer (close window or collapse explorer)
        /// </summary>
        public DelegateCommand CloseExplorer { get; set; }
		#endregion

		/// <summary>
		/// Gets a list of <see cref="IFlowItem"/> items to display.
		/// </summary>
		public ObservableCollection<IFlowItem> Items { get; private set; }

		/// <summary>
		/// Gets or sets the root State.
		/// </summary>
        public TargetViewModel RootState { get; set; }

		/// <summary>
		/// Gets or sets the selected State.
		/// </summary>
        public TargetViewModel SelectedState { get; set; }

		/// <summary>
		/// Gets or sets the width of a connector arrow.
		/// </summary>
		public int ArrowWidth { get; set; }

		/// <summary>
		/// Gets or sets the height of a connector arrow.
		/// </summary>
		public int ArrowHeight { get; set; }

		/// <summary>
		/// Gets or sets the name of the screen that the flow is representing.
		/// </summary>
		public string ScreenName { get; set; }

		/// <summary>
		/// Gets or sets the bounds.
		/// </summary>
		public Rect Bounds { get; set; }

        /// <summary>
        /// Gets or sets a value indicating how many items are currently selected.
        /// </summary>
        public int SelectedCount
        {
            get { return _selectedCount; }
            set
            {
                // Every listed name is raised with SelectedCount so bindings re-read it. A new
                // property that reads SelectedCount must be added here too.
                base.SetValue(ref _selectedCount, value, "SelectedCount", 
                    "IsMultipleSelection", 
                    "ShowInfoBox", 
                    "IsSingleSelection",
                    "IsHighlightPathEnabled");
            }
        }

        /// <summary>
        /// Gets whether there is only one selection.
        /// </summary>
        public bool IsSingleSelection
        {
            // Zero selections make both IsSingleSelection and IsMultipleSelection false.
            get { return this.SelectedCount == 1; }
        }

        /// <summary>
        /// Gets or sets the width of the shared connector pointer.
        /// </summary>
        public int SharedConnectorPointerWidth
        {
            get { return _sharedConnectorPointerWidth; }
            set
            {
                base.SetValue(ref _sharedConnectorPointerWidth, value, "SharedConnectorPointerWidth");
            }
        }

        /// <summary>
        /// Gets or sets the thickness of connectors.
        /// </summary>
        public int ConnectorThickness
        {
            get { return _connectorThickness; }
            set
            {
                // ConnectorIconThickness is derived from this value, so it is raised together with
                // it.
                base.SetValue(ref _connectorThickness, value, "ConnectorThickness", "ConnectorIconThickness");
            }
        }

        /// <summary>
        /// Gets the thickness of connector icons.
        /// </summary>
        public int ConnectorIconThickness
        {
            // Integer half of the connector thickness, never below 1. For example, 5 gives 2,
            // while 1, 0 and negative values all give 1.
            get { return System.Math.Max(1, this.ConnectorThickness / 2); }
        }

        /// <summary>
        /// Gets or sets the thickness of selected connectors.
        /// </summary>
        public int SelectedThickness
        {
            get { return _selectedThickness; }
            set
            {
                base.SetValue(ref _selectedThickness, value, "SelectedThickness");
            }
        }

        /// <summary>
        /// Gets or sets the thickness of target connectors.
        /// </summary>
        public int TargetThickness
        {
            get { return _targetThickness; }
            set
            {
                base.SetValue(ref _targetThickness, value, "TargetThickness");
            }
        }

        /// <summary>
        /// Gets whether there are multiple selected items.
        /// </summary>
        public bool IsMultipleSelection
        {
            // Reads the field directly, so the result matches SelectedCount once SetValue has
            // stored it.
            get { return _selectedCount > 1; }
        }

        /// <summary>
        /// Gets or sets the state marked as the 'Target'.
        /// </summary>
        public TargetViewModel CurrentTarget
        {
            get { return _currentTarget; }
            set
            {
                TargetViewModel oldTarget = _currentTarget;
                TargetViewModel newTarget = value;

                // Store the new value before raising IsTargetState, so handlers that read
                // CurrentTarget back see the new target. If the same instance is set again, that
                // instance gets IsTargetState raised twice.
                base.SetValue(ref _currentTarget, value, "CurrentTarget");

                // Raise on both old and new so the state that lost the mark also refreshes. Null
                // is skipped on either side, which allows clearing the target.
                if (oldTarget != null)
                {
                    oldTarget.RaisePropertyChanged("IsTargetState");
                }
                if (newTarget != null)
                {
                    newTarget.RaisePropertyChanged("IsTargetState");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value which indicates ability to rename 
        /// </summary>
        public bool AreItemsRenamable
        {
            get { return this._areItemsRenamable; }
            set
            {
                // Assigns and pushes to every target even when the value is unchanged. Only
                // TargetViewModel items already in Items are updated, so items added later do not
                // get the value from this setter.
                this._areItemsRenamable = value;
                // Notify the targets. This must be called regardless of the value being set because the 
                // Enable/Disable scenario might otherwise fail.
                this.Items.OfType<TargetViewModel>().ForEach(t => t.IsRenamable = value);
            }
        }

        /// <summary>
        /// Gets or sets the state marked as the 'Source'. This is the starting point for the 
        /// selected path.
        /// </summary>
        public TargetViewModel CurrentSource
        {
            get { return _currentSource; }
            set
            {
                TargetViewModel oldTarget = _currentSource;
                TargetViewModel newTarget = value;

                // Same order as CurrentTarget: store first, then raise IsSourceState on the old
                // and new source.
                base.SetValue(ref _currentSource, value, "CurrentSource");

                if (oldTarget != null)
                {
                    oldTarget.RaisePropertyChanged("IsSourceState");
                }
                if (newTarget != null)
                {
                    newTarget.RaisePropertyChanged("IsSourceState");
                }
            }
		}

		/// <summary>
        /// Gets or sets the state used as The Target for the target info box.
		/// </summary>
		public TargetViewModel TargetDetail
		{
			get
			{
				return _targetDetail;
			}
			set
			{
                // ShowInfoBox and ShowThumbnailOnTargetDetail both read TargetDetail, so they are
                // raised with it.
                base.SetValue(ref _targetDetail, value, "TargetDetail", "ShowInfoBox", "ShowThumbnailOnTargetDetail");
			}
		}

        /// <summary>
        /// Gets whether the target detail info box should be displayed.
        /// </summary>
        public bool ShowInfoBox
        {
            // The info box is shown whenever any target detail is set, regardless of selection.
            get { return this.TargetDetail != null;  }
        }

        /// <summary>
        /// Gets or sets whether thumbnails should be enabled.
        /// </summary>
        public bool ShowThumbnails
        {
            get { return _thumbnailsEnabled; }
            set
            {
                // ShowThumbnailOnTargetDetail reads this flag, so it is raised with it.
                base.SetValue(ref _thumbnailsEnabled, value, "ShowThumbnails", "ShowThumbnailOnTargetDetail");
            }
        }

        /// <summary>
        /// Gets whether thumbnails are enabled in the target detail infobox.
        /// </summary>
        public bool ShowThumbnailOnTargetDetail
        {
            get 
            {
                // Only ShowThumbnails, CurrentZoom and TargetDetail raise a change for this
                // property. Any new input read here must also be added to its setter's list of
                // names.
                if (this.ShowThumbnails)
                {
                    // With thumbnails off this always returns true. With thumbnails on, a zoom
                    // strictly between 0 and 90 also returns true. At zoom 0 or below, or 90 and
                    // above, it is true only for a non-null TargetDetail that is shown as a label.
                    // For example, zoom 50 gives true, while zoom 90 with no TargetDetail gives
                    // false.
                    if (this.CurrentZoom <= 0 || this.CurrentZoom >= 90)
                    {
                        return this.TargetDetail != null && this.TargetDetail.IsShownAsLabel;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the current viewport
        /// </summary>
        public Rect CurrentViewport
        {
            get { return _currentViewport; }
            set
            {
                base.SetValue(ref _currentViewport, value, "CurrentViewport");
            }
        }

        /// <summary>
        /// Gets or sets the current Zoom level
        /// </summary>
        public int CurrentZoom
        {
            get { return _currentZoom; }
            set
            {
                // ShowThumbnailOnTargetDetail compares the zoom against 0 and 90, so it is raised
                // whenever the zoom changes.
                base.SetValue(ref _currentZoom, value, "CurrentZoom", "ShowThumbnailOnTargetDetail");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the flow is expanded or not.
        /// </summary>
        public bool Expanded
        {
            get { return _expanded; }
            set { base.SetValue(ref _expanded, value, "Expanded"); }
        }

        /// <summary>
        /// Gets or sets whether there are any connector groups
        /// </summary>
        public bool HasConnectorGroups
        {
            get { return _hasConnectorGroups; }
            set { base.SetValue(ref _hasConnectorGroups, value, "HasConnectorGroups"); }
        }

        /// <summary>
        /// Gets or sets the alert text to display in the target state.
        /// </summary>
        public string TargetStateAlertText
        {
            get { return _targetStateAlertText; }
            set { base.SetValue(ref _targetStateAlertText, value, "TargetStateAlertText"); }
        }

        /// <summary>
        /// Notifies that content has changed.
        /// </summary>
        protected void NotifyContentChanged()
        {
            // With no subscribers nothing is raised.
            if (this.ContentChanged != null)
            {
                this.ContentChanged(this, System.EventArgs.Empty);
            }
        }
 
        /// <summary>
        /// Occurs when the bounds have changed.
        /// </summary>
        public event System.EventHandler<System.EventArgs> BoundsChanged
        {
            // Handlers added here are discarded, so BoundsChanged never reaches any subscriber
            // from this class.
            add { }
            remove { }
        }

        /// <summary>
        /// Occurs when the content has changed.
        /// </summary>
        public event System.EventHandler<System.EventArgs> ContentChanged;
    }
}
