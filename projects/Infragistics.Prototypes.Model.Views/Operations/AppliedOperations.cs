/*
 * Keeps the ordered list of operations applied to a view and undoes them. Insert and Remove track
 * a start time and a rollback duration, which is the latest end time among entries that have a
 * rollback action; Rollback uses both to judge how far the effects have progressed. Rollback takes
 * the tail of the list out through GetOperationsToRollback and walks it from last to first. Each
 * rollback action gets a RollbackContext whose begin offset and speed factor are scaled from the
 * elapsed time, and every animation queued goes into one shared list that Rollback returns. A
 * nested counter calls the caller's onEnded once every removed operation has reported its end.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Animations;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	public class AppliedOperations
	{
        private readonly DataCollection<IAppliedOperation> _appliedOperations;
        /// <summary>
        /// Set from TimeHost.CurrentMilliseconds when an operation is inserted into an empty list;
        /// Rollback measures elapsed time from here.
        /// </summary>
        private long _startTime;
        /// <summary>
        /// Largest StartAt + Duration among entries with a RollbackAction; entries without one
        /// never raise it, and 0 means no timed rollback.
        /// </summary>
        private int _rollbackDuration;

	    public AppliedOperations()
	    {
            _appliedOperations = new DataCollection<IAppliedOperation>();
	    }

        public int Count
        {
            get { return _appliedOperations.Count; }
        }

        public IEnumerable<IAppliedOperation> Operations
        {
            get { return _appliedOperations; }
        }

	    /// <summary>
	    /// Each entry is cancelled but stays in the collection; only the rollback duration is
	    /// reset, and the start time is kept.
	    /// </summary>
	    public void Cancel()
	    {
            foreach (var op in _appliedOperations)
            {
                op.Cancel();
            }
            _rollbackDuration = 0;
	    }

        /// <summary>
        /// The manager is given the inner collection itself, not this wrapper.
        /// </summary>
        public void Attach(ITransactionManager manager)
        {
            manager.Attach(_appliedOperations);
        }

        public void Detach(ITransactionManager manager)
        {
            manager.Detach(_appliedOperations);
        }

	    public void Add(IAppliedOperation operation)
	    {
            Insert(operation, _appliedOperations.Count);
	    }

	    /// <summary>
	    /// For example, inserting an operation with StartAt 200 and Duration 300 into an empty list
	    /// stamps the start time and sets the rollback duration to 500. A later one ending at 400
	    /// leaves it at 500.
	    /// </summary>
	    public void Insert(IAppliedOperation operation, int index)
	    {
            if (_appliedOperations.Count == 0)
            {
                _startTime = TimeHost.CurrentMilliseconds;
                _rollbackDuration = 0;
            }

            _appliedOperations.Insert(index, operation);
            if (operation.RollbackAction != null &&
                operation.StartAt + operation.Duration > _rollbackDuration)
            {
                _rollbackDuration = operation.StartAt + operation.Duration;
            }
	    }

        /// <summary>
        /// Removes only the first entry whose Definition matches and returns its rollback action
        /// without running it. If the removed entry set the current maximum, the duration is
        /// rescanned; otherwise it cannot have changed. Returns null when nothing matches.
        /// </summary>
        public RollbackAction Remove(Operation operation)
        {
            for (int i = 0; i < _appliedOperations.Count; i++)
            {
                IAppliedOperation appliedOperation = _appliedOperations[i];
                if (appliedOperation.Definition == operation)
                {
                    RollbackAction action = appliedOperation.RollbackAction;

                    _appliedOperations.RemoveAt(i);
                    if (appliedOperation.RollbackAction != null &&
                        appliedOperation.StartAt + appliedOperation.Duration == _rollbackDuration)
                    {
                        UpdateDuration();
                    }

                    return action;
                }
            }
            return null;
        }


        /// <summary>
        /// Full rescan over the remaining entries, needed because the removed maximum cannot be
        /// undone incrementally; an empty list gives 0.
        /// </summary>
        private void UpdateDuration()
        {
            int maxDuration = 0;

            for (int i = 0; i < _appliedOperations.Count; i++)
            {
                var op = _appliedOperations[i];
                if (op.RollbackAction != null &&
                    op.StartAt + op.Duration > maxDuration)
                {
                    maxDuration = op.StartAt + op.Duration;
                }
            }

            _rollbackDuration = maxDuration;
        }

        public IList<IAnimationInstance> Rollback(View view, bool applyTransition, double speedUp, Action onEnded)
        {
            return Rollback(view, applyTransition, speedUp, onEnded, null, false);
        }

        /// <summary>
        /// With no fromOperation every entry is rolled back. The chosen entries are removed from
        /// the list before any action runs, so they cannot be rolled back twice. If nothing is
        /// chosen, onEnded runs at once and an empty array is returned.
        /// </summary>
        public IList<IAnimationInstance> Rollback(View view, bool applyTransition, double speedUp, Action onEnded, Operation fromOperation, bool includeFromOperation)
        {
            var operationsToRollback = GetOperationsToRollback(fromOperation, includeFromOperation);

            if (operationsToRollback.Length == 0)
            {
                if (onEnded != null)
                {
                    onEnded();
                }
                return new IAnimationInstance[0];
            }

            var pendingAnimations = new List<IAnimationInstance>();

            // Clamped to the rollback duration. Example: duration 1000 and 1500 ms since the start
            // gives 1000.
            int elapsed = _rollbackDuration != 0 ? Math.Min(_rollbackDuration, (int)(TimeHost.CurrentMilliseconds - _startTime)) : 0;

            view.IsApplyingOperation = true;
            try
            {
                // The counter expects one report per removed operation. Each branch below reports
                // exactly once, either directly or after its context ends.
                var monitor = 
                    onEnded == null ? 
                        null : 
                        new EventHandler<RollbackEndedEventArgs>(
                            new RollbackMonitor(
                                    onEnded, 
                                    operationsToRollback.Length).RollbackCompleted);

                // Example: elapsed 600 of 1000 gives fraction 0.6, and with speedUp 2 the factor
                // is 1.2. Once elapsed reaches the duration the fraction is 1.
                double fraction = elapsed < _rollbackDuration && _rollbackDuration > 0 ? (double)elapsed / (double)_rollbackDuration : 1;

                var speedUpFactor = fraction * speedUp;

                // Walks backwards so the most recently applied operation is undone first.
                for (int i = operationsToRollback.Length - 1; i >= 0; i--)
                {
                    var op = operationsToRollback[i];
                    if (op.IsActive || op.IsEnded)                    
                    {

                        if (op.RollbackAction == null)
                        {
                            if (monitor != null)
                            {
                                monitor(op, new RollbackEndedEventArgs(true));
                            }

                            continue;
                        }

                        RollbackContext context;
                        if (elapsed == 0)
                        {
                            context = new RollbackContext(applyTransition, 0, speedUpFactor, pendingAnimations);
                        }
                        else
                        {
                            // Example with elapsed 600: an operation ending at 400 gives start 400
                            // and a rollback span of 200. One ending at 800 gives start 600 and a
                            // span of 0, so it begins immediately.
                            int start = Math.Min(op.StartAt + op.Duration, elapsed);

                            int rollbackDuration = elapsed - start;

                            if (rollbackDuration == 0)
                            {
                                context = new RollbackContext(applyTransition, 0, speedUpFactor, pendingAnimations);
                            }
                            else
                            {
                                long beginTicks;
                                if (applyTransition)
                                {
                                    if (rollbackDuration == elapsed)
                                    {
                                        //if the rollback is going from the start apply the speedUp
                                        beginTicks = (long)(rollbackDuration * speedUp);
                                    }
                                    else
                                    {
                                        //apply animations in increments
                                        beginTicks = (long)(rollbackDuration * speedUpFactor);
                                    }
                                }
                                else
                                {
                                    beginTicks = 0;
                                }

                                // The offset computed in milliseconds is scaled by 10,000, the
                                // number of 100-nanosecond ticks per millisecond. Example: 200 ×
                                // 1.2 = 240 ms becomes 2,400,000 ticks.
                                context = new RollbackContext(applyTransition, beginTicks * 10000L, speedUpFactor, pendingAnimations);
                            }
                        }

                        if (monitor != null)
                        {
                            // Counts this operation only when its action later calls NotifyEnded
                            // on the context.
                            context.CallAfterEnded(monitor);
                        }
                        op.RollbackAction(context);
                    }
                    else
                    {
                        // Operations that are neither active nor ended are cancelled instead of
                        // rolled back and reported as not completed.
                        op.Cancel();

                        if (monitor != null)
                        {
                            monitor(op, new RollbackEndedEventArgs(false));
                        }
                    }
                }
            }
            finally
            {
                view.IsApplyingOperation = false;
            }

            return pendingAnimations;
        }

        /// <summary>
        /// Matches by Definition and takes the first hit. Throws when none is found, unless
        /// throwIfNotFound is false, in which case it returns null.
        /// </summary>
        internal IAppliedOperation GetAppliedOperation(Operation operation, bool throwIfNotFound = true)
        {
            var applied = _appliedOperations.FirstOrDefault(
                        rollbackOperation => rollbackOperation.Definition == operation
                );

            if (applied == null)
            {
                if (throwIfNotFound)
                {
                    throw DataContract.RaiseArgumentException("operation", "Operation {0} is not applied", operation);
                }
            }

            return applied;
        }
        
        /// <summary>
        /// Counts down one per report and calls onEnded when the count reaches exactly zero.
        /// Reports beyond that count do not call it again.
        /// </summary>
        class RollbackMonitor
        {
            private readonly Action _onEnded;
            private int _pendingActions;

            public RollbackMonitor(Action onEnded, int pendingActions)
            {
                _onEnded = onEnded;
                _pendingActions = pendingActions;
            }

            public void RollbackCompleted(object sender, RollbackEndedEventArgs e)
            {
                _pendingActions--;
                if (_pendingActions == 0)
                {
                    _onEnded();
                }
            }
        }

        /// <summary>
        /// Example with [A, B, C]: from B excluding it returns [C], and including it returns [B,
        /// C]. An unknown fromOperation, or an excluded last entry, returns an empty array and
        /// removes nothing. Otherwise the tail is copied, then removed from the list.
        /// </summary>
        private IAppliedOperation[] GetOperationsToRollback(Operation fromOperation, bool includeFromOperation)
        {
            int startIndex;
            if (fromOperation == null)
            {
                startIndex = 0;
            }
            else
            {
                startIndex = _appliedOperations.FindIndex(op => op.Definition == fromOperation);

                if (!includeFromOperation &&
                    startIndex != -1)
                {
                    startIndex++;
                }
            }

            if (startIndex == -1)
            {
                return new IAppliedOperation[0];
            }

            if (startIndex < _appliedOperations.Count)
            {
                int count = _appliedOperations.Count - startIndex;

                var operationsToRollback = _appliedOperations.ToArray(startIndex, count);

                _appliedOperations.RemoveRange(startIndex, count);

                return operationsToRollback;
            }

            return new IAppliedOperation[0];
        }

	}
}
