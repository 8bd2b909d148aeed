/*
 * Collects snap operations and blocks for the current snapping pass, keeping only those at the
 * highest priority seen so far. A store with a lower priority is dropped, and a store with a
 * higher priority clears everything and raises the level. Equal priorities accumulate. Atomic
 * operations are grouped by target type in an array of lazily created collections. Both kinds are
 * also indexed per snap and back from operation to snap. The snap dictionaries are created on the
 * first store, so GetSnaps, GetAllOperations, GetOperationsOfSnap and RemoveOperation need at
 * least one store first.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	public class SnapOperationRepository : ISnapOperationRepository
	{
		#region Members
		private Collection<SnapOperation>[] _operationByTarget;
		private Collection<SnapOperationBlock> _operationBlocks;
		private Dictionary<ISnap, HashSet<ISnapOperation>> _snapsToOperations;
		private Dictionary<ISnapOperation, ISnap> _operationToSnap;
		/// <summary>
		/// Only ever set from true to false; Clear does not reset it, so IsEmpty stays false after
		/// a higher-priority store wipes the contents.
		/// </summary>
		private bool _isEmpty;
		private byte _priority;

		#endregion

		#region Constructor
		public SnapOperationRepository()
		{
			_isEmpty = true;
		} 
		#endregion

		#region Properties
		public bool IsEmpty														{ get { return _isEmpty; } }
		#endregion

		#region ISnapOperationRepository Members

		public IEnumerable<ISnap> GetSnaps()
		{
			return _snapsToOperations.Keys;
		}

		/// <summary>
		/// A read can create the array before any store; its slots stay null until an operation of
		/// that target is stored.
		/// </summary>
		public Collection<SnapOperation>[] GetAtomicOperationsGroupedByTarget()
		{
			if (_operationByTarget == null)
				_operationByTarget = new Collection<SnapOperation>[SnapOperation.TargetCount];
			return _operationByTarget;
		}

		public ICollection<SnapOperationBlock> GetOperationsBlocks()
		{
			return _operationBlocks;
		}
		public IEnumerable<ISnapOperation> GetAllOperations()
		{
			foreach (var hash in _snapsToOperations.Values)
			{
				foreach (var snapOperation in hash)
				{
					yield return snapOperation;
				}
			}
		}

		public ICollection<ISnapOperation> GetOperationsOfSnap(ISnap snap)
		{
			HashSet<ISnapOperation> operations;
			if (_snapsToOperations.TryGetValue(snap, out operations))
				return operations;
			return null;
		}

		public void RemoveOperation(ISnapOperation operation)
		{
			// The operation must have been stored, or the indexer throws KeyNotFoundException. It
			// is removed only from the snap indexes, not from the block list or the per-target
			// collections.
			_snapsToOperations[_operationToSnap[operation]].Remove(operation);
			_operationToSnap.Remove(operation);
		}

		public void StoreOperationBlock(ISnap snap, SnapOperationBlock operationBlock)
		{
			// _priority starts at 0. Stored at level 2, a block with priority 1 is ignored, while
			// one with 3 clears all stored items and becomes the new level.
			if (operationBlock.Priority < _priority)
				return;
			if (operationBlock.Priority > _priority)
			{
				_priority = operationBlock.Priority;
				Clear();
			}
			// Clear empties the block list but keeps it, so this branch runs only on the first
			// block ever stored.
			if (_operationBlocks == null)
			{
				_operationBlocks = new Collection<SnapOperationBlock>();
				Initialize();
			}
			_operationBlocks.Add(operationBlock);
			UpdateSnapToOperationsDictionary(operationBlock, snap);
			_operationToSnap[operationBlock] = snap;
		}

		public void StoreOperation(ISnap snap, SnapOperation operation)
		{
			if (operation.Priority < _priority)
				return;
			if (operation.Priority > _priority)
			{
				_priority = operation.Priority;
				Clear();
			}
			if (_operationByTarget == null)
				_operationByTarget = new Collection<SnapOperation>[SnapOperation.TargetCount];
			// A read may have made the array before any store, so Initialize runs on every store.
			Initialize();
			// One collection per TargetType value, created the first time that target is used.
			var targets = _operationByTarget[(int)operation.TargetType] ?? (_operationByTarget[(int)operation.TargetType] = new Collection<SnapOperation>());
			targets.Add(operation);
			UpdateSnapToOperationsDictionary(operation, snap);
			_operationToSnap[operation] = snap;
		}

		#endregion

		#region Implementation Details

		/// <summary>
		/// Despite the parameter name, this accepts any operation, atomic or block, and creates the
		/// snap's set on first use.
		/// </summary>
		private void UpdateSnapToOperationsDictionary(ISnapOperation operationBlock, ISnap snap)
		{
			HashSet<ISnapOperation> operations;
			if (!_snapsToOperations.TryGetValue(snap, out operations))
				operations = _snapsToOperations[snap] = new HashSet<ISnapOperation>();
			operations.Add(operationBlock);
		}

		private void Clear()
		{
			if (_operationBlocks != null)
				_operationBlocks.Clear();
			if (_operationByTarget != null)
			{
				foreach (var operationsForTarget in _operationByTarget)
				{
					if (operationsForTarget != null)
						operationsForTarget.Clear();
				}
			}
			// Both dictionaries are created together in Initialize, so checking one is enough.
			if (_snapsToOperations != null)
			{
				_snapsToOperations.Clear();
				_operationToSnap.Clear();
			}
		}

		private void Initialize()
		{
			// Because _isEmpty never returns to true, the dictionaries are built once and later
			// reused through Clear.
			if (_isEmpty)
			{
				_snapsToOperations = new Dictionary<ISnap, HashSet<ISnapOperation>>();
				_operationToSnap = new Dictionary<ISnapOperation, ISnap>();
				_isEmpty = false;
			}
		}

		#endregion
	}
}
