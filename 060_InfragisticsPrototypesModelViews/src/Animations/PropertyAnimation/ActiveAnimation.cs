/*
 * Runs one animation against a tick clock. Start records the start tick, and each Update turns the
 * elapsed ticks into progress from 0 to 1, applies the optional easing, and passes the result to
 * the derived class's SetValue. The state moves from Pending, set by NotifyQueued, to Active on
 * the first update after the begin delay. NotifyEnded then sets it to Completed or Canceled.
 * AnimationOptions holds the fixed settings that every getter reads: manager, delay, durations,
 * easing, callback and source.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal abstract class ActiveAnimation : IAnimationInstance
    {
        /// <summary>
        /// None is the default. Update only moves Pending to Active, so an instance that was never
        /// queued never raises OnAnimationStarted.
        /// </summary>
        internal enum AnimationState : byte
        {
            None,
            Pending,
            Active,
            Canceled,
            Completed
        }

        private readonly AnimationOptions _options;
        /// <summary>
        /// The tick value given to Start; Update measures all elapsed time from it.
        /// </summary>
        private long _startTicks;
        /// <summary>
        /// Holds the elapsed ticks while waiting or running. It is set to DurationAdjustedTicks
        /// once finished, and to 0 when the adjusted duration is zero or less.
        /// </summary>
        private long _currentTicks;
        private AnimationState _state;

        protected ActiveAnimation(AnimationOptions options)
        {
            this._options = options;
        }

        public AnimationOptions Options
        {
            get { return _options; }
        }

        public object Source
        {
            get { return this._options.Source; }
        }

        public bool IsActive
        {
            get { return this._state == AnimationState.Active; }
        }

        public bool IsCompleted
        {
            get { return this._state == AnimationState.Completed; }
        }

        public bool IsCanceled
        {
            get { return this._state == AnimationState.Canceled; }
        }

        public long BeginTicks
        {
            get { return this._options.BeginTicks; }
        }

        public long DurationTicks
        {
            get { return this._options.DurationTicks; }
        }

        /// <summary>
        /// Absolute tick at which the begin delay ends, e.g. Start(1000) with BeginTicks 200 gives
        /// 1200.
        /// </summary>
        public long StartAtTicks
        {
            get { return this._startTicks + this.BeginTicks; }
        }

        /// <summary>
        /// Uses the nominal DurationTicks, not the DurationAdjustedTicks that Update uses for
        /// progress.
        /// </summary>
        public long EndsAtTicks
        {
            get { return this.StartAtTicks + this.DurationTicks; }
        }

        public long DurationAdjustedTicks
        {
            get { return this._options.DurationAdjustedTicks; }
        }

        public long CurrentTicks
        {
            get { return this._currentTicks; }
        }

        public Action<bool> Callback
        {
            get { return this._options.Callback; }
        }

        protected AnimationManager AnimationManager
        {
            get { return this._options.AnimationManager; }
        }

        protected Easing Easing
        {
            get { return this._options.Easing; }
        }

        /// <summary>
        /// Runs an Update straight away, so an animation with no delay and no duration applies its
        /// final value at once and returns false.
        /// </summary>
        public bool Start(long now)
        {
            this._startTicks = now;
            return Update(now);
        }

        /// <summary>
        /// Returns true while more updates are needed, and false once the final value has been
        /// applied.
        /// </summary>
        public bool Update(long now)
        {
            long delta = now - this._startTicks;

            // During the begin delay no value is applied, and the animation still counts as
            // running.
            if (delta < BeginTicks)
            {
                this._currentTicks = delta;
                return true;
            }

            // Fires once, on the first update after the delay, so derived classes capture their
            // starting value then rather than when queued.
            if (_state == AnimationState.Pending)
            {
                this._state = AnimationState.Active;
                this.OnAnimationStarted();
            }

            bool active;
            double normalized;

            // An adjusted duration of zero or less jumps straight to the end, which also avoids
            // dividing by zero.
            if (this.DurationAdjustedTicks <= 0)
            {
                this._currentTicks = 0;
                active = false;
                normalized = 1;
            }
            else
            {
                // Example: BeginTicks 100, DurationAdjustedTicks 400, delta 300 gives ticks 200
                // and normalized 0.5. Delta 600 gives 1.25, which is clamped to 1 and ends the
                // animation.
                long ticks = delta - BeginTicks;
                normalized = (double)ticks / this.DurationAdjustedTicks;

                if (normalized >= 1)
                {
                    _currentTicks = this.DurationAdjustedTicks;
                    active = false;
                    normalized = 1;
                }
                else
                {
                    this._currentTicks = delta;
                    active = true;
                }
            }

            DataContract.Assert(this._currentTicks <= BeginTicks + DurationTicks);

            if (active)
            {
                Easing easing = this.Easing;

                // Easing only shapes values in progress; the final step always passes exactly 1,
                // so the target lands on its end value whatever the easing curve.
                if (easing != null)
                    normalized = easing.Ease(normalized);

                this.SetValue(normalized);
            }
            else
            {
                this.SetValue(1);
            }

            return active;
        }

        /// <summary>
        /// Cancel does not call SetValue itself; stopping is left entirely to the AnimationManager.
        /// </summary>
        public bool Cancel()
        {
            return this.AnimationManager.StopAnimation(this);
        }

        /// <summary>
        /// Returns false if the animation already completed or was canceled. Otherwise it sets the
        /// end value before asking the manager to complete it.
        /// </summary>
        public bool Complete()
        {
            if (this.IsCompleted || this.IsCanceled)
                return false;

            this.SetValue(1);

            return this.AnimationManager.CompleteAnimation(this);
        }

        /// <summary>
        /// Marking the instance Pending lets the first Update after the delay switch it to Active
        /// and raise OnAnimationStarted.
        /// </summary>
        internal void NotifyQueued()
        {
            this._state = AnimationState.Pending;
        }

        /// <summary>
        /// The final state is set before OnEnded and Ended run, so handlers already see IsCompleted
        /// or IsCanceled. Ended is raised with EventArgs.Empty.
        /// </summary>
        internal void NotifyEnded(bool completed)
        {
            _state = completed ? AnimationState.Completed : AnimationState.Canceled;

            OnEnded();

            if (this.Ended != null)
                this.Ended(this, EventArgs.Empty);
        }

        protected virtual void OnEnded()
        {

        }

        /// <summary>
        /// Lets callers find an animation by its target and a key; each derived class decides what
        /// the key is.
        /// </summary>
        public abstract bool IsEqual(object target, object key);

        public abstract void Rollback(RollbackContext context);

        protected abstract void OnAnimationStarted();

        protected abstract void SetValue(double normalizedTime);

        public event EventHandler<EventArgs> Ended;
    }

    internal class AnimationOptions
    {
        private readonly AnimationManager _animationManager;
        private readonly long _beginTicks;
        private readonly long _durationTicks;
        /// <summary>
        /// Update uses this value to compute progress, while DurationTicks feeds EndsAtTicks and
        /// the assertion.
        /// </summary>
        private readonly long _durationAdjustedTicks;
        private readonly Easing _easing;
        private readonly Action<bool> _callback;
        private readonly object _source;

        public AnimationOptions(AnimationManager animationManager,
            long beginTicks,
            long durationTicks,
            long durationAdjustedTicks,
            Easing easing,
            Action<bool> callback,
            object source)
        {
            this._animationManager = animationManager;
            this._beginTicks = beginTicks;
            this._durationTicks = durationTicks;
            this._durationAdjustedTicks = durationAdjustedTicks;
            this._easing = easing;
            this._callback = callback;
            this._source = source;
        }

        public object Source
        {
            get { return this._source; }
        }

        public long BeginTicks
        {
            get { return this._beginTicks; }
        }

        public long DurationTicks
        {
            get { return this._durationTicks; }
        }

        public long DurationAdjustedTicks
        {
            get { return this._durationAdjustedTicks; }
        }

        public Action<bool> Callback
        {
            get { return this._callback; }
        }

        public AnimationManager AnimationManager
        {
            get { return this._animationManager; }
        }

        public Easing Easing
        {
            get { return this._easing; }
        }
    }
}
