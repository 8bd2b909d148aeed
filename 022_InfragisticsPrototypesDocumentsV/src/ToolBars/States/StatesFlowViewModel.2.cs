/*
 * Holds the state of a diagram of states and targets joined by connectors, for a bound view: its
 * items, layout constants, connector thicknesses, zoom and viewport, selection and drag state, and
 * interaction commands. Setters go through SetValue, passing the names of computed properties that
 * read the changed value, such as IsMultipleSelection, ShowInfoBox and
 * ShowThumbnailOnTargetDetail, so the view re-reads them. The CurrentTarget, CurrentSource and
 * DraggedState setters also notify both the previous and the new object so each can refresh its
 * own flag. The constructor leaves every command property null.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States {
    public class StatesFlowViewModel : ViewModelBase, IContentElement {
        public const int StateLabelHeight = 22;
        public const int MaxSize = 120;
        public const int DefaultWidth = 260;
        public const int DefaultHeight = 217;
        public const int DefaultLabelHeight = 42;
        public const int DefaultLabelWidth = 260;
        public const int DefaultHorizontalSpacing = 100;
        public const int DefaultVerticalSpacing = 50;
        /// <summary>
        /// Backing fields for the notifying properties below; each is read and written through its
        /// property so change notifications are raised.
        /// </summary>
        bool _expanded;
        bool _hasConnectorGroups;
        TargetViewModel _targetDetail;
        int _currentZoom;
        TargetViewModel _currentTarget;
        TargetViewModel _currentSource;
        StateViewModel _draggedState;
        int _selectedCount;
        int _sharedConnectorPointerWidth;
        int _connectorThickness;
        int _selectedThickness;
        int _targetThickness;
        bool _thumbnailsEnabled;
        Rect _currentViewport;


        /// <summary>
        /// Starts true, so targets count as renamable until the property is set to false.
        /// </summary>
        bool _areItemsRenamable = true;

        /// <summary>
        /// Items starts as an empty collection and Bounds as Rect.Empty, whose IsEmpty is true,
        /// rather than a zero-size rectangle at the origin.
        /// </summary>
        public StatesFlowViewModel() {
            this.ArrowWidth = 9;
            this.ArrowHeight = 6;
            this.Items = new System.Collections.ObjectModel.ObservableCollection<IFlowItem>();
            this.Bounds = System.Windows.Rect.Empty;
        }
        public DelegateCommand<TargetViewModel> ShowTargetDetail { get; set; }
        public DelegateCommand ClearTargetDetail { get; set; }
        public DelegateCommand<StateViewModel> SetStateRoot { get; set; }
        public DelegateCommand ToggleExpanded { get; set; }
        public DelegateCommand<ConnectorTrigger> EnableInteractionHighlight { get; set; }
        public DelegateCommand<ConnectorTrigger> DisableInteractionHighlight { get; set; }
        
        public DelegateCommand<ConnectorTrigger> EnableInteractionSourceHighlight { get; set; }
        public DelegateCommand<ConnectorTrigger> DisableInteractionSourceHighlight { get; set; }

        public DelegateCommand<TargetViewModel> EnableBasedOnHighlight { get; set; }
        public DelegateCommand<TargetViewModel> DisableBasedOnHighlight { get; set; }
        
        public DelegateCommand<StateViewModel> EnableStateHighlight { get; set; }
        public DelegateCommand<StateViewModel> DisableStateHighlight { get; set; }
        
        public DelegateCommand<Model.Views.Interactions.SceneTransition> EditState { get; set; }
        public DelegateCommand<Model.Views.Interactions.SceneTransition> EditTrigger { get; set; }
        public DelegateCommand<StateSelectedEventArgs> SelectState { get; set; }
        public DelegateCommand<StatesDeletedEventArgs> DeleteState { get; set; }
        public DelegateCommand<StatesToExportEventArgs> StatesToExport { get; set; }
        public DelegateCommand HideExplorer { get; set; }
        public DelegateCommand CloseExplorer { get; set; }

        #region Properties

        public ObservableCollection<IFlowItem> Items { get; private set; }
        public TargetViewModel RootState { get; set; }
        public int ArrowWidth { get; set; }
        public int ArrowHeight { get; set; }
        public String ScreenName { get; set; }
        public Rect Bounds { get; set; }
        public ViewDesignerServices Services { get; set; }

        public int SelectedCount {
            get { return _selectedCount; }
            // Besides SelectedCount, this notifies every listed property that depends on the
            // count. For example, going from 1 to 2 turns IsSingleSelection false and
            // IsMultipleSelection true.
            set { this.SetValue(ref _selectedCount, value, "SelectedCount", "IsMultipleSelection", "ShowInfoBox", "IsSingleSelection", "IsHighlightPathEnabled"); }
        }
        public bool IsSingleSelection { get { return this.SelectedCount == 1; } }
        public int SharedConnectorPointerWidth { 
            get { return _sharedConnectorPointerWidth; }
            set { this.SetValue(ref _sharedConnectorPointerWidth, value, "SharedConnectorPointerWidth"); }
        }
        public int ConnectorThickness { 
            get { return _connectorThickness; }
            set { this.SetValue(ref _connectorThickness, value, "ConnectorThickness", "ConnectorIconThickness"); } 
        }
        /// <summary>
        /// Integer division halves the connector thickness, and Math.Max keeps the result at least
        /// 1. For example, 5 gives 2, 3 gives 1, and 0 or 1 gives 1.
        /// </summary>
        public int ConnectorIconThickness { get { return Math.Max(1, this.ConnectorThickness / 2); } }
        public int SelectedThickness {
            get { return _selectedThickness; }
            set { this.SetValue(ref _selectedThickness, value, "SelectedThickness"); }
        }
        public int TargetThickness {
            get { return _targetThickness; }
            set { this.SetValue(ref _targetThickness, value, "TargetThickness"); }
        }

        /// <summary>
        /// Derived from DraggedState; the DraggedState setter raises the change for this name.
        /// </summary>
        public Boolean IsDragging { get { return this.DraggedState != null; } }
        /// <summary>
        /// Reads the field directly, which gives the same value as SelectedCount.
        /// </summary>
        public bool IsMultipleSelection { get { return this._selectedCount > 1; } }

        public TargetViewModel CurrentTarget {
            get { return _currentTarget; }
            set {
                // The old value is captured before SetValue replaces it, so the previous target
                // can also be told that its IsTargetState may have changed.
                var prev = _currentTarget;
                var v = value;
                this.SetValue(ref _currentTarget, value, "CurrentTarget");
                if (prev != null) prev.RaisePropertyChanged("IsTargetState");
                if (v != null) v.RaisePropertyChanged("IsTargetState");
            }
        }

        public bool AreItemsRenamable {
            get { return this._areItemsRenamable; }
            set {
                this._areItemsRenamable = value;
                // Pushes the value to each TargetViewModel in Items at the time of the call; items
                // added afterwards do not receive it from this setter.
                Items.OfType<TargetViewModel>().ForEach(t => t.IsRenamable = value);
            }
        }

        public TargetViewModel CurrentSource {
            get { return _currentSource; }
            set {
                // Keeps the previous source, as CurrentTarget does, so both old and new objects
                // refresh IsSourceState.
                var prev = _currentSource;
                var v = value;
                this.SetValue(ref _currentSource, value, "CurrentSource");
                if (prev != null) prev.RaisePropertyChanged("IsSourceState");
                if (v != null) v.RaisePropertyChanged("IsSourceState");        
            }
        }
        public StateViewModel DraggedState { 
            get { return _draggedState; }
            set { 
                var prev = _draggedState;
                var v = value;
                // A drag start or end also changes IsDragging, IsHighlightPathEnabled and ZIndex,
                // so all are notified together.
                this.SetValue(ref _draggedState, value, "DraggedState", "IsDragging", "IsHighlightPathEnabled", "ZIndex"); 
                if (prev != null) prev.RaisePropertyChanged("IsDragged");
                if (v != null) v.RaisePropertyChanged("IsDragged"); 
            }
        }
        public TargetViewModel TargetDetail {
            get { return _targetDetail; }
            // ShowInfoBox and ShowThumbnailOnTargetDetail both read TargetDetail, so they are
            // notified with it.
            set { this.SetValue(ref _targetDetail, value, "TargetDetail", "ShowInfoBox", "ShowThumbnailOnTargetDetail"); }
        }
        public bool ShowInfoBox { get { return this.TargetDetail != null; } }
        public bool ShowThumbnails {
            get { return _thumbnailsEnabled; }
            set { this.SetValue(ref _thumbnailsEnabled, value, "ShowThumbnails", "ShowThumbnailOnTargetDetail"); }
        }

        /// <summary>
        /// True when thumbnails are off or the zoom lies from 1 to 89. At a zoom of 0 or less, or
        /// 90 and above, it is true only when a TargetDetail exists and is shown as a label. For
        /// example, with thumbnails on, zoom 50 gives true, while zoom 100 with no TargetDetail
        /// gives false.
        /// </summary>
        public bool ShowThumbnailOnTargetDetail {
            get {
                if (this.ShowThumbnails)
                {
                    if (this.CurrentZoom <= 0 || this.CurrentZoom >= 90) return TargetDetail != null && TargetDetail.IsShownAsLabel;
                }
                return true;
            }
        }

        public Rect CurrentViewport {
            get { return _currentViewport; }
            set { this.SetValue(ref _currentViewport, value, "CurrentViewport"); }
        }
        public int CurrentZoom {
            get { return _currentZoom; }
            // ShowThumbnailOnTargetDetail depends on the zoom, so it is notified along with
            // CurrentZoom.
            set { this.SetValue(ref _currentZoom, value, "CurrentZoom", "ShowThumbnailOnTargetDetail"); } 
        }
        public bool Expanded {
            get { return _expanded; }
            set { this.SetValue(ref _expanded, value, "Expanded"); }
        }
        public bool HasConnectorGroups {
            get { return _hasConnectorGroups; }
            set { this.SetValue(ref _hasConnectorGroups, value, "HasConnectorGroups"); }
        }
        #endregion Properties

        #region IContentElement Members

        /// <summary>
        /// The null-conditional call makes this a no-op when no handler is subscribed.
        /// </summary>
        protected void NotifyContentChanged() {
            ContentChanged?.Invoke(this, System.EventArgs.Empty);
        }

        public event EventHandler<System.EventArgs> ContentChanged;
        /// <summary>
        /// The add and remove accessors discard handlers, so subscribing has no effect and no
        /// handler is ever called.
        /// </summary>
        public event EventHandler<System.EventArgs> BoundsChanged { add { } remove { } }

        #endregion IContentElement Members
    }
}
