using Infragistics.Prototypes.Model.Views.Animations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    /// <summary>
    /// Represents a context for performing a rollback operation.
    /// </summary>
    public class RollbackContext
    {
        private readonly bool _applyTransitions;
        private readonly long _beginTicks;
        private readonly double _speedUp;
        private EventHandler<RollbackEndedEventArgs> _afterEnded;
        private List<IAnimationInstance> _pendingAnimations;

        /// <summary>
        /// Initializes a new rollback context.
        /// </summary>
        /// <param name="applyTransitions">True if transitions should be immediately applied</param>
        /// <param name="beginTicks">Predefined begin time for the transition</param>
        /// <param name="speedUp">The speed up factor to account for animation attenuation.</param>
        public RollbackContext(bool applyTransitions, long beginTicks, double speedUp)
        {
            _applyTransitions = applyTransitions;
            _beginTicks = beginTicks;
            _speedUp = speedUp;
        }

        /// <summary>
        /// Initializes a new rollback context.
        /// </summary>
        /// <param name="applyTransitions">True if transitions should be immediately applied</param>
        /// <param name="beginTicks">Predefined begin time for the transition</param>
        /// <param name="speedUp">The speed up factor to account for animation attenuation.</param>
        /// <param name="pendingAnimations">List to add pending animations to.</param>
        public RollbackContext(bool applyTransitions, long beginTicks, double speedUp, List<IAnimationInstance> pendingAnimations)
            :
            this(applyTransitions, beginTicks, speedUp)
        {
            // Rollback actions add their animations to this list, so the caller that passed it can
            // track them once the rollback returns.
            _pendingAnimations = pendingAnimations;
        }

        /// <summary>
        /// Gets the speed factor.
        /// </summary>
        public double SpeedUp => _speedUp;

        /// <summary>
        /// Gets the ticks from when the transition is set to begin.
        /// </summary>
        public long BeginTicks => _beginTicks;

        /// <summary>
        /// Gets true if transitions should be immediately applied.
        /// </summary>
        public bool ApplyTransitions => _applyTransitions;

        /// <summary>
        /// Gets the queued animations
        /// </summary>
        public IEnumerable<IAnimationInstance> QueuedAnimations => _pendingAnimations ?? new IAnimationInstance[0];

        /// <summary>
        /// Indicates the rollback has ended.
        /// </summary>
        public event EventHandler<RollbackEndedEventArgs> Ended;

        /// <summary>
        /// Notifies that the rollback has ended.
        /// </summary>
        /// <param name="onEnded">Ended on completed flag.</param>
        public void NotifyEnded(bool onEnded)
        {
            // Ended subscribers run before the after-ended handler, and both receive the same
            // event args whenever Ended has subscribers.
            RollbackEndedEventArgs e = null;
            if (Ended != null)
                Ended(this, e = new RollbackEndedEventArgs(onEnded));
            if (_afterEnded != null)
                _afterEnded(this, e == null ? new RollbackEndedEventArgs(onEnded) : e);
        }

        /// <summary>
        /// Animations that are already completed or canceled are not queued. The list is created on
        /// first use when the constructor was not given one.
        /// </summary>
        public void AnimationPending(IAnimationInstance animation)
        {
            if (animation.IsCompleted || animation.IsCanceled)
                return;

            if (_pendingAnimations == null)
                _pendingAnimations = new List<IAnimationInstance>();

            _pendingAnimations.Add(animation);
        }

        /// <summary>
        /// A context holds only one after-ended handler, so each context must be handed to a single
        /// rollback. A second call throws.
        /// </summary>
        internal void CallAfterEnded(EventHandler<RollbackEndedEventArgs> afterEnded)
        {
            if (_afterEnded != null)
                throw new NotSupportedException("After ended already set.");
            _afterEnded = afterEnded;
        }
    }


    /// <summary>
    /// Backs rollback ended event.
    /// </summary>
    public class RollbackEndedEventArgs : EventArgs
    {
        /// <summary>
        /// False means the rollback was canceled rather than finished.
        /// </summary>
        private readonly bool _completed;

        /// <summary>
        /// Initializes a new RollbackEndedEventArgs
        /// </summary>
        /// <param name="completed">Completed flag.</param>
        public RollbackEndedEventArgs(bool completed)
        {
            _completed = completed;
        }

        /// <summary>
        /// Gets true if the rollback was completed, false if it was canceled.
        /// </summary>
        public bool Completed => _completed;
    }
}
