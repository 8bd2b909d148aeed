/*
 * Wraps an inner selection service, forwarding selection queries and changes to it, and adds a
 * bounding rectangle around the selected models plus one sub-selected element inside the selected
 * control. When the selection changes, each added model is registered with the change-notification
 * service so that later layout updates reach UpdateRelativeProperties. That method only marks the
 * bounds as changed or stale. The pending work is done in OnNotificationFinished, which rebuilds
 * the rectangle if needed and raises BoundsChanged and then BoundsChangeCompleted. The
 * sub-selection is kept in step with the control-design service's active cell in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using System.Windows;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.Documents.Services {
	public class ExtendedSelectionServices : IExtendedSelectionServices, Designers.Services.ISelectionServices, Designers.Services.IReportableElement {
		private static readonly Infragistics.UX.Logging.ILog _Log = Infragistics.UX.Logging.LogFactory.GetLogger(typeof(Infragistics.Prototypes.Documents.Services.ExtendedSelectionServices));
		private readonly DesignerServices _services;
		private readonly ISelectionServices _selectionServices;
		/// <summary>
		/// Union of the selected models' bounds, grown in place by IncludeBounds and rebuilt by
		/// GetSelectionBoundingBox when a removal or shrink may have made it too large.
		/// </summary>
		private Rect _currentBounds;
		/// <summary>
		/// Zero-size rectangle at the origin; a model or selection reporting exactly these bounds
		/// forces a full recalculation on the next notification pass.
		/// </summary>
		private readonly Rect _defaultRectangle = new Rect(0, 0, 0, 0);
		/// <summary>
		/// Guards against subscribing OnNotificationFinished more than once; it is true only while
		/// the selection is non-empty.
		/// </summary>
		private bool _subscribedToNotifyFinished;
		/// <summary>
		/// Both flags are set by UpdateRelativeProperties during a notification pass and read by
		/// OnNotificationFinished at its end.
		/// </summary>
		private bool _recalculateBounds;
		private bool _boundsChanged;
		private DataObject _subSelection;

        public ExtendedSelectionServices(DesignerServices services, ISelectionServices selectionServices) {
			this._services = services;
			this._selectionServices = selectionServices;
			// Subscribed for the object's lifetime so that registration and bounds tracking follow
			// every selection change.
			this._selectionServices.SelectionChanged += this.OnSelectionChanged;
			this._currentBounds = Rect.Empty;
			this._services.ControlDesignServices.CellChanged += this.ControlDesignCellChanged;
		}

        public DataObject SubSelection {
			get {
				return this._subSelection;
			}
			// Routed through UpdateInnerSelection with propagation on, so setting the property
			// also activates or deactivates the cell in ControlDesignServices.
			private set {
				this.UpdateInnerSelection(value, true);
			}
		}

        public HashSet<DataObject> Selection {
            get { return this._selectionServices.Selection; }
        }

        public Rect Bounds {
			get {
				return this._currentBounds;
			}
		}

        public bool IsSelectionEmpty {
            get { return this._selectionServices.IsSelectionEmpty; }
        }

        public bool IsMultipleSelection {
            get { return this._selectionServices.IsMultipleSelection; }
        }

        public bool IsSingleSelection {
            get { return this._selectionServices.IsSingleSelection; }
        }

        public bool IsSelected(DataObject model) {
			return this._selectionServices.IsSelected(model);
		}

        public bool IsSelectedOrSubselected(DataObject model) {
			// Compares by reference, so only the exact sub-selected instance counts, besides the
			// selected models themselves.
			return (object)this._subSelection == (object)model || this.IsSelected(model);
		}

        public void ClearSubSelection() {
			this.SubSelection = null;
		}

        public void SetSubselectionWhenOwnerIsSelected(DataObject subElement) {
			this.SubSelection = subElement;
		}

        public void Select(DataObject model) {
			this._selectionServices.Select(model);
		}

        public void Select(IEnumerable<DataObject> models) {
			this._selectionServices.Select(models);
		}

        public void Unselect(DataObject model) {
			this._selectionServices.Unselect(model);
		}

        public void Unselect(IEnumerable<DataObject> models) {
			this._selectionServices.Unselect(models);
		}

        public void SelectOnly(DataObject model) {
			this._selectionServices.SelectOnly(model);
		}

        public void SelectOnly(IEnumerable<DataObject> newSelection) {
			this._selectionServices.SelectOnly(newSelection);
		}

        public bool UnselectAll() {
            return this._selectionServices.UnselectAll();
        }

		public event EventHandler<System.EventArgs> BoundsChanged;

		public event EventHandler<System.EventArgs> BoundsChangeCompleted;

		/// <summary>
		/// Handlers are attached directly to the inner service's event, so they are raised by it
		/// alongside this class's own OnSelectionChanged handler.
		/// </summary>
		public event EventHandler<Designers.Services.SelectionChangedEventArgs> SelectionChanged {
			add {
				this._selectionServices.SelectionChanged += value;
			}
			remove {
				this._selectionServices.SelectionChanged -= value;
			}
		}

		public event EventHandler<SubSelectionChangedEventArgs> SubSelectionChanged;

		#region IReportableElement Members
		/// <summary>
		/// Called for each registered (selected) model when its layout changes. A bounds result
		/// that ExcludeBounds accepts means the rectangle may need to shrink, so a full recompute
		/// is flagged. Otherwise, bounds outside the current rectangle just extend it.
		/// </summary>
		void Designers.Services.IReportableElement.UpdateRelativeProperties(DataObject model, FrameworkElement visual) {
			Rect bounds;
			Rect boundsIncludingMargins;
			this._services.Tree.GetBounds(model, out bounds, out boundsIncludingMargins);
			// A model or current rectangle of exactly (0,0,0,0) cannot be trusted for incremental
			// updates, so a rebuild is requested even if nothing else changes.
			if (bounds == _defaultRectangle || _currentBounds == _defaultRectangle)
				_recalculateBounds = true;
			if (ExcludeBounds(bounds)) {
				_recalculateBounds = true;
				_boundsChanged = true;
				return;
			}
			if (IncludeBounds(boundsIncludingMargins))
				_boundsChanged = true;
		}

		void Designers.Services.IReportableElement.ElementUnloaded(DataObject model, FrameworkElement visual) {
		}
		#endregion

		private void OnSelectionChanged(object sender, Designers.Services.SelectionChangedEventArgs e) {
			bool bResizeRect = false;
			bool bBoundsChanged = false;
			foreach (DataObject model in e.AddedItems) {
				this._services.NotifyChangesServices.RegisterElement(model, this);
				// Added models can only grow the rectangle, so they are merged incrementally; the
				// short-circuit skips IncludeBounds once a change is already known.
				bBoundsChanged = bBoundsChanged || IncludeBounds( _services.Tree.GetBounds(model) );
			}
			foreach (DataObject olMmodel in e.RemovedItems) {
				this._services.NotifyChangesServices.UnregisterElement(olMmodel, this);
				// Removed models may have defined an edge of the rectangle, so they trigger a full
				// rebuild below instead of an incremental update.
				bResizeRect = bResizeRect || ExcludeBounds( _services.Tree.GetBounds(olMmodel) );
			}
			if (this.IsSelectionEmpty) {
				if (this._subscribedToNotifyFinished) {
					this._services.NotifyChangesServices.NotificationFinished -= this.OnNotificationFinished;
					_subscribedToNotifyFinished = false;
				}
			}
			else if (!_subscribedToNotifyFinished) {
				this._services.NotifyChangesServices.NotificationFinished += this.OnNotificationFinished;
				_subscribedToNotifyFinished = true;
			}
			if (bResizeRect) {
				this._currentBounds = this.GetSelectionBoundingBox();
				bBoundsChanged = true;
			}
			// The sub-selection survives only when exactly one model is selected and it is the
			// control owned by the active cell manager; in every other case it is cleared, which
			// also deactivates the cell.
			if (!IsSingleSelection || this._services.ControlDesignServices.CellManager == null || this._services.ControlDesignServices.CellManager.Control != this.Selection.Single()) {
				this.SubSelection = null;
			}

			if (bBoundsChanged)
				NotifyBoundsChanged();

		}

		/// <summary>
		/// Runs once a batch of change notifications has finished, applying what
		/// UpdateRelativeProperties recorded. Exceptions are logged rather than rethrown into the
		/// notification service.
		/// </summary>
		private void OnNotificationFinished(object sender, System.EventArgs e) {
			try {
				if (_boundsChanged) {
					if (_recalculateBounds) {
						_currentBounds = GetSelectionBoundingBox();
						_recalculateBounds = false;
					}
					NotifyBoundsChanged();
					NotifyBoundsChangeCompleted();
				}
			} catch (Exception ex) {
				_Log.Warn(ex, "Update selection bounds failed");
			}
		}

		/// <summary>
		/// Returns Rect.Empty for an empty selection or if any selected model has empty bounds.
		/// Example: rectangles (0,0,10,10) and (5,-2,10,4) give left 0, top -2, right 15, bottom
		/// 10, so the result is Rect(0,-2,15,12).
		/// </summary>
		private Rect GetSelectionBoundingBox() {
			double left = 0.0;
			double top = 0.0;
			double right = 0.0;
			double bottom = 0.0;
			bool isFirst = true;
			if (_selectionServices.IsSelectionEmpty)
				return Rect.Empty;
			foreach (DataObject model in _selectionServices.Selection) {
				Rect rect = _services.Tree.GetBounds(model);
				if (rect.IsEmpty)
					return Rect.Empty;
				if (isFirst) {
					left = rect.X;
					top = rect.Y;
					right = rect.Right;
					bottom = rect.Bottom;
					isFirst = false;
				} else {
					var fLeft = rect.Left;
					if (left > fLeft)
						left = fLeft;
					var fTop = rect.Top;
					if (top > rect.Top)
						top = fTop;
					var fRight = rect.Right;
					if (right < fRight)
						right = fRight;
					var fBottom = rect.Bottom;
					if (bottom < fBottom)
						bottom = fBottom;
				}
			}
			return new Rect(left, top, right - left, bottom - top);
		}


		/// <summary>
		/// True when the rectangle must be rebuilt: the model has no bounds, or
		/// PerimeterOverlapsWith reports a match against the current rectangle.
		/// </summary>
		private bool ExcludeBounds(Rect bounds) {
			if (bounds.IsEmpty || bounds.PerimeterOverlapsWith(_currentBounds))
				return true;
			return false;
		}

		/// <summary>
		/// Returns true only when the rectangle actually changed; an empty current rectangle is
		/// replaced rather than unioned, since Rect.Empty.Contains is false for everything.
		/// </summary>
		private bool IncludeBounds(Rect bounds) {
			if (bounds.IsEmpty == false && !_currentBounds.Contains(bounds)) {
				if (_currentBounds.IsEmpty)
					_currentBounds = bounds;
				else
					_currentBounds.Union(bounds);
				return true;
			}
			return false;
		}

		private void NotifyBoundsChangeCompleted() {
			if (this.BoundsChangeCompleted != null)
				this.BoundsChangeCompleted(this, System.EventArgs.Empty);
		}

		private void NotifyBoundsChanged() {
			if (this.BoundsChanged != null)
				this.BoundsChanged(this, System.EventArgs.Empty);
		}

        /// <summary>
        /// Mirrors cell changes made through ControlDesignServices; a null cell manager clears the
        /// sub-selection.
        /// </summary>
        private void ControlDesignCellChanged(object sender, EventArgsFor<ICellManager> e) {
            DataObject newSubSelection = e.Value != null ? e.Value.GetSelectedControl() : null;
			// Passing false keeps the change from being pushed back to ControlDesignServices,
			// which reported it.
			UpdateInnerSelection(newSubSelection, false);
		}

        /// <summary>
        /// Does nothing when the value is unchanged. Setting a non-null sub-selection throws while
        /// more than one model is selected, or while a cell manager exists whose control is not the
        /// first selected model. Clearing to null never throws.
        /// </summary>
        private void UpdateInnerSelection(DataObject newSubSelection, bool propagateToControlDesignServices) {
			if (newSubSelection != _subSelection) {
				if (newSubSelection != null &&
					(IsMultipleSelection
					|| (this._services.ControlDesignServices.CellManager != null && Selection.FirstOrDefault() != this._services.ControlDesignServices.CellManager.Control))) {
					throw new InvalidOperationException("Cannot update subselection while the item's cellmanager is inactive.");
				}

				DataObject oldSubSelection = _subSelection;
				_subSelection = newSubSelection;
				if (propagateToControlDesignServices)
					if (newSubSelection != null)
						this._services.ControlDesignServices.ActivateCell(newSubSelection, true);
					else
						this._services.ControlDesignServices.DeactivateCell();
				if (this.SubSelectionChanged != null)
					this.SubSelectionChanged(this, new SubSelectionChangedEventArgs(oldSubSelection, _subSelection));
			}
		}
	}
}
