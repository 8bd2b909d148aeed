/*
 * Carries the settings that one rollback action runs with: whether to animate, the begin offset in
 * ticks and a speed factor. It also lets the action report its animations and its end. Animations
 * reported through AnimationPending go into a list that the caller may share across contexts.
 * NotifyEnded passes the end first to Ended subscribers and then to a single internal after-ended
 * handler.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views.Animations;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	public class RollbackContext
	{
        private readonly bool _applyTransitions;
        private readonly long _beginTicks;
        private readonly double _speedUp;
        private EventHandler<RollbackEndedEventArgs> _ended;
        private EventHandler<RollbackEndedEventArgs> _afterEnded;
        /// <summary>
        /// Null until an animation is reported, unless the caller supplies a shared list.
        /// </summary>
        private List<IAnimationInstance> _pendingAnimations;
		
		public RollbackContext(bool applyTransitions, long beginTicks, double speedUp)
		{
			_applyTransitions = applyTransitions;
            _beginTicks = beginTicks;
            _speedUp = speedUp;
		}

        public RollbackContext(bool applyTransitions, long beginTicks, double speedUp, List<IAnimationInstance> pendingAnimations)
            : this(applyTransitions, beginTicks, speedUp)
        {
            _pendingAnimations = pendingAnimations;
        }

        public double SpeedUp
        {
            get { return _speedUp; }
        }

	    public long BeginTicks
	    {
            get { return _beginTicks; }
	    }

        public bool ApplyTransitions
        {
            get { return _applyTransitions; }
        }

        public IEnumerable<IAnimationInstance> QueuedAnimations
        {
            get { return (IEnumerable<IAnimationInstance>)_pendingAnimations ?? new IAnimationInstance[0]; }
        }

	    /// <summary>
	    /// Both handlers receive the same args instance; the parameter becomes the Completed flag.
	    /// </summary>
	    public void NotifyEnded(bool onEnded)
	    {
            RollbackEndedEventArgs args = null;

            if (_ended != null)
            {
                _ended(this, args = new RollbackEndedEventArgs(onEnded));
            }
            if (_afterEnded != null)
            {
                _afterEnded(this, args ?? new RollbackEndedEventArgs(onEnded));
            }
	    }

        public event EventHandler<RollbackEndedEventArgs> Ended
        {
            add { _ended += value; }
            remove { _ended -= value; }
        }

        /// <summary>
        /// Animations that are already completed or canceled are ignored; the list is created on
        /// first use.
        /// </summary>
        public void AnimationPending(IAnimationInstance animation)
        {
            if (animation.IsCompleted || animation.IsCanceled)
            {
                return;
            }
            if (_pendingAnimations == null)
            {
                _pendingAnimations = new List<IAnimationInstance>();
            }
            _pendingAnimations.Add(animation);
        }

        /// <summary>
        /// Only one after-ended handler is allowed; a second call throws NotSupportedException.
        /// </summary>
        internal void CallAfterEnded(EventHandler<RollbackEndedEventArgs> afterEnded)
        {
            if (_afterEnded != null)
            {
                throw new NotSupportedException("After ended already set.");
            }
            _afterEnded = afterEnded;
        }
	}

    public class RollbackEndedEventArgs : EventArgs
    {
        private readonly bool _completed;

        public RollbackEndedEventArgs(bool completed)
        {
            _completed = completed;
        }

        public bool Completed
        {
            get { return _completed; }
        }
    }
}
