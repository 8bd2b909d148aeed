/*
 * Keeps the editor's set of selected data objects and reports each change through
 * SelectionChanged. The event passes the objects that left the selection first and those that
 * joined second. Every mutating method updates the set before raising the event, and raises
 * nothing when the set ends up unchanged. The nested UnselectOnRemove helper, created by the
 * constructor, listens to the model and undo/redo services so that objects detached from the model
 * drop out of the selection. Outside a transaction this happens at once; inside one it happens in
 * a single batch when the transaction ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;

namespace Infragistics.Designers.Services
{
    [Export(typeof(ISelectionServices))]
    [PartMetadata("Accessibility", "Public")]
    internal class SelectionServices : ISelectionServices
    {
        /// <summary>
        /// Backing set for Selection. Because it is a HashSet, Add and Remove report whether
        /// membership actually changed, and every method uses that result to decide whether to
        /// raise the event.
        /// </summary>
        private readonly HashSet<DataObject> _selectedObjects;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        [ImportingConstructor]
        internal SelectionServices(IModelServices modelServices, IUndoRedoServices undoRedoServices)
        {
            _selectedObjects = new HashSet<DataObject>();
            // The helper is not stored here; it stays alive through the handlers it attaches to
            // the model and undo/redo services. _selectedObjects must already exist because those
            // handlers call back into this instance.
            UnselectOnRemove.Register(this, modelServices, undoRedoServices);
        }

        #region Selection Operations

        /// <inheritdoc />
        public void Select(DataObject model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // Add returns false for an object that is already selected, so selecting it again
            // raises no event.
            if (_selectedObjects.Add(model))
            {
                RaiseSelectionChanged(DataObject.EmptyDataObjects, new[] { model });
            }
        }

        /// <inheritdoc />
        public void Select(IEnumerable<DataObject> models)
        {
            // Created only when the first object is newly added, so a call that adds nothing
            // allocates no list and raises no event. An object repeated in models is reported
            // once, because its second Add returns false.
            List<DataObject> selectedObjects = null;
            foreach (var model in models)
            {
                if (_selectedObjects.Add(model))
                {
                    if (selectedObjects == null)
                    {
                        selectedObjects = new List<DataObject>();
                    }

                    selectedObjects.Add(model);
                }
            }

            if (selectedObjects != null)
            {
                RaiseSelectionChanged(DataObject.EmptyDataObjects, selectedObjects);
            }
        }

        /// <inheritdoc />
        public void Unselect(DataObject model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (_selectedObjects.Remove(model))
            {
                RaiseSelectionChanged(new[] { model }, DataObject.EmptyDataObjects);
            }
        }

        /// <inheritdoc />
        public void Unselect(IEnumerable<DataObject> models)
        {
            List<DataObject> unselectedObjects = null;
            // ToList takes a snapshot of the input first, so passing Selection itself does not
            // modify a HashSet while it is being enumerated.
            foreach (var model in models.ToList())
            {
                if (_selectedObjects.Remove(model))
                {
                    if (unselectedObjects == null)
                    {
                        unselectedObjects = new List<DataObject>();
                    }

                    unselectedObjects.Add(model);
                }
            }

            if (unselectedObjects != null)
            {
                RaiseSelectionChanged(unselectedObjects, DataObject.EmptyDataObjects);
            }
        }

        /// <inheritdoc />
        public void SelectOnly(DataObject model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // Holds the object being added: empty when model was already selected, otherwise model
            // alone. Removing model from the set first keeps it out of the unselected snapshot.
            // For example, with {A, B} selected, SelectOnly(B) reports removed [A] and added [];
            // SelectOnly(C) reports removed [A, B] and added [C].
            DataObject[] removedObjects = DataObject.EmptyDataObjects;
            if (!_selectedObjects.Remove(model))
            {
                removedObjects = new[] { model };
            }

            var unselectedObjects = _selectedObjects.ToArray();
            _selectedObjects.Clear();
            _selectedObjects.Add(model);

            // Calling this with the only object already selected leaves both lists empty and
            // raises nothing.
            if (unselectedObjects.Length > 0 || removedObjects.Length > 0)
            {
                RaiseSelectionChanged(unselectedObjects, removedObjects);
            }
        }

        /// <inheritdoc />
        public void SelectOnly(IEnumerable<DataObject> newSelection)
        {
            if (newSelection == null)
            {
                // A null sequence is ignored and does not clear the selection.
                return;
            }

            // After the loop, existingSelection holds only the selected objects that are absent
            // from newSelection, and removedObjects holds the new objects that were not yet
            // selected; removedObjects is reported as the added list.
            var existingSelection = _selectedObjects.ToList();
            List<DataObject> removedObjects = new List<DataObject>();
            foreach (var model in newSelection)
            {
                if (model == null)
                {
                    // Thrown before the set is touched, so a null element leaves the selection as
                    // it was.
                    throw new NullReferenceException();
                }

                if (!existingSelection.Remove(model))
                {
                    removedObjects.Add(model);
                }
            }

            foreach (var model in existingSelection)
            {
                _selectedObjects.Remove(model);
            }

            foreach (var addedObject in removedObjects)
            {
                _selectedObjects.Add(addedObject);
            }

            // For example, with {A, B} selected and newSelection [B, C], A is removed and C is
            // added, and the event reports removed [A] and added [C].
            if (existingSelection.Count > 0 || removedObjects.Count > 0)
            {
                RaiseSelectionChanged(existingSelection, removedObjects);
            }
        }

        /// <inheritdoc />
        public bool UnselectAll()
        {
            if (Selection.Count > 0)
            {
                // The set is copied before Clear because the event must carry the objects that
                // were selected; the method returns whether anything was cleared.
                DataObject[] oldSelection = _selectedObjects.ToArray();
                _selectedObjects.Clear();
                RaiseSelectionChanged(oldSelection, DataObject.EmptyDataObjects);
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public bool IsSelected(DataObject model)
        {
            return _selectedObjects.Contains(model);
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        public HashSet<DataObject> Selection
        {
            get
            {
                // Returns the live set rather than a copy, so changes made through it do not raise
                // SelectionChanged.
                return _selectedObjects;
            }
        }

        /// <inheritdoc />
        public bool IsSelectionEmpty
        {
            get { return _selectedObjects.Count == 0; }
        }

        /// <inheritdoc />
        public bool IsMultipleSelection
        {
            get { return _selectedObjects.Count > 1; }
        }

        /// <inheritdoc />
        public bool IsSingleSelection
        {
            get { return _selectedObjects.Count == 1; }
        }

        #endregion

        #region Private members

        private void RaiseSelectionChanged(IList<DataObject> removed, IList<DataObject> added)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value,
            // even if a handler is removed in between.
            var handler = SelectionChanged;
            if (handler != null)
            {
                SelectionChangedEventArgs args = new SelectionChangedEventArgs(removed, added);
                handler(this, args);
            }
        }

        /// <summary>
        /// Helper class for deselecting objects when they get unparented.  
        /// When non-transacted (such as via "Delete") the model is detached, deselect it.
        /// When transacted, deselect any detached during the transaction once it ends.
        /// If a detached value gets attached during the transaction, discard (don't deselect it).
        /// </summary>
        private class UnselectOnRemove
        {
            private readonly ISelectionServices _selectionServices;
            private readonly IModelServices _modelServices;
            private readonly IUndoRedoServices _undoRedoServices;
            /// <summary>
            /// Objects detached during the current transaction and not reattached since; the set is
            /// emptied when the transaction ends.
            /// </summary>
            private readonly HashSet<DataObject> _detachedObjects;

            private UnselectOnRemove(ISelectionServices selectionServices, IModelServices modelServices, IUndoRedoServices undoRedoServices)
            {
                _selectionServices = selectionServices;
                _modelServices = modelServices;
                _undoRedoServices = undoRedoServices;
                _detachedObjects = new HashSet<DataObject>();
            }

            public static void Register(ISelectionServices selectionServices, IModelServices modelServices, IUndoRedoServices undoRedoServices)
            {
                UnselectOnRemove unselect = new UnselectOnRemove(selectionServices, modelServices, undoRedoServices);
                unselect.Register();
            }

            private void Register()
            {
                _modelServices.ModelDetached += OnModelDetached;
                _modelServices.ModelAttached += OnModelAttached;
                _undoRedoServices.Ended += OnTransactionEnded;
            }

            private void OnModelDetached(object sender, DataObjectDetachedEventArgs e)
            {
                // A detach inside a transaction may be followed by an attach of the same object,
                // so the unselect decision is deferred to OnTransactionEnded.
                if (_undoRedoServices.IsTransactionInProgress)
                {
                    _detachedObjects.Add(e.Object);
                    return;
                }

                if (_selectionServices.IsSelected(e.Object))
                {
                    _selectionServices.Unselect(e.Object);
                }
            }

            private void OnModelAttached(object sender, DataObjectAttachedEventArgs e)
            {
                if (_undoRedoServices.IsTransactionInProgress)
                {
                    // Reattaching an object within the same transaction cancels its pending
                    // unselect; an attach outside a transaction changes nothing.
                    _detachedObjects.Remove(e.Object);
                }
            }

            private void OnTransactionEnded(object sender, UndoableTransactionEventArgs e)
            {
                if (_detachedObjects.Count > 0)
                {
                    // Unselect skips objects that are no longer selected and raises one event for
                    // the rest. The set is cleared afterwards so the next transaction starts
                    // empty.
                    _selectionServices.Unselect(_detachedObjects);
                    _detachedObjects.Clear();
                }
            }
        }
        #endregion
    }
}
