using System;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;


namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// Provides services for Designer Mode operation on Control level
    /// </summary>
    public class ControlDesignServices
    {
        /// <summary>
        /// Held so cell, selection and transaction calls go through the same designer services that
        /// own undo, input focus and selection.
        /// </summary>
        private readonly DesignerServices _services;
        private readonly DirectManipulationAdornerProvider _directManipulationProvider;
        private readonly EditInPlaceAdornerProvider _editInPlaceAdornerProvider;
        private readonly IControlDesignPeerFactory _factory;
        private readonly DesignManagerHelper _helper;

        /// <summary>
        /// Last selected control reported through CellChanged; TurnOn raises the event only when
        /// this changes, and TurnOff resets it to null.
        /// </summary>
        private DataObject _currentSelectedControl;
        /// <summary>
        /// The one active peer; ClearCurrentPeer must deactivate it before it is replaced, so at
        /// most one peer is active at a time.
        /// </summary>
        private IDesignPeer _designPeer;

        /// <summary>
        /// Raised with null whenever the adorner is turned off, so handlers must accept a null
        /// manager.
        /// </summary>
        public event EventHandler<EventArgsFor<ICellManager>> CellChanged;

        public event EventHandler TextEditionStarted
        {
            add { _editInPlaceAdornerProvider.EditionStarted += value; }
            remove { _editInPlaceAdornerProvider.EditionStarted -= value; }
        }

        /// <summary>
        /// Creates instance of <see cref="ControlDesignServices"/>
        /// </summary>
        /// <param name="services">Runtime designer services</param>
        /// <param name="factory">Peer factory</param>
        /// <param name="directManipulationProvider">Direct manipulaton adorner provider</param>
        /// <param name="editInPlaceAdornerProvider">EditInPlace adorner provider</param>
        /// <param name="helper">Represents design manager helper instance</param>
        public ControlDesignServices(DesignerServices services, IControlDesignPeerFactory factory, DirectManipulationAdornerProvider directManipulationProvider, EditInPlaceAdornerProvider editInPlaceAdornerProvider,DesignManagerHelper helper)
        {
            _factory = factory;
            _services = services;
            // Registers the helper in the container so parts resolved later receive this same
            // instance that ClearCurrentPeer resets.
            _services.ContainerServices.ComposeExportedValue<DesignManagerHelper>(helper);
            _directManipulationProvider = directManipulationProvider;
            _editInPlaceAdornerProvider = editInPlaceAdornerProvider;
            _helper = helper;
        }

        /// <summary>
        /// Returns active cell manager if exists or null
        /// </summary>
        public ICellManager CellManager
        {
            get { return _designPeer as ICellManager; }
        }

        /// <summary>
        /// Active design time peer
        /// </summary>
        public IDesignPeer DesignPeer
        {
            get
            {
                return _designPeer;
            }
            // Setting always tears down the previous peer first, even when the same peer is
            // assigned again, which deactivates and reactivates it.
            set
            {
                ClearCurrentPeer();
                _designPeer = value;
                if (_designPeer != null)
                {
                    _designPeer.Activate();
                    var manager = CellManager;
                    // The adorner is shown only when the new peer manages cells and already has a
                    // current cell.
                    if (manager != null && manager.HasCurrentCell)
                        TurnOn(manager);
                }
            }
        }

        private DesignerServices Services
        {
            get
            {
                return _services;
            }
        }

        /// <summary>
        /// Responds on Enter down key pressed
        /// </summary>
        /// <returns><b>True</b> if handled</returns>
        public bool PerformEnterDown()
        {
            var manager = CellManager;
            return manager != null && manager.PerformEnterDown(_services.ExecuteInsideTransaction);
        }

        /// <summary>
        /// Responds on Enter up key pressed
        /// </summary>
        /// <returns><b>True</b> if handled</returns>
        public bool PerformEnterUp()
        {
            var manager = CellManager;
            return manager != null && manager.PerformEnterUp(_services.ExecuteInsideTransaction);
        }

        /// <summary>
        /// Performs click
        /// </summary>
        /// <param name="mouseHostPosition">Mouse position</param>
        /// <param name="alreadyActivated">Whether the control was already activated</param>
        /// <returns><b>True</b> if handled</returns>
        public bool PerformClick(Point mouseHostPosition, bool alreadyActivated)
        {
            var manager = CellManager;
            bool updateAdorner = false;
            // updateAdorner stays false when there is no cell manager, so TurnOn is never reached
            // with a null manager.
            var handled = manager != null && manager.PerformClick(mouseHostPosition, alreadyActivated, _services.ExecuteInsideTransaction, out updateAdorner);
            if (updateAdorner)
                TurnOn(manager);

            return handled;
        }

        /// <summary>
        /// Performs double click
        /// </summary>
        /// <param name="mouseHostPosition">Mouse position</param>
        /// <param name="alreadyActivated">Whether the control was already activated</param>
        /// <returns><b>True</b> if handled</returns>
        public bool PerformDoubleClick(Point mouseHostPosition, bool alreadyActivated)
        {
            var manager = CellManager;
            return manager != null && manager.PerformDoubleClick( mouseHostPosition, alreadyActivated, _services.ExecuteInsideTransaction);
        }

        /// <summary>
        /// Moves current cell to the specified position<br/>
        /// Will turn off adorner if can't move
        /// </summary>
        /// <param name="point">Position to move to</param>
        public void MoveTo(Point point)
        {
            ICellManager manager = CellManager;
            if (manager != null)
            {
                // A failed move hides the adorner instead of leaving it on the old cell.
                if (manager.MoveToPosition(point, _services.ExecuteInsideTransaction))
                    TurnOn(manager);
                else
                    TurnOff();
            }
        }

        /// <summary>
        /// Moves current cell to the specified cell<br/>
        /// Will turn off adorner if can't move
        /// </summary>
        /// <param name="cell">Cell to move to</param>
        public void MoveTo(DataObject cell)
        {
            ICellManager manager = CellManager;
            if (manager != null)
            {
                if (manager.MoveTo(cell))
                    TurnOn(manager);
                else
                    TurnOff();
            }
        }

        /// <summary>
        /// Gets current metadata
        /// </summary>
        public TMetadata GetMetadata<TMetadata>(DataObject control) where TMetadata : class
        {
            return _factory.GetPeer<TMetadata>(control);
        }

        /// <summary>
        /// Gets design metadata of a control
        /// </summary>
        /// <param name="control">Host control of the designable area</param>
        public IDesignMetadata GetMetadata(DataObject control)
        {
            return GetMetadata<IDesignMetadata>(control);
        }

        /// <summary>
        /// Gets design time peer
        /// </summary>
        /// <typeparam name="TPeer">Type of peer</typeparam>
        /// <param name="control">Control which use design time peer</param>
        /// <returns>Design time peer</returns>
        public TPeer GetDesignPeer<TPeer>(DataObject control) where TPeer : class
        {
            return _factory.GetPeer<TPeer>(control);
        }

        /// <summary>
        /// Activates specified cell and moves current to it if host exists
        /// </summary>
        /// <param name="cell">Cell to activate</param>
        /// <param name="updateIfRequired">If <b>True</b> transactino is utilized, start if is not started yet</param>
        public void ActivateCell(DataObject cell, bool updateIfRequired)
        {
            // The cell's closest selectable ancestor becomes the edited control; a cell without
            // one yields null and TryBeginEdit then returns false.
            var parent = GetSelectableParent(cell);
            if (TryBeginEdit(parent))
            {
                ICellManager manager;
                if ((manager = CellManager) != null)
                {
                    // With no transaction required, or one already open, the switch joins the
                    // current work rather than opening a nested transaction.
                    if (!updateIfRequired || _services.UndoRedoServices.IsTransactionInProgress)
                    {
                        _services.SelectionServices.SelectOnly(parent);
                        if (manager.MoveTo(cell))
                            TurnOn(manager);
                    }
                    else
                    {
                        // The local ExecuteInsideTransaction rejects the selection change as well
                        // when MoveTo fails, and turns the adorner on before committing.
                        if (ExecuteInsideTransaction(SR.TransactionSwitchCell,() =>
                                       {
                                           _services.SelectionServices.SelectOnly(parent);
                                            return manager.MoveTo(cell);
                                        }))
                        {
                            TurnOn(manager);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deactivates current grid peer
        /// </summary>
        public void DeactivateCell()
        {
            // The selection is cleared only when an active peer implements ICellManager; the
            // adorner is turned off in any case.
            ICellManager manager = CellManager;
            if (manager != null)
                manager.ClearSelection();
            TurnOff();
        }

        /// <summary>
        /// Starts designing newly added registered control. Sets current to first fillable cell
        /// </summary>
        /// <param name="control">Newly added control</param>
        /// <param name="alreadyInsideTransaction">Be <b>true</b> it when invokation stack is already inside transaction </param>
        public void StartDesigningNewControl(DataObject control, bool alreadyInsideTransaction)
        {
            if (TryBeginEdit(control))
            {
                ICellManager manager;
                if ((manager = CellManager) != null && manager.PrepareNewControlForDesign())
                {
                    // Callers already in a transaction must pass true so that MoveToStart runs
                    // directly and no second transaction is opened.
                    if (alreadyInsideTransaction)
                    {
                        if (manager.MoveToStart())
                            TurnOn(manager);
                    }
                    else
                    {
                        if(ExecuteInsideTransaction(SR.TransactionSwitchCell, manager.MoveToStart))
                            TurnOn(manager);
                    }
                }
            }
        }

        /// <summary>
        /// Starts designing restored registered control. Sets current cell to first
        /// </summary>
        /// <param name="control">Restored control</param>
        public void StartDesigningControl(DataObject control)
        {
            if (TryBeginEdit(control))
            {
                ICellManager manager;
                if ((manager = CellManager) != null)
                    TurnOn(manager);
            }
        }

        /// <summary>
        /// Activates cell manager after control was dropped. Locat cell to drop position
        /// </summary>
        /// <param name="control">Dropped control</param>
        /// <param name="mousePosition">Drop position</param>
        public void StartDesigningControlInPosition(DataObject control,Point mousePosition)
        {
            if(TryBeginEdit(control))
            {
                ICellManager manager;
                if ((manager = CellManager) != null && manager.PrepareControlForDesign(mousePosition))
                {
                    TurnOn(manager);
                }
            }
        }

        /// <summary>
        /// Tries to begin editing, fails if control is not found or cannot be selected
        /// </summary>
        /// <param name="control">Control to edit</param>
        /// <param name="forceEvenWhenAlreadyActive">Force recreate peer and set it new edited control, otherwise it will not change peer </param>
        /// <returns><b>False</b> if fails</returns>
        public bool TryBeginEdit(DataObject control, bool forceEvenWhenAlreadyActive = false)
        {
            // Returns early for the control already being edited so its peer and current cell are
            // kept; pass forceEvenWhenAlreadyActive to rebuild the peer.
            if(_designPeer != null && _designPeer.Control == control && !forceEvenWhenAlreadyActive)
                return true;

            // The previous peer is cleared before the null and factory checks, so a failed call
            // still leaves no peer active.
            ClearCurrentPeer();
            if (control == null)
                return false;

            var peer = _factory.GetPeer<IDesignPeer>(control);
            if (peer == null)
                return false;

            // Selection happens before Activate so that the peer activates against the selected
            // control.
            _services.SelectionServices.SelectOnly(control);
            _designPeer = peer;
            _designPeer.Activate();
            var manager = _designPeer as ICellManager;
            if(manager!=null && manager.HasCurrentCell)
                TurnOn(manager);

            return true;
        }

        /// <summary>
        /// Forces currently displayed adorner to go to edit mode
        /// </summary>
        public void ForceEdit()
        {
            if(CellManager!=null)
                _directManipulationProvider.ForceEdit();
        }

        /// <summary>
        /// Ends editing of a grid
        /// </summary>
        public void EndEdit()
        {
            ClearCurrentPeer();
        }

        /// <summary>
        /// Returns <b>true</b> of cell manager can insert cell in the specified direction
        /// </summary>
        /// <param name="direction">Destination direction</param>
        public bool CanInsertCell(CellDirections direction)
        {
            return CellManager != null && CellManager.CanInsertCell(direction);
        }

        /// <summary>
        /// Insert empty cell in the specified direction
        /// </summary>
        /// <param name="direction">Destination direction</param>
        public bool Insert(CellDirections direction)
        {
            var manager = CellManager;
            if (manager != null && manager.CanInsertCell(direction))
            {
                return ExecuteInsideTransaction(SR.TransactionInsertCell,() => manager.InsertCell(direction));
            }
            return false;
        }

        /// <summary>
        /// Implements Tab key manager behavior<br/>
        /// Will turn adorner off if nothing dipslays after
        /// </summary>
        /// <returns>True if handled otherwise false</returns>
        public bool HandleTab()
        {
            // Returns false when no cell manager is active. The adorner is refreshed only on success; nothing
            // is turned off here when Tab is not handled.
            if (CellManager != null && CellManager.HandleTab(_services.ExecuteInsideTransaction))
            {
                TurnOn(CellManager);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Implements Enter key manager behavior<br/>
        /// Will turn adorner off if nothing dipslays after
        /// </summary>
        /// <returns>True if handled otherwise false</returns>
        public bool MoveOrInsertNext()
        {
            // Returns false when no cell manager is active, as HandleTab does.
            if (CellManager != null && CellManager.MoveOrInsertNext(_services.ExecuteInsideTransaction))
            {
                TurnOn(CellManager);
                return true;
            }
            return false;
        }
        #region Implementation
        /// <summary>
        /// Order matters: the adorner goes off and the peer deactivates before the helper overlays
        /// are reset and the reference is dropped.
        /// </summary>
        private void ClearCurrentPeer()
        {
            TurnOff();
            if (DesignPeer != null)
                DesignPeer.Deactivate();

            _helper.Reset();
            _designPeer = null;

        }

        private void TurnOn(ICellManager manager)
        {
            // The peer can refuse activation, and then neither the adorner, the selection nor
            // CellChanged are touched.
            if (!manager.ShouldActivate())
                return;

            var selectedControl = manager.GetSelectedControl();
            _directManipulationProvider.TurnOnFor(manager);
            // Re-selecting the same cell only repositions the adorner, so CellChanged is not
            // raised twice for one cell.
            if (selectedControl != _currentSelectedControl)
            {
                _services.SelectionServices.SelectOnly(((IDesignPeer)manager).Control);
                _currentSelectedControl = selectedControl;
                RaiseCellChanged(manager);
            }
        }

        private void TurnOff()
        {
            // Focus returns to the input host only when an adorner was actually turned off.
            if (_directManipulationProvider.TurnOff())
                _services.InputServices.SetFocus();

            _currentSelectedControl = null;
            RaiseCellChanged(null);
        }

        /// <summary>
        /// Returns true only when func succeeds; on false every change made inside func is rolled
        /// back.
        /// </summary>
        private bool ExecuteInsideTransaction(string description, Func<bool> func)
        {
            var transaction =_services.UndoRedoServices.BeginTransaction(description);
            if (func())
            {
                // Turned on before the commit, so adorner-driven changes fall inside the same undo
                // unit.
                TurnOn(CellManager);
                transaction.CommitChanges();
                return true;
            }
            transaction.RejectChanges();
            return false;
        }

        private void RaiseCellChanged(ICellManager manager)
        {
            if(CellChanged!=null)
                CellChanged(this, new EventArgsFor<ICellManager>(manager));
        }

        private DataObject GetSelectableParent(DataObject cell)
        {
            // Assumes every cell is a ViewElement; any other DataObject throws
            // InvalidCastException. The cell itself is never tested, only its ancestors.
            var parent = ((ViewElement)cell).ParentElement;
            while (parent!=null)
            {
                if(_services.IsSelectable(parent))
                    return parent;

                parent = parent.ParentElement;
            }
            return null;
        }
        #endregion
    }
}
