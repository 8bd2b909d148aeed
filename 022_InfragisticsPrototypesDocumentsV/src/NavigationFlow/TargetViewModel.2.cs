/*
 * Holds one box in a navigation-flow diagram. It keeps position and size unscaled in fields and
 * reports them multiplied by a zoom factor. It also tracks selection, title, label and an error
 * kind, and lazily caches a thumbnail that subclasses supply through LoadThumbnail. Parent links
 * form a tree that GetAncestors and GetPath walk, while Connectors lead to target screens that
 * GetReachableStates follows. Dispose and OnUnbind drop the references and the cached thumbnail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using SR = Infragistics.Prototypes.Documents.Views.Properties.Resources;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    public abstract class TargetViewModel : Infragistics.Prototypes.Extensions.ViewModelBase, INode, INavigationFlowItem, IFlowItem, IRenderedElement, IDisposable
    {
        #region Variables

        private ImageSource _thumbnail;

        /// <summary>
        /// Zoom factor used only by the X, Y, Width and Height getters; the four fields below
        /// always hold unscaled values.
        /// </summary>
        private double _scale = 1;
        private bool _isSelected;
        private string _title;
        private string _label;
        private int _x;
        private int _y;
        private int _width;
        private int _height;
        private bool _showToolTip;
        private ErrorKind _errorKind;
        /// <summary>
        /// When false, the next Thumbnail read calls LoadThumbnail; InvalidateThumbnail and
        /// OnUnbind clear it.
        /// </summary>
        private bool _isThumbnailValid;

        #endregion Variables

        #region Ctor

        protected TargetViewModel()
        {
            this.NextStates = new List<TargetViewModel>();
            this.Connectors = new List<Connector>();
            this.IsSelectable = true;
        }

        #endregion Ctor

        #region Properties

        #region Implementation of INode

        IEnumerable<IEdge> INode.Connectors { get { return this.Connectors; } }

        #endregion

        #region Implementation of INavigationFlowItem
        
        public virtual int ZIndex { get { return 1; } }

        public bool ShowToolTip
        {
            get { return this._showToolTip; }
            set { this.SetValue(ref this._showToolTip, value); }
        }

        /// <summary>
        /// The getter scales and truncates, but the setter stores the value as given, so at scale
        /// 0.5 setting X to 100 reads back as 50. EndX depends on X, so it is passed along with the
        /// change.
        /// </summary>
        public int X
        {
            get
            {
                return (int)(this._x * this._scale);
            }
            set
            {
                this.SetValue(ref this._x, value, () => this.EndX );
            }
        }

        public int Y
        {
            get
            {
                return (int)(this._y * this._scale);
            }
            set
            {
                this.SetValue(ref this._y, value, () => this.EndY);
            }
        }

        public int Width
        {
            get
            {
                return (int)(this._width * this._scale);
            }
            set
            {
                this.SetValue(ref this._width, value, () => this.EndX);
            }
        }

        public int Height
        {
            get
            {
                return (int) (this._height*this._scale);
            }
            set
            {
                this.SetValue(ref this._height, value, () => this.EndY);
            }
        }

        /// <summary>
        /// Setting EndX subtracts the raw _x, so the value is taken as unscaled. With _x 40, EndX =
        /// 140 sets Width to 100.
        /// </summary>
        public int EndX
        {
            get
            {
                return this.X + this.Width;
            }
            set
            {
                this.Width = value - this._x;
            }
        }

        public int EndY
        {
            get
            {
                return this.Y + this.Height;
            }
            set
            {
                this.Height = value - this._y;
            }
        }

        public Rect Bounds
        {
            get
            {
                return new Rect(this.X, this.Y, this.Width, this.Height);
            }
        }

        /// <summary>
        /// The first read loads the image and caches it, even a null result. The setter marks the
        /// cache valid, so an assigned null is returned as is without a reload.
        /// </summary>
        public ImageSource Thumbnail
        {
          get
          {
            if (!this._isThumbnailValid)
            {
              this._thumbnail = LoadThumbnail();
              this._isThumbnailValid = true;
            }
            return this._thumbnail;
          }
          set
          {
            this._isThumbnailValid = true;
            this._thumbnail = value;
          }
        }

        public bool IsSelectable { get; set; }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this.SetValue(ref this._isSelected, value);
            }
        }

        public string Title
        {
            get { return this._title; }
            set
            {
                this.SetValue(ref this._title, value);
            }
        }

        #endregion

        #region Implementation of IError

        public ErrorKind ErrorKind
        {
            get
            {
                return this._errorKind;
            }
            set
            {
                // Error is derived from the kind, so its name is announced too.
                this.SetValue(ref this._errorKind, value, propertyNames: new[] { "Error" });
            }
        }

        public string Error
        {
            get
            {
                // None gives null and MissingScreen a resource string. Any other value throws the
                // exception DataContract builds.
                switch (this.ErrorKind)
                {
                    case ErrorKind.None:
                        return null;
                    case ErrorKind.MissingScreen:
                        return SR.TargetErrorKindMissingScreen;
                    default:
                        throw DataContract.RaiseUnexpectedEnumValue(this.ErrorKind);
                }
            }
        }

        #endregion

        #region Derived properties

        public string Label
        {
            get { return _label; }
            set { SetValue(ref _label, value); }
        }

        #endregion Derived properties

        #region Shared properties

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

        public ISceneInstance Target { get; set; }

        #endregion Shared properties

        #region Children

        public NavigationFlowViewModel Flow { get; set; }

        public TargetViewModel Parent { get; set; }

        public List<TargetViewModel> NextStates { get; private set; }

        public List<Connector> Connectors { get; private set; }

        #endregion Children

        #endregion

        #region Implementation of IDisposable

        public virtual void Dispose()
        {
            this.Connectors = null;
            this.NextStates = null;
            this.Parent = null;
            this.Flow = null;
            this.Target = null;
            // Going through the setter marks the cache valid, so a read after disposal returns
            // null instead of calling LoadThumbnail.
            this.Thumbnail = null;
        }

        #endregion

        #region Service methods

        /// <summary>
        /// Shifts the unscaled fields, so the shown X moves by deltaX times the scale. Size is
        /// unchanged, yet every geometry name is announced together.
        /// </summary>
        public void Translate(int deltaX, int deltaY)
        {
            this._x += deltaX;
            this._y += deltaY;

            this.RaisePropertyChanged("X", "Y", "EndX", "EndY", "Width", "Height");
        }

        public void TranslateTo(int newX, int newY)
        {
            this._x = newX;
            this._y = newY;

            this.RaisePropertyChanged("X", "Y", "EndX", "EndY", "Width", "Height");
        }

        /// <summary>
        /// Only the factor changes and stored values stay put, so zooming to 2 and back to 1
        /// restores the shown values exactly.
        /// </summary>
        public void Zoom(double scale)
        {
            this._scale = scale;
            this.RaisePropertyChanged("X", "Y", "EndX", "EndY", "Width", "Height");
        }

        #endregion Service methods

        /// <summary>
        /// Gathers parents up to the root, puts this first and reverses, so the root comes first
        /// and this last. For C under B under A: [B, A], then [C, B, A], then [A, B, C].
        /// </summary>
        public IEnumerable<TargetViewModel> GetAncestors()
        {
            var result = new List<TargetViewModel>();

            var screen = this.Parent;

            while (screen != null)
            {
                result.Add(screen);
                screen = screen.Parent;
            }

            result.Insert(0, this);
            result.Reverse();

            return result;
        }

        /// <summary>
        /// Returns the nodes from this to toViewModel over Parent links, with both ends included.
        /// The ancestor set also contains this.
        /// </summary>
        public IEnumerable<TargetViewModel> GetPath(TargetViewModel toViewModel)
        {
            if (toViewModel == this)
            {
                return new[] {this};
            }

            var ves = new HashSet<TargetViewModel>(GetAncestors());
            
            // toViewModel lies above this, so the path is built downward from it and then flipped.
            if (ves.Contains(toViewModel))
            {
                return toViewModel.GetPath(this).Reverse();
            }

            // find the common ancestor (if exists)

            var result = new List<TargetViewModel>();
            var temp = toViewModel;

            // Climbs from toViewModel until it meets this or one of its ancestors. temp ends null
            // when the two chains share no node.
            while (temp != null && temp != this && !ves.Contains(temp))
            {
                result.Add(temp);
                temp = temp.Parent;
            }

            // Adds the leg from the shared ancestor down to this, leaving out this itself. For D
            // under A and C under B under A: result is [C, B] and A.GetPath(D) is [A, D], so [A]
            // is added. After D is appended, reversing gives [D, A, B, C].
            if (temp != null && temp != this)
            {
                // this means that currently temp is the common parent, calculate the path from the target VM to the common ancestor 
                result.AddRange(temp.GetPath(this).TakeWhile(item => item != this));
            }

            // With no shared node, the result is this followed by toViewModel's chain from its
            // root down.
            result.Add(this);
            result.Reverse();
            return result;
        }

        /// <summary>
        /// Lazy depth-first walk that keeps no visited set, so a screen reached along two routes is
        /// yielded twice.
        /// </summary>
        public IEnumerable<TargetViewModel> GetReachableStates()
        {
            foreach (var connector in Connectors)
            {
                yield return connector.TargetScreen;

                foreach (var reachable in connector.TargetScreen.GetReachableStates())
                {
                    yield return reachable;
                }
            }
        }

        /// <summary>
        /// The notification makes bindings read again, which triggers a fresh LoadThumbnail.
        /// </summary>
        public void InvalidateThumbnail()
        {
            this._isThumbnailValid = false;
            this._thumbnail = null;

            this.RaisePropertyChanged("Thumbnail");
        }

        protected virtual ImageSource LoadThumbnail()
        {
            return null;
        }

        /// <summary>
        /// Resets the cache so a rebound node loads its thumbnail anew.
        /// </summary>
        protected override void OnUnbind()
        {
            base.OnUnbind();
            this._isThumbnailValid = false;
            this._thumbnail = null;
            this.Flow = null;
        }

        #region Interface Implementation
        void IFlowItem.Bind() { base.Bind(); }

        void IFlowItem.Unbind() { base.Unbind(); }
        #endregion
    }
}
