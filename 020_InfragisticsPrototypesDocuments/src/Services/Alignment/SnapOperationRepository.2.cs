/*
 * Collects snap operations and keeps only those at the highest priority seen so far. A
 * lower-priority store is ignored, and a higher one clears everything stored before it. Single
 * operations go into an array slot per TargetType, and blocks go into a separate list. Both kinds
 * are also indexed by the snap that created them, in one dictionary from snap to operation set and
 * one from operation to snap. The dictionaries are created on the first store, so GetSnaps,
 * GetAllOperations, GetOperationsOfSnap and RemoveOperation need at least one prior store.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    public class SnapOperationRepository : ISnapOperationRepository
    {
        /// <summary>
        /// Holds one slot per TargetType value, indexed by its int cast. A slot stays null until an
        /// operation with that target is stored.
        /// </summary>
        private Collection<SnapOperation>[] _operationByTarget;
        private Collection<SnapOperationBlock> _operationBlocks;
        private Dictionary<ISnap, HashSet<ISnapOperation>> _snapsToOperations;
        private Dictionary<ISnapOperation, ISnap> _operationToSnap;
        /// <summary>
        /// True until Initialize builds the dictionaries. It never turns back to true, because
        /// Clear empties the dictionaries but keeps them.
        /// </summary>
        private bool _isEmpty;
        /// <summary>
        /// Highest priority accepted so far. It starts at 0 and only rises, so once a higher
        /// priority arrives, lower ones are rejected for the life of this instance.
        /// </summary>
        private byte _priority;

        public SnapOperationRepository()
        {
            _isEmpty = true;
        }

        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }
        }

        public IEnumerable<ISnap> GetSnaps()
        {
            // Requires a prior store, because the dictionary is null until then.
            return _snapsToOperations.Keys;
        }

        /// <summary>
        /// Gets list of collections of operations grouped by SnapOperation.TargetType
        /// </summary>
        public Collection<SnapOperation>[] GetAtomicOperationsGroupedByTarget()
        {
            // Creates the slot array if nothing has been stored yet, so callers always get an
            // array, but its slots may still be null.
            if (_operationByTarget == null)
            {
                _operationByTarget = new Collection<SnapOperation>[SnapOperation.TargetCount];
            }

            return _operationByTarget;
        }

        /// <summary>
        /// Gets list of operation blocks
        /// </summary>
        public ICollection<SnapOperationBlock> GetOperationsBlocks()
        {
            // Null until the first block is stored.
            return _operationBlocks;
        }

        /// <summary>
        /// Gets all the ops, agnostic of type, to allow updating of the visuals
        /// </summary>
        public IEnumerable<ISnapOperation> GetAllOperations()
        {
            // Yields blocks and single operations together, snap by snap, since both kinds are
            // registered under their snap.
            foreach (var hash in _snapsToOperations.Values)
            {
                foreach (ISnapOperation operation in hash)
                {
                    yield return operation;
                }
            }
        }

        /// <summary>
        /// Gets all the operations that the specified snap created
        /// </summary>
        public ICollection<ISnapOperation> GetOperationsOfSnap(ISnap snap)
        {
            HashSet<ISnapOperation> ops;
            if (_snapsToOperations.TryGetValue(snap, out ops))
            {
                return ops;
            }

            // Returns null, not an empty collection, for a snap that stored nothing.
            return null;
        }

        public void RemoveOperation(ISnapOperation operation)
        {
            // Only the snap indexes are updated: the operation stays in its target slot or block
            // list, and an emptied set stays under its snap key. An operation that was never
            // stored throws KeyNotFoundException here.
            ISnap snap = _operationToSnap[operation];
            HashSet<ISnapOperation> ops = _snapsToOperations[snap];

            ops.Remove(operation);
            _operationToSnap.Remove(operation);
        }

        public void StoreOperationBlock(ISnap snap, SnapOperationBlock operationBlock)
        {
            // Priority gate example: with blocks stored at 1, a block at 0 is dropped, a block at
            // 2 clears everything and becomes the new level, and another block at 1 is added
            // alongside the others.
            if (operationBlock.Priority < this._priority)
            {
                return;
            }
            else if (operationBlock.Priority > this._priority)
            {
                this._priority = operationBlock.Priority;
                this.Clear();
            }

            if (_operationBlocks == null)
            {
                _operationBlocks = new Collection<SnapOperationBlock>();
                // The block path calls Initialize only when its list is first made. That still
                // creates the dictionaries if no single operation came first, because _isEmpty
                // stays true until Initialize runs.
                this.Initialize();
            }

            _operationBlocks.Add(operationBlock);

            this.UpdateSnapToOperationsDictionary(operationBlock, snap);
            // The block itself, not its member operations, is what maps back to the snap.
            this._operationToSnap[operationBlock] = snap;
        }

        public void StoreOperation(ISnap snap, SnapOperation operation)
        {
            if (operation.Priority < _priority)
            {
                return;
            }
            else if (operation.Priority > this._priority)
            {
                this._priority = operation.Priority;
                this.Clear();
            }

            if (_operationByTarget == null)
            {
                _operationByTarget = new Collection<SnapOperation>[SnapOperation.TargetCount];
            }

            // Runs on every store: GetAtomicOperationsGroupedByTarget may have made the array
            // before the dictionaries exist.
            this.Initialize();

            // The TargetType cast to int picks the slot. The array length is
            // SnapOperation.TargetCount.
            var ops = this._operationByTarget[(int)operation.TargetType];

            if (ops == null)
            {
                ops = this._operationByTarget[(int)operation.TargetType] = new Collection<SnapOperation>();
            }

            ops.Add(operation);

            this.UpdateSnapToOperationsDictionary(operation, snap);
            this._operationToSnap[operation] = snap;
        }

        /// <summary>
        /// Adds the operation to the snap's set, creating the set on first use. Storing the same
        /// operation again leaves the set unchanged.
        /// </summary>
        private void UpdateSnapToOperationsDictionary(ISnapOperation operationBlock, ISnap snap)
        {
            HashSet<ISnapOperation> ops;
            if (!_snapsToOperations.TryGetValue(snap, out ops))
            {
                ops = _snapsToOperations[snap] = new HashSet<ISnapOperation>();
            }

            ops.Add(operationBlock);
        }

        /// <summary>
        /// Empties the collections in place instead of replacing them, so the array, list and
        /// dictionaries stay allocated. The current priority is left as it is.
        /// </summary>
        private void Clear()
        {
            if (_operationBlocks != null)
            {
                this._operationBlocks.Clear();
            }

            if ( _operationByTarget != null )
            {
                foreach (Collection<SnapOperation> ops in _operationByTarget)
                {
                    if (ops != null)
                    {
                        ops.Clear();
                    }
                }
            }

            if( _snapsToOperations != null )
            {
                // Both dictionaries are created together in Initialize, so one null check covers
                // both.
                _snapsToOperations.Clear();
                _operationToSnap.Clear();
            }
        }

        private void Initialize()
        {
            // Runs once per instance; later calls do nothing.
            if (_isEmpty)
            {
                _snapsToOperations = new Dictionary<ISnap, HashSet<ISnapOperation>>();
                _operationToSnap = new Dictionary<ISnapOperation, ISnap>();
                _isEmpty = false;
            }
        }
    }
}
