/*
 * Coordinates in-place design editing of one control at a time. A design peer from the injected
 * factory is activated for the edited control, and when that peer is also a cell manager,
 * navigation, insertion, deletion and swap requests are forwarded to it. Successful cell changes
 * go through TurnOn, which shows the direct-manipulation adorner, syncs the selection and raises
 * CellChanged; TurnOff hides the adorner and raises CellChanged with null. Document-changing steps
 * run inside undo/redo transactions: either one opened here by ExecuteInsideTransaction, or the
 * services' own executor, which is passed to the manager. Switching peers always passes through
 * ClearCurrentPeer, which tears down the adorners and resets the helper before the next peer is
 * activated.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data.Transactions;

namespace Infragistics.Prototypes.Documents.Services
{
    public class ControlDesignServices
    {
        readonly DesignerServices _services;
        readonly DirectManipulationAdornerProvider _directManipulationProvider;
        readonly EditInPlaceAdornerProvider _editInPlaceAdornerProvider;
        readonly IControlDesignPeerFactory _factory;
        readonly DesignManagerHelper _helper;

        /// <summary>
        /// Selected control last reported by the cell manager in TurnOn. Comparing against it keeps
        /// CellChanged from firing again while the same control stays selected, and TurnOff resets
        /// it to null.
        /// </summary>
        DataObject _currentSelectedControl;
        /// <summary>
        /// Currently active peer, or null while nothing is being edited. Only TryBeginEditInternal,
        /// the DesignPeer setter and ClearCurrentPeer assign it.
        /// </summary>
        IDesignPeer _designPeer;

        #region Public Members

        public ControlDesignServices(
            DesignerServices services,
            IControlDesignPeerFactory factory,
            DirectManipulationAdornerProvider directManipulationProvider,
            EditInPlaceAdornerProvider editInPlaceAdornerProvider,
            DesignManagerHelper helper
        )
        {
            _factory = factory;
            _services = services;
            // Registers the helper with the composition container so other parts can obtain it as
            // an exported value.
            _services.ContainerServices.ComposeExportedValue<DesignManagerHelper>(helper);

            _directManipulationProvider = directManipulationProvider;
            _editInPlaceAdornerProvider = editInPlaceAdornerProvider;

            _helper = helper;
        }

        /// <summary>
        /// Null when no peer is active or the peer doesn't manage cells. Most navigation and
        /// editing methods below then do nothing and return false.
        /// </summary>
        public ICellManager CellManager { get { return _designPeer as ICellManager; } }

        public IDesignPeer DesignPeer
        {
            get { return _designPeer; }
            set
            {
                // Clearing first hides the adorner and deactivates the old peer while the field
                // still refers to it. Unlike TryBeginEdit, this path doesn't change the selection.
                ClearCurrentPeer();

                _designPeer = value;

                if (_designPeer != null)
                {
                    _designPeer.Activate();
                    // The adorner is shown right away only when the new peer already has a current
                    // cell.
                    var manager = CellManager;
                    if (manager != null)
                        if (manager.HasCurrentCell)
                            TurnOn(manager);
                }
            }
        }

        private DesignerServices Services { get { return _services; } }

        public event EventHandler TextEditionStarted
        {
            // Handlers go straight onto the edit-in-place provider's event; this class keeps no
            // handler list of its own.
            add { _editInPlaceAdornerProvider.EditionStarted += value; }
            remove { _editInPlaceAdornerProvider.EditionStarted -= value; }
        }

        public bool PerformEnterDown()
        {
            var manager = CellManager;
            // The services' transaction executor is handed to the manager, so the manager decides
            // whether and how to wrap its change in a transaction.
            if (manager != null)
                return manager.PerformEnterDown(_services.ExecuteInsideTransaction);

            return false;
        }

        public bool PerformEnterUp()
        {
            var manager = CellManager;
            if (manager != null)
                return manager.PerformEnterUp(_services.ExecuteInsideTransaction);

            return false;
        }

        public bool PerformClick(Point mouseHostPosition, bool alreadyActivated)
        {
            var manager = CellManager;

            // Initialised because the short-circuit skips the out assignment when there is no
            // manager. The adorner is refreshed only when the click reports a change, independent
            // of the returned result.
            var changed = false;
            var result = manager != null && manager.PerformClick(mouseHostPosition, alreadyActivated, _services.ExecuteInsideTransaction, out changed);

            if (changed)
                this.TurnOn(manager);

            return result;
        }

        public bool PerformDoubleClick(Point mouseHostPosition, bool alreadyActivated)
        {
            var manager = CellManager;
            return manager != null && manager.PerformDoubleClick(mouseHostPosition, alreadyActivated, _services.ExecuteInsideTransaction);
        }

        public void MoveTo(Point point)
        {
            // Shows the adorner on the cell reached at the point, or hides it when the move fails;
            // the peer stays active either way.
            var manager = CellManager;
            if (manager != null)
                if (manager.MoveToPosition(point, _services.ExecuteInsideTransaction))
                    TurnOn(manager);
                else
                    TurnOff();
        }

        public void MoveTo(DataObject cell)
        {
            var manager = CellManager;
            if (manager != null)
                if (manager.MoveTo(cell))
                    TurnOn(manager);
                else
                    TurnOff();
        }

        public TMetadata GetMetadata<TMetadata>(DataObject control)
            where TMetadata : class
        {
            // Metadata and peers both come from the factory's GetPeer; the type argument alone
            // selects which facet is asked for.
            return _factory.GetPeer<TMetadata>(control);
        }

        public IDesignMetadata GetMetadata(DataObject control)
        {
            return GetMetadata<IDesignMetadata>(control);
        }

        public TPeer GetDesignPeer<TPeer>(DataObject control) where TPeer : class
        {
            return _factory.GetPeer<TPeer>(control);
        }

        public void ActivateCell(DataObject cell, bool updateIfRequired = true)
        {
            // The nearest selectable ancestor becomes the selection while the cell is edited. If
            // there is none, TryBeginEdit(null) ends any current edit and returns false.
            var parent = GetParentToBeSelectedWhileEditing(cell);

            if (TryBeginEdit(parent))
            {
                var manager = CellManager;
                if (manager != null)
                {
                    // With no update wanted, or when a transaction is already open, selection and
                    // move happen directly so no nested transaction starts. Otherwise both run in
                    // one switch-cell transaction, which is rejected if MoveTo fails.
                    if (updateIfRequired == false || _services.UndoRedoServices.IsTransactionInProgress)
                    {
                        _services.SelectionServices.SelectOnly(parent);
                        if (manager.MoveTo(cell))
                            TurnOn(manager);
                    }
                    else
                        if (ExecuteInsideTransaction(SR.TransactionSwitchCell, () =>
                        {
                            _services.SelectionServices.SelectOnly(parent);
                            return manager.MoveTo(cell);
                        }
                        ))
                            TurnOn(manager);
                }
            }
        }

        public void DeactivateCell()
        {
            var manager = CellManager;
            if (manager != null)
                manager.ClearSelection();
            // Only the manager's cell selection is cleared; the peer stays active while the
            // adorner is hidden and CellChanged is raised with null.
            TurnOff();
        }

        public void StartDesigningNewControl(DataObject control, bool alreadyInsideTransaction = false)
        {
            if (TryBeginEdit(control))
            {
                var manager = CellManager;
                if (manager != null)
                    if (manager.PrepareNewControlForDesign())
                    {
                        // A caller that already holds a transaction gets the move to the first
                        // cell directly. Otherwise the move gets its own switch-cell transaction,
                        // which is rejected when MoveToStart fails.
                        if (alreadyInsideTransaction)
                        {
                            if (manager.MoveToStart())
                                TurnOn(manager);
                        }
                        else
                            if (ExecuteInsideTransaction(SR.TransactionSwitchCell, () => { return manager.MoveToStart(); }))
                            TurnOn(manager);
                    }
            }
        }

        public void StartDesigningControl(DataObject control)
        {
            if (TryBeginEdit(control))
            {
                var manager = CellManager;
                if (manager != null)
                {
                    // The adorner is turned on for whatever cell the manager currently holds, with
                    // no preparation step.
                    TurnOn(manager);
                }
            }
        }

        public void StartDesigningControlInPosition(DataObject control, Point mousePosition)
        {
            if (TryBeginEdit(control))
            {
                var manager = CellManager;
                // The adorner appears only when the manager accepts the control for design at the
                // given position.
                if (manager != null)
                    if (manager.PrepareControlForDesign(mousePosition))
                        TurnOn(manager);
            }
        }

        public bool TryBeginEditOnState(DataObject control, object state, bool forceEvenWhenAlreadyActive = false)
        {
            // Passing setState true stores the given state on the cell manager, even when it is
            // null. TryBeginEdit passes false and so leaves the existing state untouched.
            return TryBeginEditInternal(control, state, true, forceEvenWhenAlreadyActive);
        }

        public bool TryBeginEdit(DataObject control, bool forceEvenWhenAlreadyActive = false)
        {
            return TryBeginEditInternal(control, null, false, forceEvenWhenAlreadyActive);
        }

        public void ForceEdit()
        {
            // Forced editing applies only when the active peer manages cells.
            if (CellManager != null)
                _directManipulationProvider.ForceEdit();
        }

        public void EndEdit()
        {
            ClearCurrentPeer();
        }

        public bool CanInsertCell(CellDirections direction)
        {
            return CellManager != null && CellManager.CanInsertCell(direction);
        }


        public bool Insert(CellDirections direction)
        {
            var manager = CellManager;
            // CanInsertCell is checked before the transaction begins, so a disallowed insert opens
            // no transaction.
            if (manager != null && manager.CanInsertCell(direction))
                return ExecuteInsideTransaction(SR.TransactionInsertCell, () =>
                    {
                        return manager.InsertCell(direction);
                    });

            return false;
        }

        /// <summary>Adds a cell after the last one, in a transaction of its own unless one is already open.</summary>
        public bool InsertLast(bool alreadyInsideTransaction)
        {
            var manager = CellManager;
            if (manager == null)
                return false;
            return alreadyInsideTransaction ? manager.InsertLastCell() : ExecuteInsideTransaction(SR.TransactionInsertCell, () => manager.InsertLastCell());
        }

        /// <summary>Deletes the current cell, in a transaction of its own unless one is already open.</summary>
        public bool Delete(bool alreadyInsideTransaction)
        {
            var manager = CellManager;
            if (manager == null || !manager.CanDeleteCurrent())
                return false;
            return alreadyInsideTransaction ? manager.DeleteCurrent() : ExecuteInsideTransaction(SR.TransactionDeleteCell, () => manager.DeleteCurrent());
        }

        public bool MoveLeft() { return Move(m => m.MoveLeft()); }
        public bool MoveRight() { return Move(m => m.MoveRight()); }
        public bool MoveUp() { return Move(m => m.MoveUp()); }
        public bool MoveDown() { return Move(m => m.MoveDown()); }

        /// <summary>Swaps the current cell with its neighbour, in a transaction, and keeps the adorner on it.</summary>
        public bool SwapLeft() { return Move(m => ExecuteInsideTransaction(SR.TransactionSwapCells, m.SwapLeft)); }
        public bool SwapRight() { return Move(m => ExecuteInsideTransaction(SR.TransactionSwapCells, m.SwapRight)); }
        public bool SwapUp() { return Move(m => ExecuteInsideTransaction(SR.TransactionSwapCells, m.SwapUp)); }
        public bool SwapDown() { return Move(m => ExecuteInsideTransaction(SR.TransactionSwapCells, m.SwapDown)); }

        /// <summary>
        /// Shared by the move and swap commands; the adorner is refreshed only when the step
        /// succeeds. For swaps, ExecuteInsideTransaction has already turned it on, and the second
        /// TurnOn raises no further CellChanged while the selected control stays the same.
        /// </summary>
        private bool Move(Func<ICellManager, bool> move)
        {
            var manager = CellManager;
            if (manager == null || !move(manager))
                return false;
            TurnOn(manager);
            return true;
        }

        public bool HandleTab()
        {
            // The manager receives the transaction executor and decides itself whether the tab
            // needs one. On success, the adorner follows the new cell.
            if (CellManager.HandleTab(_services.ExecuteInsideTransaction))
            {
                TurnOn(CellManager);
                return true;
            }
            else
                return false;
        }

        public bool MoveOrInsertNext()
        {
            if (CellManager.MoveOrInsertNext(_services.ExecuteInsideTransaction))
            {
                TurnOn(CellManager);
                return true;
            }
            else
                return false;
        }

        public DataObject GetParentToBeSelectedWhileEditing(DataObject cell)
        {
            // The walk starts at the cell's parent, not the cell itself, and the cast throws if
            // the cell isn't a ViewElement. It returns the first ancestor whose metadata is
            // selectable, or null when none is.
            var parent = ((ViewElement)cell).ParentElement;
            while (parent != null)
            {
                var metadata = GetMetadata<IDesignMetadata>(parent);
                if (metadata.IsSelectable)
                    return parent;

                parent = parent.ParentElement;
            }

            return null;
        }

        #endregion //Public Members

        #region Events

        /// <summary>
        /// Raised with the manager when TurnOn finds a different selected control, and with null on
        /// every TurnOff, including when nothing was shown.
        /// </summary>
        public event EventHandler<EventArgsFor<ICellManager>> CellChanged;

        #endregion //Events

        #region Private Members

        private bool TryBeginEditInternal(DataObject control, object state, bool setState, bool forceEvenWhenAlreadyActive)
        {
            // Requesting the control already being edited does nothing unless forced; forcing
            // tears the peer down and builds a fresh one.
            if (_designPeer != null && _designPeer.Control == control && forceEvenWhenAlreadyActive == false)
                return true; // already editing it, no need

            // The current peer is cleared before the null and peer checks, so a failed attempt
            // still ends the previous edit.
            ClearCurrentPeer();

            if (control == null)
                return false;

            var peer = _factory.GetPeer<IDesignPeer>(control);
            if (peer == null)
                return false;

            // The control is selected before its peer is activated.
            _services.SelectionServices.SelectOnly(control);

            _designPeer = peer;
            _designPeer.Activate();

            var rowManager = _designPeer as ICellManager;
            if (rowManager != null)
            {
                if (setState)
                    rowManager.State = state;

                if (rowManager.HasCurrentCell)
                    TurnOn(rowManager);
            }

            return true;
        }

        private void ClearCurrentPeer()
        {
            // Order matters: the adorner is hidden first, then the peer is deactivated, and the
            // helper's editor-canvas and scrollbar adorners are turned off before the field is
            // cleared.
            TurnOff();
            if (DesignPeer != null)
                DesignPeer.Deactivate();

            _helper.Reset();
            _designPeer = null;
        }

        private void TurnOn(ICellManager manager)
        {
            // A manager can refuse activation, in which case the adorner, the selection and the
            // event all stay unchanged.
            if (manager.ShouldActivate() == false)
                return;

            var newSelectedControl = manager.GetSelectedControl();

            // The adorner is refreshed on every call, but the selection and the event follow only
            // when the selected control changes. The selection is set to the manager's control,
            // while the cell's selected control is only stored for comparison.
            _directManipulationProvider.TurnOnFor(manager);

            if (newSelectedControl != _currentSelectedControl)
            {
                _services.SelectionServices.SelectOnly(manager.Control);


                _currentSelectedControl = newSelectedControl;

                RaiseCellChanged(manager);
            }
        }

        private void TurnOff()
        {
            // Focus returns to the input services only when the provider reports that it had
            // something to turn off.
            if (_directManipulationProvider.TurnOff())
                _services.InputServices.SetFocus();

            _currentSelectedControl = null;
            RaiseCellChanged(null);
        }



        private bool ExecuteInsideTransaction(string description, Func<bool> func)
        {
            // Disposing the transaction ends it on both paths. On success, the adorner is turned
            // on before the commit so it reflects the new cell; on failure, the changes are
            // rejected and the adorner is left as it was.
            using (IDataTransaction transaction = _services.UndoRedoServices.BeginTransaction(description))
            {
                if (func())
                {
                    TurnOn(CellManager);
                    transaction.CommitChanges();
                    return true;
                }
                else
                {
                    transaction.RejectChanges();
                    return false;
                }
            }
        }

        private void RaiseCellChanged(ICellManager manager)
        {
            if (CellChanged != null)
                CellChanged(this, new EventArgsFor<ICellManager>(manager));
        }

        #endregion //Private Members

    }

}
