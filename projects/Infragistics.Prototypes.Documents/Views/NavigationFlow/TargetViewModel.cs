/*
 * Base navigation-flow node. It stores unscaled position and size and exposes them multiplied by a
 * single _scale that Zoom replaces. Setters also raise change notifications for derived properties
 * such as EndX and EndY. Parent links form a tree that GetAncestors and GetPath walk, while
 * Connectors lead to target screens that GetReachableStates follows. The thumbnail is loaded
 * lazily through the virtual LoadThumbnail and cached until InvalidateThumbnail or OnUnbind clears
 * it.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Interactions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    public abstract class TargetViewModel : ViewModelBase, INode, INavigationFlowItem
    {
        private ImageSource _thumbnail;
        private bool _isSelected;
        private string _title;
        private string _label;
        private int _x;
        private int _y;
        private int _width;
        private int _height;
        /// <summary>
        /// A scale of 1 shows stored coordinates unchanged.
        /// </summary>
        private double _scale = 1;
        private bool _showToolTip;
        private ErrorKind _errorKind; //If adding new errors, make sure Error property works
        /// <summary>
        /// When false, the next Thumbnail read calls LoadThumbnail.
        /// </summary>
        private bool _isThumbnailValid;

        protected TargetViewModel()
        {
            NextStates = new List<TargetViewModel>();
            Connectors = new List<Connector>();
            // Nodes are selectable by default. ScreenPartViewModel overrides this from the feature
            // check.
            IsSelectable = true;
        }

        #region INode

        /// <summary>
        /// Exposes the List&lt;Connector&gt; as the interface's IEnumerable&lt;IEdge&gt; without
        /// copying it.
        /// </summary>
        IEnumerable<IEdge> INode.Connectors
        {
            get { return Connectors; }
        }

        public virtual int ZIndex
        {
            get { return 1; }
        }
        #endregion

        #region Properties

        public bool ShowToolTip
        {
            get { return _showToolTip; }
            set { SetValue(ref _showToolTip, value, "ShowToolTip"); }
        }

        public int X
        {
            // The getter scales and truncates toward zero, so a stored 15 at scale 0.5 reads as 7.
            // The setter stores the unscaled value and also notifies EndX.
            get { return (int)(_x * _scale); }
            set { SetValue(ref _x, value, "X", "EndX"); }
        }

        public int Y
        {
            get { return (int)(_y * _scale); }
            set { SetValue(ref _y, value, "Y", "EndY"); }
        }

        public int Width
        {
            get { return (int)(_width * _scale); }
            set { SetValue(ref _width, value, "Width", "EndX"); }
        }

        public int Height
        {
            get { return (int)(_height * _scale); }
            set { SetValue(ref _height, value, "Height", "EndY"); }
        }

        /// <summary>
        /// Derived from the scaled X and Width, so X 10 and Width 40 give 50. Setting it changes
        /// only Width and, like the other setters, takes an unscaled value.
        /// </summary>
        public int EndX
        {
            get { return X + Width; }
            set { Width = value - _x; }
        }

        /// <summary>
        /// Mirrors EndX: it reads scaled Y plus Height, and the setter changes only Height,
        /// measured from the unscaled _y.
        /// </summary>
        public int EndY
        {
            get { return Y + Height; }
            set { Height = value - _y; }
        }

        public Rect Bounds
        {
            get { return new Rect(X, Y, Width, Height); }
        }

        public ImageSource Thumbnail
        {
            get
            {
                // A null result still marks the cache valid, so LoadThumbnail is not retried until
                // the cache is invalidated.
                if (!_isThumbnailValid)
                {
                    _thumbnail = LoadThumbnail();
                    _isThumbnailValid = true;
                }

                return _thumbnail;
            }
            set
            {
                // Assigning the thumbnail, even to null as Dispose does, marks it valid and
                // prevents a reload.
                _isThumbnailValid = true;
                _thumbnail = value;
            }
        }

        public bool IsSelectable { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetValue(ref _isSelected, value, "IsSelected"); }
        }

        public string Title
        {
            get { return _title; }
            set { SetValue(ref _title, value, "Title"); }
        }

        public ErrorKind ErrorKind
        {
            get { return _errorKind; }
            set { SetValue(ref _errorKind, value, "ErrorKind", "Error"); }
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
                    default:
                        // Any value other than the two handled ones ends in an exception.
                        throw DataContract.RaiseUnexpectedEnumValue(this.ErrorKind);
                }
            }
        }

        public string Label
        {
            get { return _label; }
            set { SetValue(ref _label, value, "Label"); }
        }

        public virtual bool IsOpenUrl
        {
            get { return false; }
        }

        public virtual bool IsNavigation
        {
            get { return false; }
        }

        public ISceneInstance Target { get; set; }

        /// <summary>
        /// The flow this ViewModel belongs to.
        /// </summary>
        public NavigationFlowViewModel Flow { get; set; }

        public TargetViewModel Parent { get; set; }
        public List<TargetViewModel> NextStates { get; private set; }
        public List<Connector> Connectors { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// After Dispose, Connectors and NextStates are null, so nothing that enumerates them may
        /// run on this node.
        /// </summary>
        public virtual void Dispose()
        {
            Connectors = null;
            NextStates = null;
            Parent = null;
            Flow = null;
            Target = null;
            Thumbnail = null;
        }

        public void Translate(int deltaX, int deltaY)
        {
            // Deltas are in unscaled units: at scale 2, a delta of 5 moves the displayed X by 10.
            _x += deltaX;
            _y += deltaY;

            RaisePropertyChanged("X", "Y", "EndX", "EndY");
        }

        public void TranslateTo(int newX, int newY)
        {
            _x = newX;
            _y = newY;

            RaisePropertyChanged("X", "Y", "EndX", "EndY");
        }

        /// <summary>
        /// Only the factor changes; stored coordinates stay as they are, and every scaled property
        /// is re-announced.
        /// </summary>
        public void Zoom(double scale)
        {
            _scale = scale;

            RaisePropertyChanged("X", "Y", "EndX", "EndY", "Width", "Height");
        }

        /// <summary>
        /// Returns a root-first list ending at this node. For R, then A, then this, the result is
        /// [R, A, this].
        /// </summary>
        public IEnumerable<TargetViewModel> GetAncestors()
        {
            var ancestors = new List<TargetViewModel>();
            ancestors.Add(this);
            TargetViewModel current = Parent;
            while (current != null)
            {
                ancestors.Add(current);
                current = current.Parent;
            }
            ancestors.Reverse();
            return ancestors;
        }

        /// <summary>
        /// Returns the nodes from this one to toViewModel through their nearest common ancestor.
        /// For a root R with children A and B, A.GetPath(B) is [A, R, B].
        /// </summary>
        public IEnumerable<TargetViewModel> GetPath(TargetViewModel toViewModel)
        {
            if (toViewModel == this)
                return new[] { this };

            var number = GetAncestors();

            var myAncestor = new HashSet<TargetViewModel>(number);
            // When the target is one of this node's ancestors, the path is built from the target's
            // side instead, then reversed to run from this node.
            if (myAncestor.Contains(toViewModel))
            {
                var fromAncestor = toViewModel.GetPath(this);
                return fromAncestor.Reverse();
            }

            var path = new List<TargetViewModel>();

            TargetViewModel current = toViewModel;
            // Climbs from the target until it reaches this node or one of this node's ancestors,
            // collecting the nodes passed on the way.
            while (current != null && current != this && !myAncestor.Contains(current))
            {
                path.Add(current);
                current = current.Parent;
            }

            // A common ancestor above this node adds the run from that ancestor down to this node,
            // found by the recursive call. Reaching this node, or the top of the tree with none
            // found, adds only this node. The list is then reversed so it starts here.
            if (current != null && current != this)
                path.AddRange(current.GetPath(this));
            else
                path.Add(this);
            path.Reverse();
            return path;
        }

        /// <summary>
        /// Lazy depth-first walk: each target is followed by everything reachable from it. A node
        /// reached by several connectors is yielded several times, and a connector cycle would
        /// recurse without end.
        /// </summary>
        public IEnumerable<TargetViewModel> GetReachableStates()
        {
            foreach (Connector connector in Connectors)
            {
                yield return connector.TargetScreen;

                foreach (var reachable in connector.TargetScreen.GetReachableStates())
                    yield return reachable;
            }
        }

        /// <summary>
        /// Clears the cache and raises Thumbnail so that bindings read it again, which triggers a
        /// fresh LoadThumbnail.
        /// </summary>
        public void InvalidateThumbnail()
        {
            _isThumbnailValid = false;
            _thumbnail = null;
            RaisePropertyChanged("Thumbnail");
        }

        /// <summary>
        /// The base node has no image; ScreenViewModel overrides this.
        /// </summary>
        protected virtual ImageSource LoadThumbnail()
        {
            return null;
        }
#endregion

        #region Overrides

        /// <summary>
        /// Unbinding drops the cached thumbnail without raising a notification and detaches the
        /// node from its flow.
        /// </summary>
        protected override void OnUnbind()
        {
            base.OnUnbind();
            _isThumbnailValid = false;
            _thumbnail = null;
            Flow = null;
        }

        #endregion

        #region IFlowItem

        void IFlowItem.Bind()
        {
            base.Bind();
        }

        void IFlowItem.Unbind()
        {
            base.Unbind();
        }
        #endregion
    }
}
