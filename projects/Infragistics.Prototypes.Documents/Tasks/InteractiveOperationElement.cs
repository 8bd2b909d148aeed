/*
 * Turns the pointer deltas of an interactive design operation into new bounds for one model
 * element, for moves, single-edge resizes and corner resizes with or without a kept aspect ratio.
 * The constructor snapshots the starting bounds, measured size and aspect ratios through the
 * required resize peer, and new sizes and moving-edge positions are computed from that snapshot
 * plus the helper's Dx and Dy. Corner resizes compute the vertical edge into NewBounds without
 * applying it, then the horizontal edge starts from NewBounds and applies both at once. Applying a
 * resize raises BeforeBoundsUpdate before the peer gets old and new bounds.
 */
namespace Infragistics.Prototypes.Documents.Tasks
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

    /// <summary>
    /// The constructor snapshot, the cached visual and the parent check are computed once and never
    /// refreshed within an instance.
    /// </summary>
    public class InteractiveOperationElement : IInteractiveOperationElement, IInteractiveSnapElement
    {
        private readonly DataObject _model;
        private readonly IResizePeer _resizePeer;

        /// <summary>
        /// Elements taking part in the same operation; copied into a set only when the parent check
        /// first runs.
        /// </summary>
        private readonly ICollection<DataObject> _participantElements;
        /// <summary>
        /// Starting position with the measured size (the rendered size for auto dimensions); the
        /// proportional resizes anchor on its edges.
        /// </summary>
        private readonly Rect _initialDesiredSize;
        /// <summary>
        /// Fixed aspect ratios of that size: for 200 by 100 they are 2 and 0.5. Being doubles, a
        /// zero width or height gives an infinite or NaN ratio instead of an exception.
        /// </summary>
        private readonly double _widthHeightRatio;
        private readonly double _heightWidthRatio;
        private readonly bool _preserveProportionsAlways;

        /// <summary>
        /// Not readonly because UpdateAutoSizeWhenResizing replaces it with measured bounds the
        /// first time an auto-sized axis is resized.
        /// </summary>
        private Bounds _initialBounds;

        private FrameworkElement _visual;
        private HashSet<DataObject> _affectedModels;
        /// <summary>
        /// Sticky flags: once an axis has taken part in a resize they stay set and gate the
        /// auto-size rewrite.
        /// </summary>
        private bool _hasBeenHorizontallyResized;
        private bool _hasBeenVerticallyResized;

        private bool _parentParticipatesInOperation;
        private bool _parentParticipatesInOperationLoaded;
        private ISet<DataObject> _participantElementsSet;

        public InteractiveOperationElement(DataObject model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements, bool preserveProportionsAlways = false)
        {
            this._model = model;
            this.Services = services;
            this.Helper = helper;
            this.ModelParent = services.GetParent(model);
            this.MetadataManager = this.Services.ControlDesignServices.GetMetadata(model);
            this._resizePeer = this.Services.AdapterService.Require<IResizePeer>(this.Model);
            this._resizePeer.Reset();

            this._participantElements = participantElements;
            // Must be assigned before the measured size is taken, because GetResizeWidth and
            // GetResizeHeight read its auto flags and sizes.
            this._initialBounds = this.GetBounds();
            this._preserveProportionsAlways = preserveProportionsAlways;
            this._initialDesiredSize = new Rect(this._initialBounds.Left, this._initialBounds.Top, this.GetResizeWidth(), this.GetResizeHeight());
            this._widthHeightRatio = this._initialDesiredSize.Width / this._initialDesiredSize.Height;
            this._heightWidthRatio = this._initialDesiredSize.Height / this._initialDesiredSize.Width;
        }

        /// <summary>
        /// Event raised before bounds updates
        /// </summary>
        public event EventHandler BeforeBoundsUpdate;

        public bool EnableSnapping
        {
            get { return this.Helper.EnableSnapping; }
        }

        public InteractiveOperation Operation
        {
            get { return this.Helper.Operation; }
        }

        public HashSet<DataObject> AffectedModels
        {
            // Created on first use holding this element's model; callers can add further models
            // touched by the operation to the same set.
            get { return this._affectedModels ?? (this._affectedModels = new HashSet<DataObject>() { this.Model }); }
        }

        public Point CurrentMousePosition
        {
            get { return this.Helper.CurrentMousePosition; }
        }

        public Bounds NewBounds { get; set; }

        /// <summary>
        /// Gets the model represented by this interactive operation element.
        /// </summary>
        public DataObject Model
        {
            get { return this._model; }
        }

        public DataObject ModelParent { get; private set; }

        public bool ParentParticipatesInOperation
        {
            get
            {
                // The Loaded flag lets a false answer be cached too. A participants collection
                // that is already an ISet is used as it is; otherwise it is copied into a HashSet
                // for lookups.
                if (!this._parentParticipatesInOperationLoaded)
                {
                    this._parentParticipatesInOperationLoaded = true;
                    if (this._participantElementsSet == null)
                        this._participantElementsSet = this._participantElements as ISet<DataObject> ?? new HashSet<DataObject>(this._participantElements);
                    this._parentParticipatesInOperation = this.Helper.ParentParticipatesInOperation(this.Model, this._participantElementsSet);
                }

                return this._parentParticipatesInOperation;
            }
        }

        /// <summary>
        /// Gets or sets the metadata manager.
        /// </summary>
        protected IDesignMetadata MetadataManager { get; set; }

        protected IDesignMetadata Metadata
        {
            get { return this.MetadataManager; }
        }

        /// <summary>
        /// Gets the visual.
        /// </summary>
        protected FrameworkElement Visual
        {
            // Fetched once and cached; the cast through object lets null pass, while a non-null
            // value of another type throws.
            get { return this._visual ?? (this._visual = (FrameworkElement)(object)this.Services.ToVisual(this.Model)); }
        }

        /// <summary>
        /// Gets the helper.
        /// </summary>
        protected InteractiveOperationHelper Helper { get; private set; }

        /// <summary>
        /// Gets the services to be used during the operations.
        /// </summary>
        protected DesignerServices Services { get; private set; }

        protected Bounds InitialBounds
        {
            get { return this._initialBounds; }
        }

        protected bool Proportional
        {
            // Exact comparison: Shift alone turns on proportional resizing, but Shift with Ctrl or
            // Alt does not, unlike the bitwise Shift test used when moving.
            get { return this._preserveProportionsAlways || Keyboard.Modifiers == ModifierKeys.Shift; }
        }

        #region Methods

        #region Resizing

        /// <summary>
        /// Clamps width and height to the min and max carried by oldBounds (MaxWidth 300 turns 350
        /// into 300) and stores the result in NewBounds. Only with setBounds true is the change
        /// announced and pushed to the peer; otherwise it is just recorded for a following edge to
        /// build on.
        /// </summary>
        public virtual void SetResizedBounds(Bounds oldBounds, int x, int y, int width, int height, bool setBounds)
        {
            if (width < oldBounds.MinWidth)
                width = oldBounds.MinWidth;
            else if (width > oldBounds.MaxWidth)
                width = oldBounds.MaxWidth;

            if (height < oldBounds.MinHeight)
                height = oldBounds.MinHeight;
            else if (height > oldBounds.MaxHeight)
                height = oldBounds.MaxHeight;

            this.NewBounds = oldBounds.Resize(x, y, width, height);
            if (setBounds)
            {
                this.RaiseBeforeBoundsUpdate();
                this._resizePeer.Resize(oldBounds, this.NewBounds, this.Operation);
            }
        }

        /// <summary>
        /// Always raises BeforeBoundsUpdate; InternalMove adds the helper's deltas to the starting
        /// position.
        /// </summary>
        public virtual void Move()
        {
            this.InternalMove(true, this.Helper.Dx, this.Helper.Dy);
        }

        public virtual void ResizeTopLeft()
        {
            if (this.Proportional)
            {
                this.ProportionalResizeTopLeft();
                return;
            }

            // Two passes: the vertical edge runs with setBounds false and only records NewBounds,
            // then the horizontal edge starts from that NewBounds and applies both changes in one
            // peer call. alreadyResized true keeps each edge from repeating the auto-size update
            // made here.
            this.UpdateAutoSizeWhenResizing(this.CanResizeX(), this.CanResizeY());
            this.ResizeTop(false, true);
            this.ResizeLeft(true, true);
        }

        public virtual void ResizeTopRight()
        {
            if (this.Proportional)
            {
                this.ProportionalResizeTopRight();
                return;
            }

            this.UpdateAutoSizeWhenResizing(this.CanResizeX(), this.CanResizeY());
            this.ResizeTop(false, true);
            this.ResizeRight(true, true);
        }

        public virtual void ResizeBottomLeft()
        {
            if (this.Proportional)
            {
                this.ProportionalResizeBottomLeft();
                return;
            }

            this.UpdateAutoSizeWhenResizing(this.CanResizeX(), this.CanResizeY());
            this.ResizeBottom(false, true);
            this.ResizeLeft(true, true);
        }

        public virtual void ResizeBottomRight()
        {
            if (this.Proportional)
            {
                this.ProportionalResizeBottomRight();
                return;
            }

            this.UpdateAutoSizeWhenResizing(this.CanResizeX(), this.CanResizeY());
            this.ResizeBottom(false, true);
            this.ResizeRight(true, true);
        }

        public virtual void ResizeBottom()
        {
            this.ResizeBottom(true, false);
        }

        public virtual void ResizeTop()
        {
            this.ResizeTop(true, false);
        }

        public virtual void ResizeLeft()
        {
            this.ResizeLeft(true, false);
        }

        public virtual void ResizeRight()
        {
            this.ResizeRight(true, false);
        }

        #endregion

        #region Helpers
        protected Bounds GetBounds()
        {
            return this._resizePeer.GetBounds();
        }

        protected virtual bool CanResizeY()
        {
            return (this.MetadataManager.ResizeDirection & ResizeDirections.Vertical) != ResizeDirections.None
                || this.MetadataManager.OnlyProportionalResizeSupported;
        }

        protected virtual bool CanResizeX()
        {
            return (this.MetadataManager.ResizeDirection & ResizeDirections.Horizontal) != ResizeDirections.None
                || this.MetadataManager.OnlyProportionalResizeSupported;
        }

        protected bool CanMove()
        {
            return this.MetadataManager.IsMovable && !this.ParentParticipatesInOperation;
        }

        /// <summary>
        /// For an auto width the rendered ActualWidth is truncated to int (120.7 becomes 120). Both
        /// size getters read the starting bounds, so edge resizes add their delta to the starting
        /// size.
        /// </summary>
        protected int GetResizeWidth()
        {
            if (this._initialBounds.AutoWidth && this.Visual != null)
                return (int)this.Visual.ActualWidth;

            return this._initialBounds.Width;
        }

        protected int GetResizeHeight()
        {
            if (this._initialBounds.AutoHeight && this.Visual != null)
                return (int)this.Visual.ActualHeight;

            return this._initialBounds.Height;
        }

        /// <summary>
        /// Before an auto-sized axis is first resized, fixes the starting bounds to the measured
        /// size and pushes them to the peer with equal old and new bounds, so later deltas apply to
        /// a concrete size. Metadata can force both axes.
        /// </summary>
        protected void UpdateAutoSizeWhenResizing(bool horizontal, bool vertical)
        {
            if (this.Metadata.ResizeShouldRemoveAutoSizeOnBothDimensions)
                horizontal = vertical = true;

            // Runs when a vertical resize meets an auto height before any horizontal resize was
            // recorded, or a horizontal resize meets an auto width before any vertical one; once
            // both flags are set it never runs again.
            if ((!this._hasBeenHorizontallyResized && this._initialBounds.AutoHeight && vertical != false)
                || (!this._hasBeenVerticallyResized && this._initialBounds.AutoWidth && horizontal != false))
            {
                // The last two arguments tell, per axis, whether it was auto and is not being
                // resized now. Example: ResizeRight on an auto width of 120 passes true, false, so
                // the width becomes 120, its flag is false and the height flag keeps AutoHeight.
                this._initialBounds = this._initialBounds.ResizeTo(this.GetResizeWidth(), this.GetResizeHeight(),
                                                                   !horizontal && this._initialBounds.AutoWidth,
                                                                   !vertical && this._initialBounds.AutoHeight);
                this._resizePeer.Resize(this._initialBounds, this._initialBounds, this.Operation);
            }

            this._hasBeenHorizontallyResized |= horizontal;
            this._hasBeenVerticallyResized |= vertical;
        }

        /// <summary>
        /// Raises the before bounds update
        /// </summary>
        protected void RaiseBeforeBoundsUpdate()
        {
            // Copied to a local so a subscriber leaving between the null check and the call cannot
            // cause a null invocation.
            EventHandler handler = this.BeforeBoundsUpdate;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Target positions come from the starting bounds plus the cumulative deltas, while the
        /// peer's current bounds serve as the old box and the base for MoveTo.
        /// </summary>
        protected void InternalMove(bool raiseBeforeBoundsChanged, int dX, int dY)
        {
            if (!this.CanMove())
                return;

            Bounds globalOldBoundingBox = this.GetBounds();
            // With Shift, alone or with other keys, the move is locked to the axis with the larger
            // absolute delta, and ties go vertical: dX 10, dY -4 moves to starting Left + 10 at
            // the starting Top.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                if (Math.Abs(dX) > Math.Abs(dY))
                    this.NewBounds = globalOldBoundingBox.MoveTo(this._initialBounds.Left + dX, this._initialBounds.Top);
                else
                    this.NewBounds = globalOldBoundingBox.MoveTo(this._initialBounds.Left, this._initialBounds.Top + dY);
            }
            else
                this.NewBounds = globalOldBoundingBox.MoveTo(this._initialBounds.Left + dX, this._initialBounds.Top + dY);

            if (raiseBeforeBoundsChanged)
                this.RaiseBeforeBoundsUpdate();
            
            this._resizePeer.Resize(globalOldBoundingBox, this.NewBounds, this.Operation);
        }

        /// <summary>
        /// Converts each delta to the other axis through the starting ratios and keeps a pair that
        /// preserves them. For 200 by 100, dx 30 and dy 20 give 40 and 15; as 30 &lt;= 40 the
        /// height delta becomes 20, so 40 by 20. dx 60 and dy 20 give 40 and 30; 60 &gt; 40 but 20
        /// &lt;= 30, so 60 by 30.
        /// </summary>
        protected void CalculateProportionalDeltasForBottomRightResize(int dx, int dy, out int adjustedDx, out int adjustedDy)
        {
            adjustedDx = (int)Math.Round((dy) * this._widthHeightRatio);
            adjustedDy = (int)Math.Round((dx) * this._heightWidthRatio);

            if ((dx) <= adjustedDx)
                adjustedDy = dy;
            else if (dy <= adjustedDy)
                adjustedDx = dx;
        }

        /// <summary>
        /// Height is the starting height plus Dy, floored at the metadata minimum, with the top
        /// kept at the starting top. In a corner pass nothing is recorded unless the height differs
        /// from the base bounds.
        /// </summary>
        private void ResizeBottom(bool setBounds, bool alreadyResized)
        {
            if (!this.CanResizeY())
                return;

            if (!alreadyResized)
                this.UpdateAutoSizeWhenResizing(false, true);

            int newHeight = this.GetResizeHeight() + this.Helper.Dy;
            if (newHeight < this.Metadata.MinHeight)
                newHeight = this.Metadata.MinHeight;

            Bounds oldBounds = this.NewBounds ?? this.GetBounds();
            if (setBounds || oldBounds.Height != newHeight)
            {
                if (!alreadyResized)
                {
                    // A lone bottom-edge drag on an element that supports only proportional
                    // resizing scales the width too: 80 by 40 dragged to height 50 gives round(80
                    // * 50 / 40) = 100, and a zero base height gives width 0.
                    if (setBounds && this.MetadataManager.OnlyProportionalResizeSupported)
                    {
                        var newWidth = oldBounds.Height > 0 ? (int)Math.Round((double)oldBounds.Width * newHeight / oldBounds.Height) : 0;
                        SetResizedBounds(oldBounds, oldBounds.Left, oldBounds.Top, newWidth, newHeight, setBounds);
                        return;
                    }
                }

                this.SetResizedBounds(oldBounds, oldBounds.Left, this._initialBounds.Top, oldBounds.Width, newHeight, setBounds);
            }
        }

        private void ResizeTop(bool setBounds, bool alreadyResized)
        {
            if (!this.CanResizeY())
                return;

            if (!alreadyResized)
                this.UpdateAutoSizeWhenResizing(false, true);

            int newHeight = this.GetResizeHeight() - this.Helper.Dy;
            int newTop;
            // At the minimum the top is placed so the bottom stays where it started: top 100,
            // height 50, minimum 20 and Dy 40 give height 20 at top 130.
            if (newHeight < this.Metadata.MinHeight)
            {
                newHeight = this.Metadata.MinHeight;
                newTop = this._initialBounds.Top + (this._initialBounds.Height - this.Metadata.MinHeight);
            }
            else
                newTop = this._initialBounds.Top + this.Helper.Dy;

            // Unlike the bottom edge, the result is recorded even when the height is unchanged.
            Bounds oldBounds = this.NewBounds ?? this.GetBounds();
            this.SetResizedBounds(oldBounds, oldBounds.Left, newTop, oldBounds.Width, newHeight, setBounds);
        }

        private void ResizeLeft(bool setBounds, bool alreadyResized)
        {
            if (!this.CanResizeX())
                return;
            
            if (!alreadyResized)
                this.UpdateAutoSizeWhenResizing(true, false);

            // Top and height come from the base bounds, so the vertical pass of a corner resize
            // survives this step.
            Bounds oldBounds = this.NewBounds ?? this.GetBounds();
            var originalDesiredHeight = oldBounds.Height;
            int newWidth = this.GetResizeWidth() - this.Helper.Dx;
            int newLeft;
            int newTop = oldBounds.Top;

            if (newWidth < this.Metadata.MinWidth)
            {
                newWidth = this.Metadata.MinWidth;
                newLeft = this._initialBounds.Left + (this._initialBounds.Width - this.Metadata.MinWidth);
            }
            else
                newLeft = this._initialBounds.Left + this.Helper.Dx;

            // Snapping is switched off on the shared helper, and this element never turns it back
            // on.
            if (BootstrapContainer.StretchedInsideColumn(this._model))
            {
                this.Helper.EnableSnapping = false;
            }
            SetResizedBounds(oldBounds, newLeft, newTop, newWidth, originalDesiredHeight, setBounds);
        }

        /// <summary>
        /// Width is the starting width plus Dx, floored at the minimum, with the left kept at the
        /// starting left; a corner pass records nothing when the width is unchanged.
        /// </summary>
        private void ResizeRight(bool setBounds, bool alreadyResized)
        {
            if (!this.CanResizeX())
                return;

            if (!alreadyResized)
                this.UpdateAutoSizeWhenResizing(true, false);

            int newWidth = this.GetResizeWidth() + this.Helper.Dx;
            if (newWidth < this.Metadata.MinWidth)
                newWidth = this.Metadata.MinWidth;

            Bounds oldBounds = this.NewBounds ?? this.GetBounds();
            if (setBounds || newWidth != oldBounds.Width)
            {
                
                if (BootstrapContainer.StretchedInsideColumn(this._model))
                {
                    this.Helper.EnableSnapping = false;
                }

                this.SetResizedBounds(oldBounds, this._initialBounds.Left, oldBounds.Top, newWidth, oldBounds.Height, setBounds);
            }
        }

        /// <summary>
        /// Anchors the bottom-right corner; the locals named dy and dx hold horizontal and vertical
        /// offsets. 200 by 100 at 0,0 with Dx -30 and Dy -10 gives dy -20 and dx -15; Dx is not
        /// &gt;= -20 but Dy &gt;= -15, so dy becomes -30: left -30, top -15, size 230 by 115.
        /// </summary>
        private void ProportionalResizeTopLeft()
        {
            this.UpdateAutoSizeWhenResizing(true, true);

            int dy = (int)Math.Round(this.Helper.Dy * this._widthHeightRatio);
            int dx = (int)Math.Round(this.Helper.Dx * this._heightWidthRatio);
            if (this.Helper.Dx >= dy)
                dx = this.Helper.Dy;
            else if (this.Helper.Dy >= dx)
                dy = this.Helper.Dx;

            int left = (int)this._initialDesiredSize.Left + dy;
            int top = (int)this._initialDesiredSize.Top + dx;
            int originalWidth = (int)this._initialDesiredSize.Right - left, desiredWidth = originalWidth;
            int originalHeight = (int)this._initialDesiredSize.Bottom - top, desiredHeight = originalHeight;
            // Below a minimum the size is rebuilt from the ratio, truncated rather than rounded
            // (minimum width 50 on 200 by 100 gives height 25), and the corner moves so the
            // bottom-right stays fixed; the height check can override the width check.
            if (desiredWidth < this.Metadata.MinWidth)
            {
                desiredWidth = this.Metadata.MinWidth;
                desiredHeight = (int)(this._heightWidthRatio * desiredWidth);
                top = (int)(this._initialDesiredSize.Top + (this._initialDesiredSize.Height - desiredHeight));
                left = (int)(this._initialDesiredSize.Left + (this._initialDesiredSize.Width - desiredWidth));
            }

            if (desiredHeight < this.Metadata.MinHeight)
            {
                desiredHeight = this.Metadata.MinHeight;
                desiredWidth = (int)(this._widthHeightRatio * desiredHeight);
                top = (int)(this._initialDesiredSize.Top + (this._initialDesiredSize.Height - desiredHeight));
                left = (int)(this._initialDesiredSize.Left + (this._initialDesiredSize.Width - desiredWidth));
            }

            // The base is the peer's current bounds rather than NewBounds, and the result is
            // applied at once.
            var oldBounds = this.GetBounds();
            this.SetResizedBounds(oldBounds, left, top, desiredWidth, desiredHeight, true);
        }

        /// <summary>
        /// Anchors the left edge and the bottom. 200 by 100 with Dx 30 and Dy -10 gives dy 20 and
        /// dx -15; since 30 &gt;= 20 dy becomes 30, so top -15 and size 230 by 115.
        /// </summary>
        private void ProportionalResizeTopRight()
        {
            this.UpdateAutoSizeWhenResizing(true, true);

            int dy = (int)Math.Round(-this.Helper.Dy * this._widthHeightRatio);
            int dx = (int)Math.Round(-this.Helper.Dx * this._heightWidthRatio);
            if (this.Helper.Dx >= dy)
                dy = this.Helper.Dx;
            else if (this.Helper.Dy <= dx)
                dx = this.Helper.Dy;

            int left = (int)this._initialDesiredSize.Left;
            int top = (int)this._initialDesiredSize.Top + dx;
            int originalWidth = (int)this._initialDesiredSize.Width + dy, desiredWidth = originalWidth;
            int originalHeight = (int)this._initialDesiredSize.Bottom - top, desiredHeight = originalHeight;
            if (desiredWidth < this.Metadata.MinWidth)
            {
                desiredWidth = this.Metadata.MinWidth;
                desiredHeight = (int)(this._heightWidthRatio * desiredWidth);
                top = (int)(this._initialDesiredSize.Top + (this._initialDesiredSize.Height - desiredHeight));
            }

            if (desiredHeight < this.Metadata.MinHeight)
            {
                desiredHeight = this.Metadata.MinHeight;
                desiredWidth = (int)(this._widthHeightRatio * desiredHeight);
                top = (int)(this._initialDesiredSize.Top + (this._initialDesiredSize.Height - desiredHeight));
            }

            var oldBounds = this.GetBounds();
            this.SetResizedBounds(oldBounds, left, top, desiredWidth, desiredHeight, true);
        }

        /// <summary>
        /// Anchors the right edge and the top. 200 by 100 with Dx -30 and Dy 10 gives dy -20 and dx
        /// 15; since -30 &lt;= -20 dy becomes -30, so left -30 and size 230 by 115.
        /// </summary>
        private void ProportionalResizeBottomLeft()
        {
            this.UpdateAutoSizeWhenResizing(true, true);

            int dy = (int)Math.Round(-this.Helper.Dy * this._widthHeightRatio);
            int dx = (int)Math.Round(-this.Helper.Dx * this._heightWidthRatio);
            if (this.Helper.Dx <= dy)
                dy = this.Helper.Dx;
            else if (this.Helper.Dy >= dx)
                dx = this.Helper.Dy;

            int left = (int)this._initialDesiredSize.Left + dy;
            int top = (int)this._initialDesiredSize.Top;
            int originalWidth = (int)this._initialDesiredSize.Right - left, desiredWidth = originalWidth;
            int originalHeight = (int)this._initialDesiredSize.Height + dx, desiredHeight = originalHeight;

            if (desiredWidth < this.Metadata.MinWidth)
            {
                desiredWidth = this.Metadata.MinWidth;
                desiredHeight = (int)(this._heightWidthRatio * desiredWidth);
                left = (int)(this._initialDesiredSize.Left + (this._initialDesiredSize.Width - desiredWidth));
            }

            if (desiredHeight < this.Metadata.MinHeight)
            {
                desiredHeight = this.Metadata.MinHeight;
                desiredWidth = (int)(this._widthHeightRatio * desiredHeight);
                left = (int)(this._initialDesiredSize.Left + (this._initialDesiredSize.Width - desiredWidth));
            }

            var oldBounds = this.GetBounds();
            this.SetResizedBounds(oldBounds, left, top, desiredWidth, desiredHeight, true);
        }

        /// <summary>
        /// Anchors the top-left corner, so only the size changes; the local named dy receives the
        /// adjusted width delta and dx the adjusted height delta.
        /// </summary>
        private void ProportionalResizeBottomRight()
        {
            this.UpdateAutoSizeWhenResizing(true, true);

            int dy;
            int dx;
            this.CalculateProportionalDeltasForBottomRightResize(this.Helper.Dx, this.Helper.Dy, out dy, out dx);

            int left = (int)this._initialDesiredSize.Left;
            int top = (int)this._initialDesiredSize.Top;
            int originalWidth = (int)this._initialDesiredSize.Width + dy, desiredWidth = originalWidth;
            int originalHeight = (int)this._initialDesiredSize.Height + dx, desiredHeight = originalHeight;

            if (desiredWidth < this.Metadata.MinWidth)
            {
                desiredWidth = this.Metadata.MinWidth;
                desiredHeight = (int)(this._heightWidthRatio * desiredWidth);
            }

            if (desiredHeight < this.Metadata.MinHeight)
            {
                desiredHeight = this.Metadata.MinHeight;
                desiredWidth = (int)(this._widthHeightRatio * desiredHeight);
            }

            var oldBounds = this.GetBounds();
            this.SetResizedBounds(oldBounds, left, top, desiredWidth, desiredHeight, true);
        }
        #endregion Resizing
        #endregion
    }
}
