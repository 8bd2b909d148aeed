using System;
using System.Collections.Generic;

namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// A data transaction
    /// </summary>
    public class DataTransaction : IDataTransaction, IDisposable
    {
        private readonly TransactionManager _manager;
        /// <summary>
        /// A child shares its parent's log. _logStart marks where its own operations begin, so
        /// rejecting a child undoes only that tail.
        /// </summary>
        private readonly List<DataOperation> _log;
        private readonly int _logStart;
        private readonly DataTransaction _parentTransaction;

        private bool _committed;
        private bool _rejected;
        private bool _disposed;

        /// <summary>
        /// Hashes of each changed object and property, ORed together. A pair whose bits are all set
        /// may have been recorded; a miss means it was not.
        /// </summary>
        private long _propertiesChangedHash;

        private DataOperation[] _operations;

        /// <summary>
        /// Built only once a repeat change is possible. Maps an object and property to the value
        /// first recorded.
        /// </summary>
        private Dictionary<DataOperation, ValueEntry>  _validOperations;
        /// <summary>
        /// The number of property operations whose value has been set back to the recorded one.
        /// </summary>
        private int _invalidOperationCount;

        /// <summary>
        /// Creates a new data transaction
        /// </summary>
        /// <param name="context">The model for which a transaction is being created.</param>
        /// <param name="parentTransaction">The parent transaction if this is a child transaction.</param>
        protected internal DataTransaction(TransactionManager context, DataTransaction parentTransaction)
        {
            _manager = context;
            _parentTransaction = parentTransaction;

            if (_parentTransaction == null)
            {
                _log = new List<DataOperation>();
                _logStart = 0;
            }
            else
            {
                _log = _parentTransaction._log;
                _logStart = _log.Count;
            }
        }

        /// <summary>
        /// Gets whether the transaction the result of an undo operation
        /// </summary>
        public bool IsUndo { get { return false; } }

        /// <summary>
        /// Gets whether the transaction is the result of a redo operation
        /// </summary>
        public bool IsRedo { get { return false; } }

        /// <summary>
        /// Gets whether the transaction was committed
        /// </summary>
        public bool Committed
        {
            get { return _committed; }
        }

        /// <summary>
        /// Gets whether the transaction was rejected
        /// </summary>
        public bool Rejected
        {
            get { return _rejected; }
        }

        /// <summary>
        /// Gets or sets the description of the transaction
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Returns the operations performed in the transaction.
        /// </summary>
        /// <value>The operations.</value>
        /// <remarks>
        /// As long as the transaction has not been commited or rejected, these operations will be changed.
        /// Once the transaction has been commited or rejected, calling this funtion will return
        /// a status of the operations when the transaction was committed or rejected.
        /// </remarks>
        public DataOperation[] Operations
        {
            get
            {
                if (_operations == null)
                {
                    // When every logged operation was changed back, the transaction has no
                    // operations and commits no task. Otherwise the whole range is copied,
                    // reverted entries included.
                    if (_invalidOperationCount == (_log.Count - _logStart))
                        _operations = new DataOperation[0];
                    else
                    {
                        _operations = new DataOperation[_log.Count - _logStart];
                        _log.CopyTo(_logStart, _operations, 0, _operations.Length);
                    }
                }

                // Cached until the next recorded change clears it.
                return _operations;
            }
        }

        /// <summary>
        /// Gets the parent transaction.
        /// </summary>
        /// <value>The parent transaction.</value>
        internal DataTransaction Parent { get { return _parentTransaction; } }

        /// <summary>
        /// Gets the manager.
        /// </summary>
        /// <value>The manager.</value>
        protected internal TransactionManager Manager { get { return _manager; } }

        /// <summary>
        /// Commits the changes made in the transaction
        /// </summary>
        /// <exception cref="InvalidOperationException">The transaction was already committed.
        /// -or-
        /// The transaction was already rejected and could not commit
        /// changes.</exception>
        public void CommitChanges()
        {
            if (this._committed)
                throw new InvalidOperationException(SR.TransactionAlreadyCommited);

            if (this._rejected)
                throw new InvalidOperationException(SR.TransactionWasRejectedCannotCommitChanges);

            try
            {
                // A throwing before-commit handler rejects the transaction and rethrows.
                this.Manager.NotifyBeforeCommit();
            }
            catch
            {
                this.RejectChanges();
                throw;
            }
           
            // Set before the manager is told; from here on, the Mark methods record nothing.
            this._committed = true;
            this.Manager.CommitTransaction(this);
            this.Manager.NotifyTransactionEnded(this);
        }

        /// <summary>
        /// Sets the description and commits the changes made in the transaction
        /// </summary>
        /// <param name="description">The description of the transaction</param>
        public void CommitChanges(string description)
        {
            this.Description = description;
            this.CommitChanges();
        }

        /// <summary>
        /// Rejects the changes that were made during the transaction.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        ///   <para>The transaction was previously rejected.</para>
        ///   <para>-or-</para> 
        ///   <para>The transaction was not the currently active transaction and could not reject
        ///   it's changes.</para>
        /// </exception>
        /// <remarks>
        /// A child transaction can be rejected only if its parent transaction is the currently
        /// active transaction.
        /// </remarks>
        public void RejectChanges()
        {
            RejectChanges(false);
        }

        /// <summary>
        /// Disposes the data transaction, rejecting its changes if it was neither committed
        /// nor rejected.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Marks that a collection was created.
        /// </summary>
        /// <param name="collection">The collection.</param>
        protected internal virtual void MarkCollectionCreated(IDataCollection collection)
        {
        }

        /// <summary>
        /// Marks that items were removed from or added to the collection
        /// </summary>
        /// <param name="collection">The collection that was changed.</param>
        /// <param name="oldItem">If items were removed, this is the item or array of items that
        /// were removed from <paramref name="collection"/>.</param>
        /// <param name="oldStartingIndex">The index where items were removed.</param>
        /// <param name="oldItemArray">If true, the items removed was an array of one or more items.
        /// If false, one item was removed.</param>
        /// <param name="newItem">If items were added, this is the item or array of items that
        /// were added to <paramref name="collection"/>.</param>
        /// <param name="newStartingIndex">The index where items were added.</param>
        /// <param name="newItemArray">If true, the items added was an array of one or more items.
        /// If false, one item was added.</param>
        /// <remarks>
        /// If the <paramref name="oldItemArray"/> is true, then the <paramref name="oldItem"/> is an array
        /// of values, otherwise the <paramref name="oldItem"/> is a single item.  Similarly, the
        /// <paramref name="newItemArray"/> and <paramref name="newItem"/> are related.  
        /// </remarks>
        protected internal virtual void MarkCollectionChanged(IDataCollection collection, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray)
        {
            // A collection without an owner property is still recorded.
            if (_committed || IgnoreProperty(collection.OwnerProperty))
                return;
            
            // The remove is logged before the add, so undoing in reverse removes the new items
            // before the old ones are reinserted.
            if (oldItem != null)
            {
                if (oldItemArray)
                {
                    object[] oldItems = (object[])oldItem;
                    // Empty arrays record nothing.
                    if (oldItems.Length > 0)
                        this.Add(DataOperation.CreateCollectionRemoveArray(collection, oldStartingIndex, oldItems));
                }
                else
                    this.Add(DataOperation.CreateCollectionRemove(collection, oldStartingIndex, oldItem));
            }

            if (newItem != null)
            {
                if (newItemArray)
                {
                    object[] newItems = (object[])newItem;
                    if (newItems.Length > 0)
                        this.Add(DataOperation.CreateCollectionAddArray(collection, newStartingIndex, newItems));
                }
                else
                    this.Add(DataOperation.CreateCollectionAdd(collection, newStartingIndex, newItem));
            }

            _operations = null;
        }

        /// <summary>
        /// Marks that a property is about to be changed on an object.
        /// </summary>
        /// <param name="obj">The object on which the property is being changed.</param>
        /// <param name="property">The property being changed.</param>
        /// <param name="oldValue">The old value of the <paramref name="property"/>.</param>
        /// <param name="newValue">The new value of the <paramref name="property"/>.</param>
        protected internal virtual void MarkPropertyChanged(DataObject obj, DataProperty property, object oldValue, object newValue)
        {
            if (_committed || IgnoreProperty(property))
                return;

            DataOperation operation;

            // The same combination as DataOperation.GetHashCode, widened to long.
            long hash = obj.GetHashCode() | property.GlobalIndex;

            if ((_propertiesChangedHash & hash) == hash)
            {
                //// If the operation found its value might not be its current value, so we need
                //// create a dictionary of DataOperationEntry to track if their values are no changed
                //// after the initial operation.
                if (_validOperations == null)
                {
					// On the first possible repeat, the dictionary is filled with the property
					// operations logged so far, all marked valid.
					_validOperations = new Dictionary<DataOperation, ValueEntry>(
						new DataOperationObjectPropertyComparer());

                    for (int i = _logStart; i < _log.Count; i++)
                    {
                        var op = _log[i];

                        if (!op.IsCollection && !_validOperations.ContainsKey(op))
                            _validOperations.Add(op, new ValueEntry(op.Value, true));
                    }
                }

                // Keyed by object and property only, so it finds the earlier entry whatever the
                // values.
                operation = DataOperation.CreatePropertyChanged(obj, property, oldValue);

                ValueEntry entry;
                if (_validOperations.TryGetValue(operation, out entry))
                {
                    //// previously changed and was wrong, so update to this one
                    if (!entry.IsValid)
                    {
                        _validOperations[operation] = new ValueEntry(operation.Value, true);
                        _invalidOperationCount--;
                        return;
                    }

                    //// previously changed and value changed back
                    if (object.Equals(entry.OriginalValue, newValue))
                    {
                        _validOperations[operation] = new ValueEntry(operation.Value, false);
                        _invalidOperationCount++;
                    }

                    // A repeat never adds a log entry; the first one already holds the value to
                    // restore.
                    return;
                }
                else
                    _validOperations.Add(operation, new ValueEntry(operation.Value, true));

            }
            else
            {
                operation = DataOperation.CreatePropertyChanged(obj, property, oldValue);
                // Once created, the dictionary must hold every logged property operation.
                if (_validOperations != null)
                    _validOperations.Add(operation, new ValueEntry(operation.Value, true));
            }


            this.Add(operation);
            _propertiesChangedHash |= hash;

            _operations = null;
        }


        /// <summary>
        /// Disposes the transaction
        /// </summary>
        /// <param name="disposing">If true, the transaction is being disposed explicitly and
        /// its pending changes are rejected</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // An open transaction is rejected with forced notification, and any exception
                    // is swallowed.
                    if (!(_committed || _rejected))
                    {
                        try
                        {
                            this.RejectChanges(true);
                        }
                        catch { } // ok if this thows
                    }

                }
                _disposed = true;
            }
        }

        private static bool IgnoreProperty(DataProperty property)
        {
            // Null means a collection change without an owner property, and it is recorded.
            return property != null && (!property.IsUndoable || property == DataId.UuidExtensionProperty);
        }
        
        
        /// <summary>
        /// Rejects the changes that were made during the transaction.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// <para>The transaction is was already committed.
        /// -or-
        /// The transaction was previously rejected.</para>
        /// -or- 
        /// <para>The transaction was not the currently active transaction and could not reject it's changes.</para>
        /// </exception>
        /// <param name="forceNotificationOnError">If true, then the <see cref="ITransactionManager.TransactionRejected"/>
        /// will be notified even if an exception is thrown before rejecting changes.</param>
        /// <remarks>
        /// A child transaction can be rejected only if its parent transaction is the currently
        /// active transaction.
        /// </remarks>
        private void RejectChanges(bool forceNotificationOnError)
        {
            bool changedApplied = false;
            try
            {
                if (_committed)
                    throw new InvalidOperationException(SR.TransactionWasCommitCannotRejectChanges);

                if (_rejected)
                    throw new InvalidOperationException(SR.TransactionAlreadyRejected);

                // Only the manager's active transaction can be rejected.
                if (_manager.ActiveTransaction != this)
                    throw new InvalidOperationException(SR.TransactionNoActiveCannotCommitOrRejectChanges);

                // Last to first, including operations a child appended after _logStart.
                for (int i = _log.Count - 1; i >= _logStart; i--)
                    _log[i].Undo();

                // The log is cut back to where this transaction began.
                if (_logStart == 0)
                    _log.Clear();
                else
                    _log.RemoveRange(_logStart, _log.Count - _logStart);

                changedApplied = true;
            }
            finally
            {
                // With forceNotificationOnError, the transaction is marked rejected and the
                // manager told even if a check or an undo threw.
                if (changedApplied || forceNotificationOnError)
                {
                    _rejected = true;
                    this._manager.RejectTransaction();
                    _manager.NotifyTransactionEnded(this);
                }
            }         
        }

        private void Add(DataOperation operation)
        {
            _log.Add(operation);
            
        }

        /// <summary>
        /// Equal when object and property match, ignoring index and value. DataOperation's hash
        /// uses only those two.
        /// </summary>
        private class DataOperationObjectPropertyComparer : IEqualityComparer<DataOperation>
        {
            public bool Equals(DataOperation x, DataOperation y)
            {
                return x.Property == y.Property && x.Object == y.Object;
            }

            public int GetHashCode(DataOperation obj)
            {
                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// The value first recorded for an object and property, and whether that change still
        /// stands.
        /// </summary>
        private struct ValueEntry
        {
            private readonly object _originalValue;

            private readonly bool _isValid;

            public ValueEntry(object originalValue, bool isValid)
            {
                _originalValue = originalValue;
                _isValid = isValid;
            }

            public object OriginalValue { get { return _originalValue; } }

            public bool IsValid { get { return _isValid; } }
        }
    }
}
