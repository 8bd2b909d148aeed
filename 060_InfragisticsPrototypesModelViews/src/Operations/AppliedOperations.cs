using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Extensions.Portable;
using Infragistics.Prototypes.Model.Views.Animations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    /// <summary>
    /// Keeps track of operations applied.
    /// </summary>
    public class AppliedOperations
    {
        private readonly DataCollection<IAppliedOperation> _appliedOperations;
        private long _startTime;
        private int _rollbackDuration;

        /// <summary>
        /// Initializes an instance of <see cref="AppliedOperations"/>
        /// </summary>
        public AppliedOperations()
        {
            _appliedOperations = new DataCollection<IAppliedOperation>();
        }

        /// <summary>
        /// Returns the count of operations applied.
        /// </summary>
        public int Count => _appliedOperations.Count;

        /// <summary>
        /// Gets the operations.
        /// </summary>
        public IEnumerable<IAppliedOperation> Operations => _appliedOperations;

        /// <summary>
        /// Cancels all applied operations.
        /// </summary>
        public void Cancel()
        {
            // The operations stay in the list. Resetting the duration makes a later Rollback take
            // the immediate path with no animations.
            foreach (var op in _appliedOperations)
                op.Cancel();
            _rollbackDuration = 0;
        }

        /// <summary>
        /// Attaches to the transaction manager for mutations.
        /// </summary>
        /// <param name="manager">The transaction manager to attach to.</param>
        public void Attach(ITransactionManager manager)
        {
            manager.Attach(_appliedOperations);
        }


        /// <summary>
        /// Detaches from a transaction manager after mutations.
        /// </summary>
        /// <param name="manager">The transaction manager to detach from.</param>
        public void Detach(ITransactionManager manager)
        {
            manager.Detach(_appliedOperations);
        }

        /// <summary>
        /// Adds an applied operaiton.
        /// </summary>
        /// <param name="operation">The applied operation to add.</param>
        public void Add(IAppliedOperation operation)
        {
            Insert(operation, _appliedOperations.Count);
        }

        /// <summary>
        /// Inserts an applied operaiton at a specific index.
        /// </summary>
        /// <param name="operation">The applied operation to add.</param>
        /// <param name="index">The index within the applied operations collection.</param>
        public void Insert(IAppliedOperation operation, int index)
        {
            // Elapsed time for a rollback is measured from when the first operation was added to
            // an empty list.
            if (_appliedOperations.Count == 0)
            {
                _startTime = TimeHost.CurrentMilliseconds;
                _rollbackDuration = 0;
            }

            _appliedOperations.Insert(index, operation);

            // The duration is the latest end time among operations that can be rolled back. For
            // example, StartAt 200 and Duration 300 make it 500 if no other operation ends later.
            if (operation.RollbackAction != null && (operation.StartAt + operation.Duration) > _rollbackDuration)
                _rollbackDuration = operation.StartAt + operation.Duration;
        }

        /// <summary>
        /// Removes an operation.
        /// </summary>
        /// <param name="operation">The operation to remove.</param>
        /// <returns>The rollback that can be used to rollback the operation.</returns>
        public RollbackAction Remove(Operation operation)
        {
            for (int i = 0; i < _appliedOperations.Count; i++)
            {
                var ao = _appliedOperations[i];
                if (ao.Definition == operation)
                {
                    var rollback = ao.RollbackAction;
                    _appliedOperations.RemoveAt(i);
                    // The maximum is recomputed only when the removed operation defined it. The
                    // returned rollback is not run here.
                    if (ao.RollbackAction != null && (ao.StartAt + ao.Duration) == _rollbackDuration)
                        UpdateDuration();

                    return rollback;
                }
            }

            return null;
        }


        /// <summary>
        /// Rolls back the operations.
        /// </summary>
        /// <param name="view">The view in which the operations were applied</param>
        /// <param name="applyTransition">True if transitions are set to apply.</param>
        /// <param name="speedUp">The speed up factor based on the current animation attenuation.</param>
        /// <param name="onEnded">Raised when rollback has completed.</param>
        /// <returns>A list of started animations that need to be tracked by the view.</returns>
        public IList<IAnimationInstance> Rollback(View view, bool applyTransition, double speedUp, Action onEnded)
        {
            return Rollback(view, applyTransition, speedUp, onEnded, null, false);
        }

        /// <summary>
        /// Rolls back the operations.
        /// </summary>
        /// <param name="view">The view in which the operations were applied</param>
        /// <param name="applyTransition">True if transitions are set to apply.</param>
        /// <param name="speedUp">The speed up factor based on the current animation attenuation.</param>
        /// <param name="onEnded">Raised when rollback has completed.</param>
        /// <param name="fromOperation">The specific operation from which to begin the rollback.</param>
        /// <param name="includeFromOperation">True to roll that one back as well.</param>
        /// <returns>A list of started animations that need to be tracked by the view.</returns>
        public IList<IAnimationInstance> Rollback(View view, bool applyTransition, double speedUp, Action onEnded, Operation fromOperation, bool includeFromOperation)
        {
            // The returned operations are removed from the list at this point, whether or not
            // their rollbacks succeed.
            var rollbackOperations = GetOperationsToRollback(fromOperation, includeFromOperation);
            if (rollbackOperations.Length == 0)
            {
                if (onEnded != null)
                    onEnded();

                return new IAnimationInstance[0];
            }
            
            // With nothing to animate, every rollback runs immediately in reverse order, and
            // onEnded is called synchronously.
            if (_rollbackDuration == 0)
            {
                view.IsApplyingOperation = true;
                try
                {
                    RollbackContext rollbackContext = new RollbackContext(false, 0, 0);
                    for (int i = rollbackOperations.Length - 1; i >= 0; i--)
                    {
                        var rollback = rollbackOperations[i].RollbackAction;
                        if (rollback != null)
                            rollbackOperations[i].RollbackAction(rollbackContext);
                    }
                }
                finally
                {
                    view.IsApplyingOperation = false;
                }

                if (onEnded != null)
                    onEnded();

                return new IAnimationInstance[0];
            }

            return RollbackAndAnimate(view, rollbackOperations, applyTransition, speedUp, onEnded);
        }

        /// <summary>
        /// Gets the specific applied operation given by operation definition.
        /// </summary>
        /// <param name="operation">The operation for which to get the applied operation.</param>
        /// <param name="throwIfNotFound">Throw if not found.</param>
        /// <returns>The applied operation.</returns>
        public IAppliedOperation GetAppliedOperation(Operation operation, bool throwIfNotFound = true)
        {
            var rollbackOperation = _appliedOperations.FirstOrDefault(ao => ao.Definition == operation);
            if (rollbackOperation == null)
            {
                if (throwIfNotFound)
                    throw DataContract.RaiseArgumentException("operation", "Operation {0} is not applied", operation);
            }

            return rollbackOperation;
        }

        private IList<IAnimationInstance> RollbackAndAnimate(
            View view, 
            IAppliedOperation[] rollbackOperations,
            bool applyTransition, 
            double speedUp, 
            Action onEnded)
        {
            List<IAnimationInstance> animations = new List<IAnimationInstance>();

            // This is the elapsed time, capped at the total duration. With a duration of 500, 200
            // ms elapsed gives 200, and 900 ms gives 500.
            int rollbackTicks = _rollbackDuration != 0 ? Math.Min(_rollbackDuration, (int)(TimeHost.CurrentMilliseconds - _startTime)) : 0;
            view.IsApplyingOperation = true;
            
            try
            {
                // onEnded runs only after every operation in this batch has reported once, either
                // directly below or through its context's NotifyEnded.
                EventHandler<RollbackEndedEventArgs> ended = onEnded != null ? new RollbackMonitor(onEnded, rollbackOperations.Length).RollbackCompleted : null;
                // The speed is the fraction of the duration already played. For example, 200 of
                // 500 gives 0.4, and a finished run gives 1. Undoing a partly played sequence is
                // shortened in proportion.
                double speed = rollbackTicks < _rollbackDuration && _rollbackDuration > 0 ? ((double)rollbackTicks / _rollbackDuration) : 1;
                double totalSpeed = speed * speedUp;
                for (int i = rollbackOperations.Length - 1; i >= 0; i--)
                {
                    var rollbackOperation = rollbackOperations[i];
                    // Operations that never started are canceled instead of rolled back, and are
                    // reported as not completed.
                    if (rollbackOperation.IsActive || rollbackOperation.IsEnded)
                    {
                        if (rollbackOperation.RollbackAction == null)
                        {
                            // An operation without a rollback still counts toward the monitor, so
                            // onEnded can fire.
                            if (ended != null)
                                ended(rollbackOperation, new RollbackEndedEventArgs(true));
                        }
                        else
                        {
                            long beginTicks;
                            RollbackContext rollbackContext;

                            if (rollbackTicks == 0)
                            {
                                rollbackContext = new RollbackContext(applyTransition, 0, totalSpeed, animations);
                            }
                            else
                            {
                                // The pending time is how long the sequence ran after this
                                // operation ended. With 400 elapsed and an operation ending at
                                // 100, it is 300, and this rollback is delayed so that later
                                // operations are undone first.
                                var opDuration = Math.Min(rollbackOperation.StartAt + rollbackOperation.Duration, rollbackTicks);
                                var pendingTime = rollbackTicks - opDuration;
                                if (pendingTime == 0)
                                {
                                    rollbackContext = new RollbackContext(applyTransition, 0, totalSpeed, animations);
                                }
                                else
                                {
                                    if (applyTransition)
                                    {
                                        // An operation ending at 0 has its delay scaled only by
                                        // speedUp, not by the played fraction.
                                        if (pendingTime == rollbackTicks)
                                            beginTicks = (long)(pendingTime * speedUp);
                                        else
                                            beginTicks = (long)(pendingTime * totalSpeed);
                                    }
                                    else
                                    {
                                        beginTicks = 0;
                                    }

                                    // The value passed on as BeginTicks is in TimeSpan ticks, at
                                    // 10,000 per millisecond, so 120 becomes 1,200,000.
                                    var beginMilliseconds = beginTicks * TimeSpan.TicksPerMillisecond;
                                    rollbackContext = new RollbackContext(applyTransition, beginMilliseconds, totalSpeed, animations);
                                }
                            }

                            if (ended != null)
                                rollbackContext.CallAfterEnded(ended);

                            rollbackOperation.RollbackAction(rollbackContext);
                        }
                    }
                    else
                    {
                        rollbackOperation.Cancel();
                        if (ended != null)
                            ended(rollbackOperation, new RollbackEndedEventArgs(false));
                    }
                }
            }
            finally
            {
                view.IsApplyingOperation = false;
            }

            return animations;
        }

        /// <summary>
        /// A null fromOperation takes every operation. Otherwise it takes the operations from the
        /// first match, or from just after it, to the end. If there is no match, nothing is taken.
        /// The taken operations are removed from the list.
        /// </summary>
        private IAppliedOperation[] GetOperationsToRollback(Operation fromOperation, bool includeFromOperation)
        {
            int endIndex;

            if (fromOperation == null)
            {
                endIndex = 0;
            }
            else
            {
                endIndex = -1;
                for (int i = 0; i < _appliedOperations.Count; i++)
                {
                    if (_appliedOperations[i].Definition == fromOperation)
                    {
                        endIndex = i;
                        break;
                    }
                }

                if (!includeFromOperation && endIndex != -1)
                    endIndex++;
            }

            if (endIndex == -1)
                return new IAppliedOperation[0];

            if (endIndex == 0)
            {
                var rv = _appliedOperations.ToArray();
                _appliedOperations.Clear();
                return rv;
            }

            // When the excluded operation is the last one, endIndex equals Count and nothing is
            // rolled back.
            if (endIndex < _appliedOperations.Count)
            {
                int count = _appliedOperations.Count - endIndex;
                var rv = _appliedOperations.ToArray(endIndex, count);
                _appliedOperations.RemoveRange(endIndex, count);
                return rv;
            }

            return new IAppliedOperation[0];
        }

        private void UpdateDuration()
        {
            int maxDuration = 0;
            for (int i = 0; i < _appliedOperations.Count; i++)
            {
                var ao = _appliedOperations[i];
                if (ao.RollbackAction != null && ao.StartAt + ao.Duration > maxDuration)
                    maxDuration = ao.StartAt + ao.Duration;
            }

            _rollbackDuration = maxDuration;
        }

        /// <summary>
        /// This counts down one report per rolled-back operation and calls onEnded once, when the
        /// count reaches zero.
        /// </summary>
        private class RollbackMonitor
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
                    _onEnded();
            }
        }
    }
}
