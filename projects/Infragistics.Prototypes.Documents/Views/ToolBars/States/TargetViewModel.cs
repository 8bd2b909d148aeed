/*
 * Abstract node model for the states flow diagram. Each target tracks its position and size,
 * outgoing connectors, child states, triggers, highlight flags and a lazily loaded thumbnail.
 * Subclasses say what kind of target they are by overriding IsState, IsNavigation and similar
 * flags, and supply images through LoadThumbnail. Highlight and selection setters also notify the
 * derived HighlightKind and IsHighlighted, so bindings on those follow. Parent links form a tree
 * walked by GetAncestors and GetPath, and Dispose disposes triggers and drops graph references.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Injection.Adapters;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	[Instance]
	public abstract class TargetViewModel : ViewModelBase, INode, IFlowItem, IRenderedElement, IDisposable
	{		
		#region Constructors
		/// <summary>
		/// The lists are created once and their setters are private, so they are never replaced.
		/// The thumbnail starts valid with no image, so nothing loads until InvalidateThumbnail is
		/// called.
		/// </summary>
		protected TargetViewModel()
		{
			this.NextStates = new List<TargetViewModel>();
			this.Connectors = new List<Connector>();
			this.AffectedStates = new List<BasedOnConnector>();
			this.Triggers = new List<ConnectorTrigger>();
			this.SourceTriggers = new List<ConnectorTrigger>();
			
			this.IsSelectable = true;
			
			this._isThumbnailValid = true;
			this.IsThumbnailVisible = false;
		}
		#endregion
	
		#region Public properties
		System.Collections.Generic.IEnumerable<IEdge> INode.Connectors
		{
			get
			{
				// The based-on connector, when present, is yielded after the regular connectors as
				// one extra edge.
				if (this.BasedOn == null)
				{
					return this.Connectors;
				}
				else
				{
					return this.Connectors.Concat<IEdge>(new IEdge[] { this.BasedOn });
				}
			}
		}

		public virtual int ZIndex
		{
			get
			{
				return 20;
			}
		}

		public HighlightKind HighlightKind
		{
			get
			{
				// Flags are checked in fixed priority order: trigger, selected, same state,
				// target, source. For example, a node that is both selected and the target of a
				// hovered connector reports Selected.
				if (this.IsTriggerHighlighted)
				{
					return HighlightKind.Trigger;
				}
				else if (this.IsSelected)
				{
					return HighlightKind.Selected;
				}
				else if (this.IsSameStateHighlighted)
				{
					return HighlightKind.SameState;
				}
				else if (this.IsTargetHighlighted)
				{
					return HighlightKind.Target;
				}
				else if (this.IsSourceHighlighted)
				{
					return HighlightKind.Source;
				}
				else
				{
					return HighlightKind.None;
				}
			}
		}

		public bool IsHighlighted
		{
			get
			{
				return this.HighlightKind != HighlightKind.None;
			}
		}

		private bool _isTriggerHighlighted;
		/// <summary>
		/// Gets or sets a value indicating if the node holds a trigger, hovered or dragged
		/// </summary>
		public bool IsTriggerHighlighted
		{
			get
			{
				return this._isTriggerHighlighted;
			}
			set
			{
				// Each highlight setter also notifies IsHighlighted and HighlightKind, because
				// both are computed from these flags.
				this.SetValue(ref this._isTriggerHighlighted, value, new string[]
				{ "IsTriggerHighlighted",
					"IsHighlighted",
					"HighlightKind"
				});
			}
		}

		private bool _isSourceHighlighted;
		/// <summary>
		/// Gets or sets a value indicating if the node is source - its connector or one of its triggers is hovered
		/// </summary>
		public bool IsSourceHighlighted
		{
			get
			{
				return this._isSourceHighlighted;
			}
			set
			{
				this.SetValue(ref this._isSourceHighlighted, value, new string[]
				{ "IsSourceHighlighted",
					"IsHighlighted",
					"HighlightKind"
				});
			}
		}

		private bool _isTargetHighlighted;
		/// <summary>
		/// Gets or sets a value indicating if the node is target - its connector is hovered
		/// </summary>
		public bool IsTargetHighlighted
		{
			get
			{
				return this._isTargetHighlighted;
			}
			set
			{
				this.SetValue(ref this._isTargetHighlighted, value, new string[]
				{ "IsTargetHighlighted",
					"IsHighlighted",
					"HighlightKind"
				});
			}
		}

		private bool _isSameStateHighlighted;
		public bool IsSameStateHighlighted
		{
			get
			{
				return this._isSameStateHighlighted;
			}
			set
			{
				this.SetValue(ref this._isSameStateHighlighted, value, new string[]
				{ "IsSameStateHighlighted",
					"IsHighlighted",
					"HighlightKind"
				});
			}
		}

		private bool _isSelected;
		public bool IsSelected
		{
			get
			{
				return this._isSelected;
			}
			set
			{
				this.SetValue(ref this._isSelected, value, new string[]
				{ "IsSelected",
					"IsHighlighted",
					"HighlightKind"
				});
			}
		}

		private bool _showToolTip;
		public bool ShowToolTip
		{
			get
			{
				return this._showToolTip;
			}
			set
			{
				this.SetValue(ref this._showToolTip, value, "ShowToolTip");
			}
		}

		private bool _isThumbnailVisible;
		public bool IsThumbnailVisible
		{
			get
			{
				return this._isThumbnailVisible;
			}
			set
			{
				this.SetValue(ref this._isThumbnailVisible, value, "IsThumbnailVisible");
			}
		}

		private bool _isShowingInfoCard;
		public bool IsShowingInfoCard
		{
			get
			{
				return this._isShowingInfoCard;
			}
			set
			{
				this.SetValue(ref this._isShowingInfoCard, value, "IsShowingInfoCard");
			}
		}

		private int _x;
		public int X
		{
			get
			{
				return this._x;
			}
			set
			{
				this.SetValue(ref this._x, value, "X");
			}
		}

		private int _y;
		public int Y
		{
			get
			{
				return this._y;
			}
			set
			{
				this.SetValue(ref this._y, value, "Y");
			}
		}

		private int _width;
		public int Width
		{
			get
			{
				return this._width;
			}
			set
			{
				this.SetValue(ref this._width, value, "Width");
			}
		}

		private int _height;
		public int Height
		{
			get
			{
				return this._height;
			}
			set
			{
				this.SetValue(ref this._height, value, "Height");
			}
		}

		public double RealRatio { get; set; }
		public int EndX
		{
			get { return this.X + this.Width; }
			// Setting EndX keeps X and changes Width: with X = 10, setting EndX = 50 gives Width =
			// 40. EndY works the same way with Y and Height.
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

		private bool _isThumbnailValid;
		private ImageSource _thumbnail;
		public ImageSource Thumbnail
		{
			get
			{
				// After invalidation, the first read loads at Low priority and marks the cache
				// valid even if the load returned null. A null result is therefore not retried
				// until the next invalidation.
				if (!this._isThumbnailValid)
				{
					this._thumbnail = this.LoadThumbnail(ThumbnailPriority.Low);
					this._isThumbnailValid = true;
				}

				return this._thumbnail;
			}
			set
			{
				// Assigning an image marks it valid and also raises ForceThumbnail.
				this._isThumbnailValid = true;
				this._thumbnail = value;
				this.RaisePropertyChanged("Thumbnail", "ForceThumbnail");
			}
		}

		private ImageSource _infoBoxThumbnail;
		public ImageSource InfoBoxThumbnail
		{
			get
			{
				// The info-box image loads at High priority and is cached apart from Thumbnail.
				// InvalidateThumbnail and Dispose do not clear it, while a null load is retried on
				// every read.
				if (this._infoBoxThumbnail == null)
				{
					this._infoBoxThumbnail = this.LoadThumbnail(ThumbnailPriority.High);
				}
				return this._infoBoxThumbnail;
			}
		}

		/// <summary>
		/// Gets or sets whether item can be selected
		/// </summary>
		public bool IsSelectable { get; set; }

		private string _title;
		public string Title
		{
			get
			{
				return this._title;
			}
			set
			{
				this.SetValue(ref this._title, value, "Title");
			}
		}

		private ErrorKind _errorKind;
		public ErrorKind ErrorKind
		{
			get
			{
				return this._errorKind;
			}
			set
			{
				this.SetValue(ref this._errorKind, value, new string[]
				{ "ErrorKind",
					"Error"
				});
			}
		}

		public string Error
		{
			get
			{
				// Each known error kind maps to a localized message or to null for None. Any other
				// enum value throws.
				switch (this.ErrorKind)
				{
					case ErrorKind.None:
						return null;
					case ErrorKind.MissingScreen:
						return SR.TargetErrorKindMissingScreen;
					case ErrorKind.MissingState:
						return SR.TargetErrorKindMissingState;
					default:
						throw DataContract.RaiseUnexpectedEnumValue(ErrorKind);
				}
			}
		}

		private string _label;
		public string Label
		{
			get
			{
				return this._label;
			}
			set
			{
				this.SetValue(ref this._label, value, "Label");
			}
		}

		public virtual bool IsShownAsLabel
		{
			get
			{
				// Drawn as a label when the node is not a state, when it is a switch-to target, or
				// when the flow has thumbnails turned off.
				return !this.IsState || this.IsSwitchTo ||
					(this.Flow != null && !this.Flow.ShowThumbnails);
			}
		}
		#region Rename Support

		private bool _isRenamable = true;

		public virtual bool IsState
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsSwitchTo
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsOpenUrl
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsNavigation
		{
			get
			{
				return false;
			}
		}
		// Used when dragging a connector.
		public bool IsTargetState
		{
			get
			{
				// True while the flow's current connector drag points at this node.
				return this.Flow != null && this.Flow.CurrentTarget == this;
			}
		}

		public bool IsSourceState
		{
			get
			{
				return this.Flow != null && this.Flow.CurrentSource == this;
			}
		}

		public bool IsDragged
		{
			get
			{
				// Only flows implementing IDragEnabledStateFlow track a dragged state; with any
				// other flow this is false.
				var flow = this.Flow as IDragEnabledStateFlow;
				return flow != null && flow.DraggedState == this;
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
			get
			{
				return this._isRenamable;
			}
			set
			{
				this.SetValue(ref this._isRenamable, value, new string[]
				{ "IsRenamable",
					"IsNameReadOnly"
				});
			}
		}

		public bool ShowCurrentTargetIndicator { get; set; }
		#endregion

		public Infragistics.Prototypes.Model.DocRef ScreenPartDocRef { get; set; }
		public File ScreenPart { get; set; }

		public TargetKind TargetKind
		{
			get
			{
				// Checks run in order and the first match wins, so a transition flagged both close
				// and back reports Close. A node with no transition is Root, and a transition
				// matching no flag is SwitchTo.
				if (this.Transition == null)
				{
					return TargetKind.Root;
				}
				if (this.Transition.IsClose)
				{
					return TargetKind.Close;
				}
				if (this.Transition.IsBack)
				{
					return TargetKind.Back;
				}
				if (this.Transition.IsScreenPartNavigation)
				{
					return TargetKind.ScreenPartNavigateTo;
				}
				if (this.Transition.IsNavigation)
				{
					return TargetKind.NavigateTo;
				}
				if (this.Transition.IsOpenUrl)
				{
					return TargetKind.OpenUrl;
				}
				if (this.Transition.IsDisconnected)
				{
					return TargetKind.Disconnected;
				}
				if (this.Transition.IsOwnerTransition)
				{
					return TargetKind.ChangeTo;
				}
				return TargetKind.SwitchTo;
			}
		}

		public File Screen { get; set; }
		public Scene Scene { get; set; }
		[SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
		public string FullName { get; set; }

		public SceneInstance Target { get; set; }

		public StatesFlowViewModel Flow { get; set; }
		public TargetViewModel Parent { get; set; }
		public Connector SourceConnector { get; set; }

		public List<TargetViewModel> NextStates { get; private set; }
		public List<Connector> Connectors { get; private set; }
		public BasedOnConnector BasedOn { get; set; }
		public List<BasedOnConnector> AffectedStates { get; private set; }
		public List<ConnectorTrigger> SourceTriggers { get; private set; }
		public List<ConnectorTrigger> Triggers { get; private set; }

		public SceneTransition Transition { get; set; }
		#endregion
		
		#region Methods
		public virtual void Dispose()
		{
			// Triggers and source triggers are disposed and then emptied. Connectors, next states
			// and affected states below are only cleared, not disposed.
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
			this._thumbnail = null;
			// Resetting to valid with no image makes the Thumbnail getter return null afterwards
			// instead of reloading.
			this._isThumbnailValid = true;
		}

		public IEnumerable<TargetViewModel> GetAncestors()
		{
			// Walks Parent links upward, puts this node first, then reverses, giving root first
			// and this node last. For root R, child C and grandchild G, G.GetAncestors() yields R,
			// C, G.
			var results = new List<TargetViewModel>();
			var parent = this.Parent;
			while (parent != null)
			{
				results.Add(parent);
				parent = parent.Parent;
			}
			results.Insert(0, this);
			results.Reverse();
			return results;
		}

		public IEnumerable<TargetViewModel> GetPath(TargetViewModel toViewModel)
		{
			if (toViewModel == this)
			{
				return new[] { this };
			}

			var fromGraph = new HashSet<TargetViewModel>(this.GetAncestors());
			// When toViewModel is an ancestor of this, the call is turned around as
			// toViewModel.GetPath(this), so the result runs from toViewModel down to this.
			if (fromGraph.Contains(toViewModel))
			{
				return toViewModel.GetPath(this);
			}

			var results = new List<TargetViewModel>();
			// Climbs from toViewModel until it reaches this or the nearest ancestor shared with
			// this, collecting the climbed nodes with toViewModel first.
			while (toViewModel != null && (toViewModel != this) && (!fromGraph.Contains(toViewModel)))
			{
				results.Add(toViewModel);
				toViewModel = toViewModel.Parent;
			}
			// Meeting a shared ancestor other than this appends that ancestor's path down to this.
			// For siblings B and D under A, B.GetPath(D) collects [D], meets A, appends
			// A.GetPath(B) = [A, B], and reverses to B, A, D.
			if (toViewModel != null && toViewModel != this)
			{
				results.AddRange(toViewModel.GetPath(this));
			}
			else
			{
				// Reached when the climb hits this, meaning toViewModel is a descendant, or when
				// it runs out of parents.
				results.Add(this);
			}
			results.Reverse();
			return results;
		}

		public IEnumerable<TargetViewModel> GetReachableStates()
		{
			// Depth-first over outgoing connectors, yielding each target before the states
			// reachable from it. No visited set is kept, so a state reachable by two routes is
			// yielded once per route.
			foreach (var toConnector in this.Connectors)
			{
				yield return toConnector.TargetState;
				foreach (var reachableState in toConnector.TargetState.GetReachableStates())
				{
					yield return reachableState;
				}
			}
		}

		/// <summary>
		/// Mark the thumbnail as invalid, so next Get() call will try to fetch a new one
		/// </summary>
		public void InvalidateThumbnail()
		{
			this._isThumbnailValid = false;
			this._thumbnail = null;
			this.RaisePropertyChanged("Thumbnail");
		}

		/// <summary>
		/// The base supplies no image; subclasses override it, and the priority reflects how
		/// urgently the caller needs the image.
		/// </summary>
		protected virtual ImageSource LoadThumbnail(ThumbnailPriority priority = ThumbnailPriority.Low)
		{
			return null;
		}
		#endregion

		protected override void OnUnbind()
		{
			base.OnUnbind();
			// Unbinding drops the cached thumbnail without scheduling a reload and detaches the
			// node from its flow and transition.
			this._isThumbnailValid = true;
			this._thumbnail = null;
			this.Flow = null;
			this.Transition = null;
		}

		void IFlowItem.Bind()
		{
			// The explicit IFlowItem members forward to the base Bind and Unbind.
			this.Bind();
		}

		void IFlowItem.Unbind()
		{
			this.Unbind();
		}
	}
}
