using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Media;
using System.Windows;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Abstract view model that represents a target node (a state or a transition trigger).
    /// </summary>
    public abstract class TargetViewModel : ViewModelBase, INode, IFlowItem, IRenderedElement, IDisposable
    {
        #region Member variables

        private ImageSource _thumbnail;
        private ImageSource _infoBoxThumbnail;

        private bool _isSelected;
        private string _title;
        private string _label;
        private bool _isRenamable = true;

        private int _x;
        private int _y;
        private int _width;
        private int _height;

        private bool _showToolTip;
        private ErrorKind _errorKind;
        private bool _isSameStateHighlighted;
        private bool _isShowingInfoCard;
        private bool _isThumbnailValid;

        private bool _isTriggerHighlighted;
        private bool _isSourceHighlighted;
        private bool _isTargetHighlighted;
        private bool _isThumbnailVisible;

        #endregion // Member variables
        #region Constructor

        protected TargetViewModel()
        {
            this.NextStates = new List<TargetViewModel>();
            this.Connectors = new List<Connector>();

            this.AffectedStates = new List<BasedOnConnector>();

            this.Triggers = new List<ConnectorTrigger>();
            this.SourceTriggers = new List<ConnectorTrigger>();

            this.IsSelectable = true;

            // Start with a valid thumbnail and the thumbnail not shown
            _isThumbnailValid = true;
            this.IsThumbnailVisible = false;
        }

        #endregion // Constructor
        #region Properties
        #region Public

        /// <summary>
        /// Connectors exposed to the graph layout, with the BasedOn connector appended when one is
        /// set, so layout sees based-on links as edges too.
        /// </summary>
        IEnumerable<IEdge> INode.Connectors 
        { 
            get 
            {
                if (this.BasedOn == null)
                {
                    return this.Connectors;
                }

                return EnumerableExtensions.Concat(this.Connectors, this.BasedOn);
            }
        }

        /// <summary>
        /// Gets the Z index of this view model, which is used when rendering it or the connectors bound to it.
        /// </summary>
        public virtual int ZIndex
        {
            get { return 20; }
        }

        /// <summary>
        /// Gets the kind of highlight applied to this node.
        /// </summary>
        /// <seealso cref="HighlightKind"/>
        public HighlightKind HighlightKind
        {
            get
            {
                if (this.IsTriggerHighlighted)
                {
                    return HighlightKind.Trigger;
                }

                if (this.IsSelected)
                {
                    return HighlightKind.Selected;
                }

                if (this.IsSameStateHighlighted)
                {
                    return HighlightKind.SameState;
                }

                if (this.IsTargetHighlighted)
                {
                    return HighlightKind.Target;
                }

                if (this.IsSourceHighlighted)
                {
                    return HighlightKind.Source;
                }

                return HighlightKind.None;
            }
        }

        /// <summary>
        /// A flag specifying whether this node is highlighted at all.
        /// </summary>
        public bool IsHighlighted
        {
            get
            {
                return this.HighlightKind != HighlightKind.None;
            }
        }

        /// <summary>
        /// A flag specifying whether this node should be highlighted because its trigger is highlighted.
        /// </summary>
        public bool IsTriggerHighlighted
        {
            get
            {
                return _isTriggerHighlighted;
            }

            set
            {
                // Every highlight setter also raises IsHighlighted and HighlightKind, because both
                // are computed from these flags and have no change notification of their own.
                this.SetValue(ref _isTriggerHighlighted, value, "IsTriggerHighlighted", "IsHighlighted", "HighlightKind");
            }
        }

        /// <summary>
        /// A flag specifying whether this node should be highlighted because it's one of its triggers is hovered or one of its connectors is hovered.
        /// </summary>
        public bool IsSourceHighlighted
        {
            get
            {
                return _isSourceHighlighted;
            }

            set
            {
                this.SetValue(ref _isSourceHighlighted, value, "IsSourceHighlighted", "IsHighlighted", "HighlightKind");
            }
        }

        /// <summary>
        /// A flag specifying whether this node should be highlighted because it's being the target of a trigger that's hovered or of a connector that's hovered.
        /// </summary>
        public bool IsTargetHighlighted
        {
            get
            {
                return _isTargetHighlighted;
            }

            set
            {
                this.SetValue(ref _isTargetHighlighted, value, "IsTargetHighlighted", "IsHighlighted", "HighlightKind");
            }
        }

        /// <summary>
        /// A flag specifying whether this node should be highlighted because it's new state is the same as its old states.
        /// </summary>
        public bool IsSameStateHighlighted
        {
            get
            {
                return _isSameStateHighlighted;
            }

            set
            {
                this.SetValue(ref _isSameStateHighlighted, value, "IsSameStateHighlighted", "IsHighlighted", "HighlightKind");
            }
        }

        /// <summary>
        /// A flag specifying whether this node is currently selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                this.SetValue(ref _isSelected, value, "IsSelected", "IsHighlighted", "HighlightKind");
            }
        }

        /// <summary>
        /// Flag specifying whether the view should show a tool tip.
        /// </summary>
        public bool ShowToolTip
        {
            get
            {
                return _showToolTip;
            }

            set
            {
                this.SetValue(ref _showToolTip, value, "ShowToolTip");
            }
        }

        public bool IsThumbnailVisible
        {
            get
            {
                return _isThumbnailVisible;
            }
            set
            {
                this.SetValue(ref _isThumbnailVisible, value, "IsThumbnailVisible");
            }
        }

        /// <summary>
        /// Flag specifying whether the view should show an info card if the thumbnail is hovered.
        /// </summary>
        public bool IsShowingInfoCard
        {
            get
            {
                return _isShowingInfoCard;
            }

            set
            {
                this.SetValue(ref _isShowingInfoCard, value, "IsShowingInfoCard");
            }
        }

        /// <summary>
        /// X of this view model.
        /// </summary>
        public int X
        {
            get { return _x; }
            set
            {
                this.SetValue(ref _x, value, "X");
            }
        }

        /// <summary>
        /// Y of this view model.
        /// </summary>
        public int Y
        {
            get { return _y; }
            set
            {
                this.SetValue(ref _y, value, "Y");
            }
        }

        /// <summary>
        /// Width of the view model.
        /// </summary>
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                this.SetValue(ref _width, value, "Width");
            }
        }

        /// <summary>
        /// Height of the view model.
        /// </summary>
        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                this.SetValue(ref _height, value, "Height");
            }
        }

        public int EndX
        {
            get { return this.X + this.Width; }
            // Setting EndX keeps X fixed and moves the right edge; with X = 40, EndX = 100 gives
            // Width = 60. A value below X yields a negative width.
            set { this.Width = value - this.X; }
        }

        public int EndY
        {
            get { return this.Y + this.Height; }
            set { this.Height = value - this.Y; }
        }

        public Rect Bounds
        {
            get
            {
                return new Rect(this.X, this.Y, this.Width, this.Height);
            }
        }

        public Size LastRequestedThumbnailSize { get; set; }

        /// <summary>
        /// A thumbnail image of the screen this target node represents.
        /// </summary>
        public ImageSource Thumbnail
        {
            get
            {
                SerializationContext.Assertor.AssertOnUIThread();

                // Only an invalidated thumbnail triggers a load, and at low priority; a valid null
                // stays null until InvalidateThumbnail is called.
                if (!_isThumbnailValid)
                {
                    _thumbnail = this.LoadThumbnail(ThumbnailPriority.Low);
                    _isThumbnailValid = true;
                }

                return _thumbnail;
            }
            set
            {
                _isThumbnailValid = true;
                _thumbnail = value;
                // Also raises ForceThumbnail so views bound to it refresh when an image is pushed
                // in directly.
                this.RaisePropertyChanged("Thumbnail", "ForceThumbnail");
            }
        }

        /// <summary>
        /// A thumbnail image of the screen this target node represents, for an info-card (larger) image.
        /// </summary>
        public ImageSource InfoBoxThumbnail
        {
            get
            {
                if (_infoBoxThumbnail == null)
                {
                    _infoBoxThumbnail = this.LoadThumbnail(ThumbnailPriority.Normal);
                }

                return _infoBoxThumbnail;
            }
        }

        public bool IsSelectable { get; set; }

        /// <summary>
        /// Title of the target node.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                this.SetValue(ref _title, value, "Title");
            }
        }

        public ErrorKind ErrorKind
        {
            get { return _errorKind; }
            set
            {
                this.SetValue(ref _errorKind, value, "ErrorKind", "Error");
            }
        }

        public string Error
        {
            get
            {
                switch (this.ErrorKind)
                {
                    case ErrorKind.None:
                        return null;
                    case ErrorKind.MissingScreen:
                        return SR.TargetErrorKindMissingScreen;
                    case ErrorKind.MissingState:
                        return SR.TargetErrorKindMissingState;
                    default:
                        // Any ErrorKind added later must get a message here, or reading Error
                        // throws.
                        throw DataContract.RaiseUnexpectedEnumValue(this.ErrorKind);
                }
            }
        }

        /// <summary>
        /// Label of the target node.
        /// </summary>
        public string Label
        {
            get { return _label; }
            set
            {
                this.SetValue(ref _label, value, "Label");
            }
        }

        public virtual bool IsShownAsLabel
        {
            // Non-states, switch-to nodes, and every node when the flow hides thumbnails are drawn
            // as a text label instead of a thumbnail.
            get
            {
                return 
                    !this.IsState || 
                    this.IsSwitchTo || 
                    (this.Flow != null && !this.Flow.ShowThumbnails);
            }
        }        

        /// <summary>
        /// Gets a flag specifying whether this target node represents a state.
        /// </summary>
        public virtual bool IsState
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a flag specifying whether this target node represents a switch to target trigger.
        /// </summary>
        public virtual bool IsSwitchTo
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a flag specifying whether this target node represents an open-URL target trigger.
        /// </summary>
        public virtual bool IsOpenUrl
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a flag specifying whether this target node represents a navigate to target trigger.
        /// </summary>
        public virtual bool IsNavigation
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a flag specifying whether this target node is the target state.
        /// </summary>
        public bool IsTargetState
        {
            get
            {
                return this.Flow != null && this.Flow.CurrentTarget == this;
            }
        }

        /// <summary>
        /// Gets a flag specifying whether this target node is the source state.
        /// </summary>
        public bool IsSourceState
        {
            get
            {
                return this.Flow != null && this.Flow.CurrentSource == this;
            }
        }

        /// <summary>
        /// Gets a flag specifying whether this target node is currently being dragged.
        /// </summary>
        public bool IsDragged
        {
            get
            {
                return this.Flow != null && this.Flow.DraggedState == this;
            }
        }

        public bool IsNameReadOnly
        {
            get
            {
                return !this.IsRenamable;
            }
        }

        public bool IsRenamable
        {
            get { return _isRenamable; }
            set { this.SetValue(ref _isRenamable, value, "IsRenamable", "IsNameReadOnly"); }
        }

        public TargetKind TargetKind
        {
            // A node without a transition is the root. The checks run in a fixed order, so a
            // transition flagged both close and back reports Close; anything unmatched falls to
            // SwitchTo.
            get
            {
                if (Transition == null)
                {
                    return TargetKind.Root;
                }
                else
                {
                    if (Transition.IsClose)
                    {
                        return TargetKind.Close;
                    }
                    else if (Transition.IsBack)
                    {
                        return TargetKind.Back;
                    }
                    else if (Transition.IsNavigation)
                    {
                        return TargetKind.NavigateTo;
                    }
                    else if (Transition.IsOpenUrl)
                    {
                        return TargetKind.OpenUrl;
                    }
                    else if (Transition.IsDisconnected)
                    {
                        return TargetKind.Disconnected;
                    }
                    else if (Transition.IsOwnerTransition)
                    {
                        return TargetKind.ChangeTo;
                    }
                    else
                    {
                        return TargetKind.SwitchTo;
                    }
                }
            }
        }

		#endregion // Public

        public ISceneInstance Target { get; set; }

        // flow
        public StatesFlowViewModel Flow { get; set; }

        public TargetViewModel Parent { get; set; }

        public Connector SourceConnector { get; set; }

        // transitions

        public List<TargetViewModel> NextStates { get; private set; }

        public List<Connector> Connectors { get; private set; }

        public BasedOnConnector BasedOn { get; set; }

        public List<BasedOnConnector> AffectedStates { get; private set; }

        public List<ConnectorTrigger> SourceTriggers { get; private set; }

        public List<ConnectorTrigger> Triggers { get; private set; }

        public SceneTransition Transition { get; set; }
        #endregion // Properties

        public virtual void Dispose()
        {
            // Triggers are disposed before the lists are cleared, so each trigger releases its own
            // subscriptions while still reachable.
            if (this.Triggers != null)
            {
                this.Triggers.ForEach(t => t.Dispose());
                this.Triggers.Clear();
            }

            if (this.SourceTriggers != null)
            {
                this.SourceTriggers.ForEach(t => t.Dispose());
                this.SourceTriggers.Clear();
            }

            this.Transition = null;
            this.BasedOn = null;
            this.AffectedStates.Clear();
            this.Connectors.Clear();
            this.NextStates.Clear();

            this.SourceConnector = null;
            this.Parent = null;
            this.Flow = null;
            this.Target = null;

            _thumbnail = null;

            // To save memory, leave valid, so that a future invalidation will cause actual loading
            _isThumbnailValid = true;
        }

        /// <summary>
        /// Returns the chain from the root down to this node, both ends included; a node without a
        /// parent yields just itself.
        /// </summary>
        public IEnumerable<TargetViewModel> GetAncestors()
        {
            List<TargetViewModel> path = new List<TargetViewModel>();

            for(
                TargetViewModel current = this.Parent;
                current != null;
                current = current.Parent)
            {
                path.Add(current);
            }

            path.Insert(0, this);

            path.Reverse();
            return path;
        }

        /// <summary>
        /// Path runs from this node to the target through their nearest common ancestor. When the
        /// target is an ancestor the path is built in the other direction; the same node gives a
        /// single-element path.
        /// </summary>
        public IEnumerable<TargetViewModel> GetPath(TargetViewModel toViewModel)
        {
            if (toViewModel == this)
            {
                return new[] { this };
            }

            var ancestors = new HashSet<TargetViewModel>(this.GetAncestors());
            if (ancestors.Contains(toViewModel))
            {
                return toViewModel.GetPath(this);
            }

            List<TargetViewModel> path = new List<TargetViewModel>();

            // Climbs from the target until it reaches this node or one of this node's ancestors,
            // collecting the descending half of the path.
            while (toViewModel != null && toViewModel != this && !ancestors.Contains(toViewModel))
            {
                path.Add(toViewModel);
                toViewModel = toViewModel.Parent;
            }

            // The climb stopped at a shared ancestor, so the path from that ancestor down to this
            // node is added. If the target's chain never meets it, toViewModel ends null and only
            // the target's side is returned.
            if (toViewModel != null && toViewModel != this)
            {
                path.AddRange(toViewModel.GetPath(this));
            }
            else
            {
                path.Add(this);
            }

            path.Reverse();
            return path;
        }

        /// <summary>
        /// Depth-first and lazy; a state reachable through several connectors is yielded once per
        /// route, and a cycle among connectors would make the enumeration endless.
        /// </summary>
        public IEnumerable<TargetViewModel> GetReachableStates()
        { 
            foreach (Connector connector in this.Connectors)
            {
                yield return connector.TargetState;

                foreach (TargetViewModel reachable in connector.TargetState.GetReachableStates())
                {
                    yield return reachable;
                }
            }
        }

        public void InvalidateThumbnail()
        {
            // Clearing the image and flagging it invalid defers the reload to the next Thumbnail
            // read instead of loading now.
            _isThumbnailValid = false;
            _thumbnail = null;
            this.RaisePropertyChanged("Thumbnail");
        }

        /// <summary>
        /// The base type has no image; subclasses that can render one override this.
        /// </summary>
        protected virtual ImageSource LoadThumbnail(ThumbnailPriority priority = ThumbnailPriority.Low)
        {
            return null;
        }

        protected override void OnUnbind()
        {
            base.OnUnbind();

            // To save memory, prepare for reload with valid = true
            _isThumbnailValid = true;

            _thumbnail = null;

            this.Flow = null;
            this.Transition = null;
        }

        void IFlowItem.Bind() { this.Bind(); }
        void IFlowItem.Unbind() { this.Unbind(); }
    }
}
