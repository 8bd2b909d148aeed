/*
 * Wraps an inner ISelectionServices, passing the plain selection calls and the SelectionChanged
 * event through to it, and adds two things on top. The first is a subselection: one sub-element of
 * the single selected control, kept in step with the cell manager of ControlDesignServices and
 * dropped when its model is detached. The second is a bounding box of the selection, kept in
 * _currentBounds. Selection changes grow or recompute the box right away. Bounds reports from
 * NotifyChangesServices only set flags, and OnNotificationFinished acts on those flags once the
 * notification pass is finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// Provides API for changing selection.
    /// </summary>
    public class ExtendedSelectionServices : IExtendedSelectionServices, ISelectionServices, IReportableElement
    {
        /// <summary>
        /// A zero-size rectangle at the origin, which is not the same value as Rect.Empty.
        /// UpdateRelativeProperties compares against it to force a full recompute.
        /// </summary>
        private readonly Rect _defaultRectangle = new Rect(0, 0, 0, 0);
        private readonly DesignerServices _services;
        private readonly ISelectionServices _selectionServices;
        /// <summary>
        /// Rect.Empty means that no box is known yet. IncludeBounds replaces an empty box instead
        /// of taking a union with it.
        /// </summary>
        private Rect _currentBounds;
        /// <summary>
        /// Keeps the NotificationFinished handler from being attached twice. The handler is
        /// attached only while the selection is non-empty.
        /// </summary>
        private bool _subscribedToNotifyFinished;
        /// <summary>
        /// Set by UpdateRelativeProperties and cleared by OnNotificationFinished after it
        /// recomputes the box from scratch.
        /// </summary>
        private bool _recalculateBounds;
        /// <summary>
        /// Gates OnNotificationFinished, which does nothing until a report has set this flag.
        /// </summary>
        private bool _boundsChanged;
        /// <summary>
        /// Collects in-transaction attaches and detaches. OnTransactionEnded reads its Removed side
        /// once the transaction is over, so the subselection is not dropped at each intermediate
        /// detach.
        /// </summary>
        private readonly DifferenceSet<DataObject> _detachedObjects = new DifferenceSet<DataObject>();
        /// <summary>
        /// Backing field for SubSelection. Only UpdateInnerSelection writes it.
        /// </summary>
        private DataObject _subSelection;
        /// <summary>
        /// Cached on first read of MultipleSelectionAdorner.
        /// </summary>
        private FrameworkElement _multipleSelectionAdorner;

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ExtendedSelectionServices));

        /// <summary>
        /// ctor
        /// </summary>
        public ExtendedSelectionServices(DesignerServices services, ISelectionServices selectionServices)
        {
            // The handler is attached to the inner service here, before any outside subscriber can
            // add one through the forwarding event. Multicast handlers run in the order they were
            // added, so bounds and subselection are usually updated before outside handlers see a
            // change.
            _services = services;
            _selectionServices = selectionServices;
            _selectionServices.SelectionChanged += OnSelectionChanged;

            _currentBounds = Rect.Empty;

            // Cell changes update the subselection without calling back into
            // ControlDesignServices. Model attach, detach and transaction-end events together
            // decide when a detached subselection is dropped.
            _services.ControlDesignServices.CellChanged += OnControlDesignCellChanged;
            _services.UndoRedoServices.Ended += OnTransactionEnded;
            _services.ModelServices.ModelDetached += OnModelDetached;
            _services.ModelServices.ModelAttached += OnModelAttached;
        }

        #region Events

        /// <summary>
        /// Occurs when the selection bounds were updated
        /// </summary>
        public event EventHandler<EventArgs> BoundsChanged;

        /// <summary>
        /// Occurs after bounds were changed and after the bounds have been notified to be changed
        /// </summary>
        public event EventHandler<EventArgs> BoundsChangeCompleted;

        /// <summary>
        /// Occurs when selection is changed.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged
        {
            // Handlers are stored on the inner service, so they receive its sender and its event
            // args.
            add { _selectionServices.SelectionChanged += value; }
            remove { _selectionServices.SelectionChanged -= value; }
        }

        /// <summary>
        /// Occurs when subselection is changed.
        /// </summary>
        public event EventHandler<SubSelectionChangedEventArgs> SubSelectionChanged;

        #endregion // Events

        /// <summary>
        /// Gets the adorner that is displayed when more than one elements is selected
        /// </summary>
        public FrameworkElement MultipleSelectionAdorner
        {
            get
            {
                // Looked up from the container once and then reused for every later read.
                return _multipleSelectionAdorner
                       ?? (_multipleSelectionAdorner =
                           _services.ContainerServices.GetExportedValue<MultipleSelectionAdornerProvider>().MultipleSelectionAdorner);
            }
        }

        /// <summary>
        /// Gets the currently selected subelement
        /// </summary>
        public DataObject SubSelection
        {
            get { return _subSelection; }
            // Setting this also activates or deactivates the cell in ControlDesignServices. The
            // setter can throw, as described in UpdateInnerSelection.
            private set { UpdateInnerSelection(value, propagateToControlDesignServices: true); }
        }

        /// <summary>
        /// Gets the selected items by this instance
        /// </summary>
        public HashSet<DataObject> Selection
        {
            // Returns the inner service's set itself, not a copy of it.
            get { return _selectionServices.Selection; }
        }

        /// <summary>
        /// Gets the bounds of the selection.
        /// </summary>
        public Rect Bounds
        {
            // Between a bounds report and the end of the notification pass, this can still hold a
            // stale box until OnNotificationFinished recomputes it.
            get { return _currentBounds; }
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> value, indicating whether the selection is empty.
        /// </summary>
        /// <value>
        /// <c>True</c> if selection is empty, <c>false</c> otherwise.
        /// </value>
        public bool IsSelectionEmpty
        {
            get { return _selectionServices.IsSelectionEmpty; }
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> value, indicating whether multiple selection is in progress.
        /// </summary>
        /// <value>
        /// <c>True</c> if multiple selection is in progress, <c>false</c> otherwise.
        /// </value>
        public bool IsMultipleSelection
        {
            get { return _selectionServices.IsMultipleSelection; }
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> value, indicating whether single selection is in progress.
        /// </summary>
        /// <value>
        /// <c>True</c> if single selection is in progress, <c>false</c> otherwise.
        /// </value>
        public bool IsSingleSelection
        {
            get { return _selectionServices.IsSingleSelection; }
        }

        /// <summary>
        /// Determines whether a specific model is selected.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public bool IsSelected(DataObject model)
        {
            return _selectionServices.IsSelected(model);
        }

        /// <summary>
        /// Cheks whether a specified model is selected or subselected
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool IsSelectedOrSubselected(DataObject model)
        {
            return SubSelection == model || IsSelected(model);
        }

        /// <summary>
        /// Clears the subselection
        /// </summary>
        public void ClearSubSelection()
        {
            // Goes through the setter, so the active cell is deactivated. When there is already no
            // subselection, nothing happens.
            SubSelection = null;
        }

        /// <summary>
        /// Sets a new subselected item of the owner
        /// </summary>
        public void SetSubselectionWhenOwnerIsSelected(DataObject subElement)
        {
            // Throws InvalidOperationException if several items are selected, or if a cell manager
            // exists and its Control is not the first selected item.
            SubSelection = subElement;
        }

        /// <summary>
        /// Selects the specified model.
        /// </summary>
        public void Select(DataObject model)
        {
            _selectionServices.Select(model);
        }

        /// <summary>
        /// Selects the specified models.
        /// </summary>
        public void Select(IEnumerable<DataObject> models)
        {
            _selectionServices.Select(models);
        }

        /// <summary>
        /// Unselects the specified model.
        /// </summary>
        public void Unselect(DataObject model)
        {
            _selectionServices.Unselect(model);
        }

        /// <summary>
        /// Unselects the specified models.
        /// </summary>
        public void Unselect(IEnumerable<DataObject> models)
        {
            _selectionServices.Unselect(models);
        }

        /// <summary>
        /// Selects the only.
        /// </summary>
        /// <param name="model">The model.</param>
        public void SelectOnly(DataObject model)
        {
            _selectionServices.SelectOnly(model);
        }

        /// <summary>
        /// Selects the specified models.
        /// </summary>
        /// <param name="newSelection">The models.</param>
        public void SelectOnly(IEnumerable<DataObject> newSelection)
        {
            _selectionServices.SelectOnly(newSelection);
        }

        /// <summary>
        /// Unselects all.
        /// </summary>
        public bool UnselectAll()
        {
            return _selectionServices.UnselectAll();
        }

        /// <summary>
        /// Called for each element registered in OnSelectionChanged, that is, for each selected
        /// model. It sets flags and may grow the box, and leaves the rest to
        /// OnNotificationFinished.
        /// </summary>
        void IReportableElement.UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Rect oldBounds, newBounds;
            _services.Tree.GetBounds(model, out oldBounds, out newBounds);
            if (oldBounds != newBounds)
            {
                // This sets only the recompute flag. The recompute happens once one of the
                // branches below also sets _boundsChanged.
                if (oldBounds == _defaultRectangle || _currentBounds == _defaultRectangle)
                {
                    _recalculateBounds = true;
                }
                // The old box may have defined an edge of the selection box, so the box may shrink
                // and has to be rebuilt. IncludeBounds is skipped here because the recompute
                // covers the new box.
                if (ExcludeBounds(oldBounds))
                {
                    _recalculateBounds = true;
                    _boundsChanged = true;
                }
                else if (IncludeBounds(newBounds))
                {
                    _boundsChanged = true;
                }
            }
        }

        void IReportableElement.ElementUnloaded(DataObject model, FrameworkElement visual)
        {
        }

        /// <summary>
        /// The cell manager's selected control becomes the subselection, or null when there is no
        /// cell manager. Propagation is off so that ActivateCell is not called again for a change
        /// that came from it.
        /// </summary>
        private void OnControlDesignCellChanged(object sender, EventArgsFor<ICellManager> e)
        {
            DataObject activeControl = e.Value != null ? e.Value.GetSelectedControl() : null;
            UpdateInnerSelection(activeControl, propagateToControlDesignServices: false);
        }

        private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            // Models that the set reports as Removed once the transaction is over are the ones
            // still detached. The subselection is cleared only if it is one of them.
            if (_detachedObjects.Removed.Count() > 0)
            {
                foreach (var model in _detachedObjects.Removed)
                {
                    if (SubSelection == model)
                    {
                        SubSelection = null;
                    }
                }
            }
            // Emptied after every transaction, so records never carry over into the next one.
            _detachedObjects.Clear();
        }

        private void OnModelAttached(object sender, DataObjectAttachedEventArgs e)
        {
            // Attaches are recorded only while a transaction is running.
            if (_services.UndoRedoServices.IsTransactionInProgress)
            {
                // Recorded so that a model detached and attached again inside the same transaction
                // can be told apart in OnTransactionEnded.
                _detachedObjects.Add(e.Object);
            }
        }

        private void OnModelDetached(object sender, DataObjectDetachedEventArgs e)
        {
            if (_services.UndoRedoServices.IsTransactionInProgress)
            {
                // Inside a transaction the decision is deferred to OnTransactionEnded. Outside
                // one, a detached subselection is cleared at once.
                _detachedObjects.Remove(e.Object);
            }
            else if (SubSelection == e.Object)
            {
                SubSelection = null;
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var ExcludeSelectionBounds = false;
            var IncludeSelectionBounds = false;
            foreach (var addedItem in e.AddedItems)
            {
                // Registration makes NotifyChangesServices call UpdateRelativeProperties for this
                // model from now on.
                _services.NotifyChangesServices.RegisterElement(addedItem, this, false);
                var rect = _services.Tree.GetBounds(addedItem);
                // IncludeBounds is called before the OR, so it runs for every added item and
                // merges each item's box into the stored box.
                IncludeSelectionBounds = IncludeBounds(rect) || IncludeSelectionBounds;
            }

            foreach (var removedItem in e.RemovedItems)
            {
                // Removed items no longer report bounds changes.
                _services.NotifyChangesServices.UnregisterElement(removedItem, this);
                var rect = _services.Tree.GetBounds(removedItem);
                // A removed item that touched the box edge, or had empty bounds, may shrink the
                // box. That case is handled by the recompute below.
                ExcludeSelectionBounds = ExcludeSelectionBounds || ExcludeBounds(rect);
            }

            // OnNotificationFinished only matters while something is selected, so it is detached
            // when the selection becomes empty.
            if (IsSelectionEmpty)
            {
                if (_subscribedToNotifyFinished)
                {
                    _services.NotifyChangesServices.NotificationFinished -= OnNotificationFinished;
                    _subscribedToNotifyFinished = false;
                }
            }
            else if (!_subscribedToNotifyFinished)
            {
                _services.NotifyChangesServices.NotificationFinished += OnNotificationFinished;
                _subscribedToNotifyFinished = true;
            }
            if (ExcludeSelectionBounds)
            {
                // The full recompute replaces the result of the incremental growth. BoundsChanged
                // is raised only if the recomputed box differs from the stored one.
                var newbounds = this.GetSelectionBoundingBox();
                IncludeSelectionBounds = this._currentBounds != newbounds;
                this._currentBounds = newbounds;
            }

            // Single() runs only when IsSingleSelection is true, because of short-circuiting. The
            // subselection survives only if the one selected item is the cell manager's control.
            // Clearing it through the setter also deactivates the cell.
            if (!IsSingleSelection || _services.ControlDesignServices.CellManager == null || _services.ControlDesignServices.CellManager.Control != Selection.Single())
            {
                SubSelection = null;
            }
            
            if (IncludeSelectionBounds)
            {
                // Raised after the subselection has been settled.
                NotifyBoundsChanged();
            }
        }

        /// <summary>
        /// Raises BoundsChanged when a recomputed box differs from the stored one. If the box
        /// only grew through IncludeBounds, BoundsChanged is raised without a recompute.
        /// </summary>
        private void OnNotificationFinished(object sender, EventArgs e)
        {
            try
            {
                // Reports that only set _recalculateBounds do nothing here until a later report
                // sets _boundsChanged.
                if (this._boundsChanged)
                {
                    // Without a recompute, IncludeBounds has already enlarged _currentBounds, so
                    // the change is known.
                    bool notifyBoundsChanged = !this._recalculateBounds;
                    this._boundsChanged = false;

                    if (this._recalculateBounds)
                    {
                        var newbounds = GetSelectionBoundingBox();
                        notifyBoundsChanged = this._currentBounds != newbounds;
                        this._currentBounds = newbounds;
                        this._recalculateBounds = false;
                    }

                    if (notifyBoundsChanged)
                    {
                        NotifyBoundsChanged();
                    }
                    // Raised whenever _boundsChanged was set, even if the recomputed box turned
                    // out equal to the old one.
                    NotifyBoundsChangeCompleted();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from bounds lookups or from event handlers are logged as a warning
                // and not rethrown.
                _Log.Warn(ex, "Update selection bounds failed");
            }
        }

        /// <summary>
        /// Returns Rect.Empty if nothing is selected or if any selected item has empty bounds.
        /// Otherwise it returns the smallest box around all items. Example: items (0,0,10,10) and
        /// (20,5,10,30) give l=0, t=0, r=30, b=35, so the result is Rect(0,0,30,35).
        /// </summary>
        private Rect GetSelectionBoundingBox()
        {
            double l = 0, t = 0, r = 0, b = 0;
            bool isFirst = true;
            if (_selectionServices.IsSelectionEmpty)
                return Rect.Empty;

            foreach (var op in _selectionServices.Selection)
            {
                var opRect = _services.Tree.GetBounds(op);
                if (opRect.IsEmpty)
                    return Rect.Empty;

                if (isFirst)
                {
                    l = opRect.X;
                    t = opRect.Y;
                    r = opRect.Right;
                    b = opRect.Bottom;
                    isFirst = false;
                }
                else
                {
                    double opLeft = opRect.Left;
                    if (l > opLeft)
                        l = opLeft;
                    double opTop = opRect.Top;
                    if (t > opRect.Top)
                        t = opTop;
                    double opRight = opRect.Right;
                    if (r < opRight)
                        r = opRight;
                    double opBottom = opRect.Bottom;
                    if (b < opBottom)
                        b = opBottom;
                }
            }
            return new Rect(l, t, r - l, b - t);
        }

        private bool ExcludeBounds(Rect bounds)
        {
            // Has no side effects. It returns true for empty bounds, or when PerimeterOverlapsWith
            // reports overlap with the stored box, which is the case where removing that box may
            // shrink the selection.
            var alteredSelection = bounds.IsEmpty || bounds.PerimeterOverlapsWith(this._currentBounds);
            return alteredSelection;
        }

        private bool IncludeBounds(Rect bounds)
        {
            // Rect.Empty.Contains is false for every rectangle, so the first non-empty box always
            // counts as a change.
            var alteredSelection = (!bounds.IsEmpty) && (!this._currentBounds.Contains(bounds));
            if (alteredSelection)
            {
                if (this._currentBounds.IsEmpty)
                {
                    this._currentBounds = bounds;
                }
                else
                {
                    // Rect is a struct and this field is not readonly, so Union changes
                    // _currentBounds in place. Example: (0,0,10,10) joined with (5,5,10,10) gives
                    // (0,0,15,15).
                    this._currentBounds.Union(bounds);
                }
            }

            return alteredSelection;
        }

        private void NotifyBoundsChangeCompleted()
        {
            if (BoundsChangeCompleted != null)
            {
                BoundsChangeCompleted(this, EventArgs.Empty);
            }
        }

        private void NotifyBoundsChanged()
        {
            if (BoundsChanged != null)
            {
                BoundsChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Shared by the SubSelection setter, which propagates, and by the cell-change handler,
        /// which does not. Setting the same value again does nothing and raises no event.
        /// </summary>
        private void UpdateInnerSelection(DataObject newSubSelection, bool propagateToControlDesignServices)
        {
            if (newSubSelection != _subSelection)
            {
                if(newSubSelection != null)
                {
                    // A subselection needs exactly the owning control to be active, so a non-null
                    // value is refused while several items are selected.
                    if (IsMultipleSelection)
                        throw new InvalidOperationException("Cannot update subselection while the item's cellmanager is inactive.");

                    // With an empty selection, FirstOrDefault is null, so this throws whenever a
                    // cell manager with a non-null Control exists.
                    if (_services.ControlDesignServices.CellManager != null && Selection.FirstOrDefault() != _services.ControlDesignServices.CellManager.Control)
                        throw new InvalidOperationException("Cannot update subselection while the item's cellmanager is inactive.");
                }

                // The previous value is kept so that SubSelectionChanged can report both the old
                // and the new value.
                var old = _subSelection;
                _subSelection = newSubSelection;

                if (propagateToControlDesignServices)
                {
                    if (newSubSelection != null)
                    {
                        _services.ControlDesignServices.ActivateCell(newSubSelection, true);
                    }
                    else
                    {
                        _services.ControlDesignServices.DeactivateCell();
                    }
                }

                if (SubSelectionChanged != null)
                {
                    // Raised after the cell has been activated or deactivated, so handlers see
                    // ControlDesignServices already updated.
                    SubSelectionChanged(this, new SubSelectionChangedEventArgs(old, _subSelection));
                }
            }
        }
    }
}
