/*
 * Runs one model object through an interactive move or resize, turning the helper's drag deltas
 * (Dx, Dy) into new Bounds that are pushed through the model's IResizePeer. The constructor
 * snapshots the starting bounds, and a starting rect that uses the visual's actual size for
 * auto-sized dimensions; that rect's width/height ratios drive the proportional corner resizes. A
 * corner resize either goes proportional or runs one edge with setBounds false and then the other
 * with setBounds true, so only the second call writes through the peer, after reading the first
 * result from NewBounds. Edges are measured from the initial bounds, not the current ones, so Dx
 * and Dy are treated as totals since the drag began.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Tasks
{
	public class InteractiveOperationElement : IInteractiveOperationElement, IInteractiveSnapElement
	{
		/// <summary>
		/// Bounds captured at construction and the base for every move and edge resize.
		/// UpdateAutoSizeWhenResizing may replace them with measured fixed sizes.
		/// </summary>
		private Bounds _initialBounds;

		private IDesignMetadata _metadataManager;

		private FrameworkElement _visual;

		private DataObject _model;

		private DataObject _modelParent;

		/// <summary>
		/// Last computed target bounds. The second edge of a corner resize starts from this value,
		/// so it keeps the first edge's result.
		/// </summary>
		private Bounds _newBounds;

		private HashSet<DataObject> _affectedModels;

		private readonly IResizePeer _resizePeer;

		/// <summary>
		/// Record which axes have already passed through UpdateAutoSizeWhenResizing, so the
		/// auto-size rewrite happens at most once per axis during an operation.
		/// </summary>
		private bool _hasBeenHorizontallyResized;

		private bool _hasBeenVerticallyResized;

		private readonly ICollection<DataObject> _participantElements;

		private bool _parentParticipatesInOperation;

		private bool _parentParticipatesInOperationLoaded;

		/// <summary>
		/// Built lazily from _participantElements; the collection is reused directly when it is
		/// already an ISet, otherwise it is copied into a HashSet.
		/// </summary>
		private ISet<DataObject> _participantElementsSet;

		/// <summary>
		/// Starting rect whose size comes from GetResizeWidth/GetResizeHeight, so an auto-sized
		/// element uses its rendered size. The proportional resizes anchor their fixed corner to
		/// this rect.
		/// </summary>
		private readonly Rect _initialDesiredSize;

		/// <summary>
		/// For a 200x100 start, _widthHeightRatio is 2 and _heightWidthRatio is 0.5.
		/// </summary>
		private readonly double _widthHeightRatio;

		private readonly double _heightWidthRatio;

		private readonly bool _preserveProportionsAlways;

		/// <summary>
		/// Source of the model's current bounds; it defaults to BoundsHelper.GetBounds when the
		/// constructor gets null.
		/// </summary>
		private readonly Func<DataObject, Bounds> _getBounds;

		public bool EnableSnapping => Helper.EnableSnapping;

		public InteractiveOperation Operation => Helper.OperationType;

		/// <summary>
		/// Created on first access and seeded with only this element's Model.
		/// </summary>
		public HashSet<DataObject> AffectedModels => this._affectedModels ?? (this._affectedModels = new HashSet<DataObject>
		{
			Model
		});

		public Point CurrentMousePosition => Helper.CurrentMousePosition;

		public Bounds NewBounds
		{
			get
			{
				return this._newBounds;
			}
			set
			{
				this._newBounds = value;
			}
		}

		public DataObject Model => this._model;

		public DataObject ModelParent => this._modelParent;

		public bool ParentParticipatesInOperation
		{
			get
			{
				// Computed once and then cached; later changes to the participant collection are
				// not seen.
				if (!this._parentParticipatesInOperationLoaded)
				{
					this._parentParticipatesInOperationLoaded = true;
					if (this._participantElementsSet == null)
					{
						this._participantElementsSet = (this._participantElements as ISet<DataObject>) ?? new HashSet<DataObject>(this._participantElements);
					}
					this._parentParticipatesInOperation = this.Helper.ParentParticipatesInOperation(Model, this._participantElementsSet);
				}
				return this._parentParticipatesInOperation;
			}
		}

		protected IDesignMetadata MetadataManager
		{
			get
			{
				return this._metadataManager;
			}
			set
			{
				this._metadataManager = value;
			}
		}

		protected IDesignMetadata Metadata => MetadataManager;

		/// <summary>
		/// Resolved once through Services.ToVisual and cast directly to FrameworkElement.
		/// </summary>
		protected FrameworkElement Visual => this._visual ?? (this._visual = (FrameworkElement)Services.ToVisual(Model));

		protected InteractiveOperationHelper Helper
		{
			get;
			private set;
		}

		protected DesignerServices Services
		{
			get;
			private set;
		}

		protected Bounds InitialBounds => this._initialBounds;

		protected bool Proportional
		{
			// Uses an equality test, so Shift alone turns proportional mode on, but Shift combined
			// with another modifier does not, unless proportions are always preserved.
			get
			{
				if (!this._preserveProportionsAlways)
				{
					return Keyboard.Modifiers == ModifierKeys.Shift;
				}
				return true;
			}
		}

		public event EventHandler BeforeBoundsUpdate;

		/// <summary>
		/// Assignment order matters: _getBounds must exist before _initialBounds is read, and
		/// _initialBounds, Services and Model must be set before GetResizeWidth/GetResizeHeight
		/// run, because those may create the Visual.
		/// </summary>
		public InteractiveOperationElement(DataObject model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements, bool preserveProportionsAlways = false, Func<DataObject, Bounds> getBounds = null)
		{
			this._model = model;
			Services = services;
			Helper = helper;
			this._modelParent = services.GetParent(model);
			this._metadataManager = Services.ControlDesignServices.GetMetadata(model);
			this._resizePeer = Services.AdapterService.Require<IResizePeer>(Model);
			this._participantElements = participantElements;
			this._getBounds = getBounds ?? new Func<DataObject, Bounds>(BoundsHelper.GetBounds);
			this._initialBounds = this._getBounds(model);
			this._preserveProportionsAlways = preserveProportionsAlways;
			this._initialDesiredSize = new Rect(this._initialBounds.Left, this._initialBounds.Top, GetResizeWidth(), GetResizeHeight());
			this._widthHeightRatio = this._initialDesiredSize.Width / this._initialDesiredSize.Height;
			this._heightWidthRatio = this._initialDesiredSize.Height / this._initialDesiredSize.Width;
		}

		/// <summary>
		/// Clamps the requested size to the min/max carried by oldBounds (for example, width 5 with
		/// MinWidth 10 becomes 10) and always stores the result in NewBounds. BeforeBoundsUpdate is
		/// raised and the peer is updated only when setBounds is true.
		/// </summary>
		public virtual void SetResizedBounds(Bounds oldBounds, int x, int y, int width, int height, bool setBounds)
		{
			if (width < oldBounds.MinWidth)
			{
				width = oldBounds.MinWidth;
			}
			else if (width > oldBounds.MaxWidth)
			{
				width = oldBounds.MaxWidth;
			}
			if (height < oldBounds.MinHeight)
			{
				height = oldBounds.MinHeight;
			}
			else if (height > oldBounds.MaxHeight)
			{
				height = oldBounds.MaxHeight;
			}
			NewBounds = oldBounds.Resize(x, y, width, height);
			if (setBounds)
			{
				RaiseBeforeBoundsUpdate();
				_resizePeer.Resize(oldBounds, NewBounds);
			}
		}

		public virtual void Move()
		{
			InternalMove(raiseBeforeBoundsChanged: true, Helper.Dx, Helper.Dy);
		}

		/// <summary>
		/// The non-proportional corner path prepares auto-size for both axes once, then lets the
		/// vertical edge compute NewBounds without committing it. The horizontal edge then builds
		/// on NewBounds and commits through the peer.
		/// </summary>
		public virtual void ResizeTopLeft()
		{
			if (Proportional)
			{
				ProportionalResizeTopLeft();
				return;
			}
			UpdateAutoSizeWhenResizing(CanResizeX(), CanResizeY());
			ResizeTop(setBounds: false, alreadyResized: true);
			ResizeLeft(setBounds: true, alreadyResized: true);
		}

		public virtual void ResizeTopRight()
		{
			if (Proportional)
			{
				ProportionalResizeTopRight();
				return;
			}
			UpdateAutoSizeWhenResizing(CanResizeX(), CanResizeY());
			ResizeTop(setBounds: false, alreadyResized: true);
			ResizeRight(setBounds: true, alreadyResized: true);
		}

		public virtual void ResizeBottomLeft()
		{
			if (Proportional)
			{
				ProportionalResizeBottomLeft();
				return;
			}
			UpdateAutoSizeWhenResizing(CanResizeX(), CanResizeY());
			ResizeBottom(setBounds: false, alreadyResized: true);
			ResizeLeft(setBounds: true, alreadyResized: true);
		}

		public virtual void ResizeBottomRight()
		{
			if (Proportional)
			{
				ProportionalResizeBottomRight();
				return;
			}
			UpdateAutoSizeWhenResizing(CanResizeX(), CanResizeY());
			ResizeBottom(setBounds: false, alreadyResized: true);
			ResizeRight(setBounds: true, alreadyResized: true);
		}

		/// <summary>
		/// Single-edge resizes prepare auto-size for their own axis and commit immediately.
		/// </summary>
		public virtual void ResizeBottom()
		{
			ResizeBottom(setBounds: true, alreadyResized: false);
		}

		public virtual void ResizeTop()
		{
			ResizeTop(setBounds: true, alreadyResized: false);
		}

		public virtual void ResizeLeft()
		{
			ResizeLeft(setBounds: true, alreadyResized: false);
		}

		public virtual void ResizeRight()
		{
			ResizeRight(setBounds: true, alreadyResized: false);
		}

		protected Bounds GetBounds()
		{
			return _getBounds(Model);
		}

		protected virtual bool CanResizeY()
		{
			// An axis that metadata does not allow is still treated as resizable when the element
			// supports only proportional resizing.
			if ((MetadataManager.ResizeDirection & DesignResizeDirections.Vertical) == 0)
			{
				return MetadataManager.OnlyProportionalResizeSupported;
			}
			return true;
		}

		protected virtual bool CanResizeX()
		{
			if ((MetadataManager.ResizeDirection & DesignResizeDirections.Horizontal) == 0)
			{
				return MetadataManager.OnlyProportionalResizeSupported;
			}
			return true;
		}

		protected bool CanMove()
		{
			// A movable element is still held in place while its parent takes part in the
			// operation.
			if (MetadataManager.IsMovable)
			{
				return !ParentParticipatesInOperation;
			}
			return false;
		}

		protected int GetResizeWidth()
		{
			// For an auto-width element the rendered ActualWidth is used, truncated to int, so the
			// resize starts from the size on screen rather than from the stored width.
			if (this._initialBounds.AutoWidth && Visual != null)
			{
				return (int)Visual.ActualWidth;
			}
			return this._initialBounds.Width;
		}

		protected int GetResizeHeight()
		{
			if (this._initialBounds.AutoHeight && Visual != null)
			{
				return (int)Visual.ActualHeight;
			}
			return this._initialBounds.Height;
		}

		/// <summary>
		/// On the first resize along an axis this replaces _initialBounds with measured sizes and
		/// writes them through the peer. When metadata says auto-size must be removed on both
		/// dimensions, both axes are forced on.
		/// </summary>
		protected void UpdateAutoSizeWhenResizing(bool horizontal, bool vertical)
		{
			if (MetadataManager.ResizeShouldRemoveAutoSizeOnBothDimensions)
			{
				horizontal = (vertical = true);
			}
			if ((!this._hasBeenHorizontallyResized && this._initialBounds.AutoHeight && vertical) || (!this._hasBeenVerticallyResized && this._initialBounds.AutoWidth && horizontal))
			{
				// The last two arguments ask to keep auto-size only on a dimension that is auto
				// and is not being resized now.
				this._initialBounds = this._initialBounds.ResizeTo(GetResizeWidth(), GetResizeHeight(), !horizontal && this._initialBounds.AutoWidth, !vertical && this._initialBounds.AutoHeight);
				// Old and new bounds are identical here, so the peer only applies the measured
				// fixed sizes before the actual edge movement.
				this._resizePeer.Resize(this._initialBounds, this._initialBounds);
			}
			this._hasBeenHorizontallyResized |= horizontal;
			this._hasBeenVerticallyResized |= vertical;
		}

		protected void RaiseBeforeBoundsUpdate()
		{
			this.BeforeBoundsUpdate?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Offsets are added to the initial position, so repeated calls during a drag do not
		/// accumulate. The peer receives the current bounds as the old value.
		/// </summary>
		protected void InternalMove(bool raiseBeforeBoundsChanged, int dX, int dY)
		{
			if (!CanMove())
			{
				return;
			}
			Bounds bounds = GetBounds();
			// Holding Shift locks the move to the dominant axis. For example, dX 30 and dY -10
			// move only horizontally; equal magnitudes move only vertically.
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
			{
				if (Math.Abs(dX) > Math.Abs(dY))
				{
					NewBounds = bounds.MoveTo(this._initialBounds.Left + dX, this._initialBounds.Top);
				}
				else
				{
					NewBounds = bounds.MoveTo(this._initialBounds.Left, this._initialBounds.Top + dY);
				}
			}
			else
			{
				NewBounds = bounds.MoveTo(this._initialBounds.Left + dX, this._initialBounds.Top + dY);
			}
			if (raiseBeforeBoundsChanged)
			{
				RaiseBeforeBoundsUpdate();
			}
			_resizePeer.Resize(bounds, NewBounds);
		}

		/// <summary>
		/// Each delta is derived from the other through the start ratio, and the larger drag wins.
		/// For 200x100 with dx 40 and dy 10, this gives adjustedDx 20 and adjustedDy 20; since dx
		/// exceeds 20 it stays 40, so the result is (40, 20) and the size becomes 240x120. With dx
		/// 10 and dy 30 the result is (60, 30).
		/// </summary>
		protected void CalculateProportionalDeltasForBottomRightResize(int dx, int dy, out int adjustedDx, out int adjustedDy)
		{
			adjustedDx = (int)Math.Round((double)dy * this._widthHeightRatio);
			adjustedDy = (int)Math.Round((double)dx * this._heightWidthRatio);
			if (dx > adjustedDx)
			{
				if (dy <= adjustedDy)
				{
					adjustedDx = dx;
				}
			}
			else
			{
				adjustedDy = dy;
			}
		}

		private void ResizeBottom(bool setBounds, bool alreadyResized)
		{
			if (!CanResizeY())
			{
				return;
			}
			if (!alreadyResized)
			{
				UpdateAutoSizeWhenResizing(horizontal: false, vertical: true);
			}
			// Example: height 100 with Dy 20 gives 120. With Dy -95 and MinHeight 10, the result
			// is clamped to 10. The top stays at the initial top.
			int num = GetResizeHeight() + Helper.Dy;
			if (num < Metadata.MinHeight)
			{
				num = Metadata.MinHeight;
			}
			Bounds bounds = NewBounds ?? GetBounds();
			// When only computing the first half of a corner, an unchanged height skips the call,
			// so NewBounds keeps its previous value.
			if (setBounds || bounds.Height != num)
			{
				SetResizedBounds(bounds, bounds.Left, _initialBounds.Top, bounds.Width, num, setBounds);
			}
		}

		private void ResizeTop(bool setBounds, bool alreadyResized)
		{
			// Moving the top edge changes the element's position, so it also requires CanMove.
			if (!CanResizeY() || !CanMove())
			{
				return;
			}
			if (!alreadyResized)
			{
				UpdateAutoSizeWhenResizing(horizontal: false, vertical: true);
			}
			int num = GetResizeHeight() - Helper.Dy;
			int top;
			// Below the minimum, the top is pinned so the bottom edge stays put. For example, top
			// 50, height 100, Dy 95 and MinHeight 10 give height 10 and top 140, which keeps the
			// bottom at 150.
			if (num < Metadata.MinHeight)
			{
				num = Metadata.MinHeight;
				top = _initialBounds.Top + (_initialBounds.Height - Metadata.MinHeight);
			}
			else
			{
				top = _initialBounds.Top + Helper.Dy;
			}
			Bounds bounds = NewBounds ?? GetBounds();
			SetResizedBounds(bounds, bounds.Left, top, bounds.Width, num, setBounds);
		}

		private void ResizeLeft(bool setBounds, bool alreadyResized)
		{
			if (!CanResizeX() || !CanMove())
			{
				return;
			}
			if (!alreadyResized)
			{
				UpdateAutoSizeWhenResizing(horizontal: true, vertical: false);
			}
			// Height and top come from NewBounds, so after ResizeTop or ResizeBottom in a corner
			// resize the vertical result survives.
			Bounds bounds = NewBounds ?? GetBounds();
			int height = bounds.Height;
			int num = GetResizeWidth() - Helper.Dx;
			int left;
			int top = bounds.Top;
			// As in ResizeTop, clamping to MinWidth pins the right edge of the initial bounds.
			if (num < Metadata.MinWidth)
			{
				num = Metadata.MinWidth;
				left = _initialBounds.Left + (_initialBounds.Width - Metadata.MinWidth);
			}
			else
			{
				left = _initialBounds.Left + Helper.Dx;
			}
			SetResizedBounds(bounds, left, top, num, height, setBounds);
		}

		private void ResizeRight(bool setBounds, bool alreadyResized)
		{
			if (!CanResizeX())
			{
				return;
			}
			if (!alreadyResized)
			{
				UpdateAutoSizeWhenResizing(horizontal: true, vertical: false);
			}
			// Left stays at the initial left; only the width follows Dx, with a floor of
			// MetadataManager MinWidth.
			int num = GetResizeWidth() + Helper.Dx;
			if (num < Metadata.MinWidth)
			{
				num = Metadata.MinWidth;
			}
			Bounds bounds = NewBounds ?? GetBounds();
			if (setBounds || num != bounds.Width)
			{
				SetResizedBounds(bounds, _initialBounds.Left, bounds.Top, num, bounds.Height, setBounds);
			}
		}

		/// <summary>
		/// Pins the bottom-right corner of the start rect. Example for 200x100 at (0,0) with Dx 20
		/// and Dy 20: the Dy-derived x shift is 40 and the Dx-derived y shift is 10. Dx is below
		/// 40, so the x shift becomes 20 and the y shift stays 10, giving left 20, top 10 and size
		/// 180x90.
		/// </summary>
		private void ProportionalResizeTopLeft()
		{
			UpdateAutoSizeWhenResizing(horizontal: true, vertical: true);
			int num = (int)Math.Round((double)Helper.Dy * this._widthHeightRatio);
			int num2 = (int)Math.Round((double)Helper.Dx * this._heightWidthRatio);
			if (Helper.Dx >= num)
			{
				num2 = Helper.Dy;
			}
			else if (Helper.Dy >= num2)
			{
				num = Helper.Dx;
			}
			int left = (int)this._initialDesiredSize.Left + num;
			int top = (int)this._initialDesiredSize.Top + num2;
			int num3 = (int)this._initialDesiredSize.Right - left;
			int num4 = (int)this._initialDesiredSize.Bottom - top;
			// Each min clamp rebuilds the other dimension from the start ratio and moves left/top,
			// so the bottom-right corner stays fixed. The height check runs last and can override
			// the width clamp.
			if (num3 < Metadata.MinWidth)
			{
				num3 = Metadata.MinWidth;
				num4 = (int)(this._heightWidthRatio * (double)num3);
				top = (int)(this._initialDesiredSize.Top + (this._initialDesiredSize.Height - (double)num4));
				left = (int)(this._initialDesiredSize.Left + (this._initialDesiredSize.Width - (double)num3));
			}
			if (num4 < Metadata.MinHeight)
			{
				num4 = Metadata.MinHeight;
				num3 = (int)(this._widthHeightRatio * (double)num4);
				top = (int)(this._initialDesiredSize.Top + (this._initialDesiredSize.Height - (double)num4));
				left = (int)(this._initialDesiredSize.Left + (this._initialDesiredSize.Width - (double)num3));
			}
			Bounds bounds = GetBounds();
			SetResizedBounds(bounds, left, top, num3, num4, setBounds: true);
		}

		/// <summary>
		/// Pins the bottom-left corner, so left is fixed and only top and width move. Example for
		/// 200x100 with Dx 40 and Dy -10: the candidate shifts are 20 and -20. Dx is at least 20,
		/// so the width grows by 40 and the top rises by 20, giving 240x120.
		/// </summary>
		private void ProportionalResizeTopRight()
		{
			UpdateAutoSizeWhenResizing(horizontal: true, vertical: true);
			int num = (int)Math.Round((0.0 - (double)Helper.Dy) * this._widthHeightRatio);
			int num2 = (int)Math.Round((0.0 - (double)Helper.Dx) * this._heightWidthRatio);
			if (Helper.Dx >= num)
			{
				num = Helper.Dx;
			}
			else if (Helper.Dy <= num2)
			{
				num2 = Helper.Dy;
			}
			int left = (int)this._initialDesiredSize.Left;
			int top = (int)this._initialDesiredSize.Top + num2;
			int num3 = (int)this._initialDesiredSize.Width + num;
			int num4 = (int)this._initialDesiredSize.Bottom - top;
			if (num3 < Metadata.MinWidth)
			{
				num3 = Metadata.MinWidth;
				num4 = (int)(this._heightWidthRatio * (double)num3);
				top = (int)(this._initialDesiredSize.Top + (this._initialDesiredSize.Height - (double)num4));
			}
			if (num4 < Metadata.MinHeight)
			{
				num4 = Metadata.MinHeight;
				num3 = (int)(this._widthHeightRatio * (double)num4);
				top = (int)(this._initialDesiredSize.Top + (this._initialDesiredSize.Height - (double)num4));
			}
			Bounds bounds = GetBounds();
			SetResizedBounds(bounds, left, top, num3, num4, setBounds: true);
		}

		/// <summary>
		/// Pins the top-right corner, so top is fixed and left moves. Example for 200x100 with Dx
		/// -40 and Dy 10: the candidates are -20 and 20. Dx is at most -20, so left becomes -40 and
		/// the size becomes 240x120.
		/// </summary>
		private void ProportionalResizeBottomLeft()
		{
			UpdateAutoSizeWhenResizing(horizontal: true, vertical: true);
			int num = (int)Math.Round((0.0 - (double)Helper.Dy) * this._widthHeightRatio);
			int num2 = (int)Math.Round((0.0 - (double)Helper.Dx) * this._heightWidthRatio);
			if (Helper.Dx <= num)
			{
				num = Helper.Dx;
			}
			else if (Helper.Dy >= num2)
			{
				num2 = Helper.Dy;
			}
			int num3 = (int)this._initialDesiredSize.Left + num;
			int top = (int)this._initialDesiredSize.Top;
			int num4 = (int)this._initialDesiredSize.Right - num3;
			int num5 = (int)this._initialDesiredSize.Height + num2;
			if (num4 < Metadata.MinWidth)
			{
				num4 = Metadata.MinWidth;
				num5 = (int)(this._heightWidthRatio * (double)num4);
				num3 = (int)(this._initialDesiredSize.Left + (this._initialDesiredSize.Width - (double)num4));
			}
			if (num5 < Metadata.MinHeight)
			{
				num5 = Metadata.MinHeight;
				num4 = (int)(this._widthHeightRatio * (double)num5);
				num3 = (int)(this._initialDesiredSize.Left + (this._initialDesiredSize.Width - (double)num4));
			}
			Bounds bounds = GetBounds();
			SetResizedBounds(bounds, num3, top, num4, num5, setBounds: true);
		}

		/// <summary>
		/// Pins the top-left corner; only the size changes, using the deltas balanced by
		/// CalculateProportionalDeltasForBottomRightResize and then clamped to the minimums with
		/// the start ratio.
		/// </summary>
		private void ProportionalResizeBottomRight()
		{
			UpdateAutoSizeWhenResizing(horizontal: true, vertical: true);
			CalculateProportionalDeltasForBottomRightResize(Helper.Dx, Helper.Dy, out int adjustedDx, out int adjustedDy);
			int left = (int)this._initialDesiredSize.Left;
			int top = (int)this._initialDesiredSize.Top;
			int num = (int)this._initialDesiredSize.Width + adjustedDx;
			int num2 = (int)this._initialDesiredSize.Height + adjustedDy;
			if (num < Metadata.MinWidth)
			{
				num = Metadata.MinWidth;
				num2 = (int)(this._heightWidthRatio * (double)num);
			}
			if (num2 < Metadata.MinHeight)
			{
				num2 = Metadata.MinHeight;
				num = (int)(this._widthHeightRatio * (double)num2);
			}
			Bounds bounds = GetBounds();
			SetResizedBounds(bounds, left, top, num, num2, setBounds: true);
		}
	}
}
