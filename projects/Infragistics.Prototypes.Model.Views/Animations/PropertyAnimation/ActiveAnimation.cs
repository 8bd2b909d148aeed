/*
 * Serves as the base for a running animation: it tracks timing and a small state machine, and
 * leaves writing values to subclasses through SetValue. NotifyQueued marks it Pending, Start
 * records the start tick, and each Update turns elapsed ticks into an eased 0–1 progress. The
 * first Update past the begin delay moves a Pending animation to Active and fires
 * OnAnimationStarted. NotifyEnded records Completed or Canceled, runs OnEnded and raises Ended,
 * while Cancel and Complete hand the ending to the AnimationManager carried in the options.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Animations.PropertyAnimation
{
    internal abstract class ActiveAnimation : IAnimationInstance
    {
        private readonly AnimationOptions _options;

        private Int64 _startTicks;

        private Int64 _currentTicks;

        private AnimationState _state = AnimationState.None;

        protected ActiveAnimation(AnimationOptions options)
        {
            _options = options;
        }

        public AnimationOptions Options
        {
            get { return _options; }
        }

        public Object Source
        {
            get { return _options.Source; }
        }

        public Boolean IsActive
        {
            get { return _state == AnimationState.Active; }
        }

        public Boolean IsCompleted
        {
            get { return _state == AnimationState.Completed; }
        }

        public Boolean IsCanceled
        {
            get { return _state == AnimationState.Canceled; }
        }

        public Int64 BeginTicks
        {
            get { return _options.BeginTicks; }
        }

        public Int64 DurationTicks
        {
            get { return _options.DurationTicks; }
        }

        /// <summary>
        /// Gives the absolute tick at which values start changing: the Start tick plus the delay.
        /// EndsAtTicks adds the nominal DurationTicks, while progress in Update is measured against
        /// DurationAdjustedTicks.
        /// </summary>
        public Int64 StartAtTicks
        {
            get { return _startTicks + this.BeginTicks; }
        }

        public Int64 EndsAtTicks
        {
            get { return this.StartAtTicks + this.DurationTicks; }
        }

        public Int64 DurationAdjustedTicks
        {
            get { return _options.DurationAdjustedTicks; }
        }

        /// <summary>
        /// Holds the ticks since Start, set to the adjusted duration, or 0 for a zero duration,
        /// once the animation finishes.
        /// </summary>
        public Int64 CurrentTicks
        {
            get { return _currentTicks; }
        }

        public Action<bool> Callback
        {
            get { return _options.Callback; }
        }

        protected AnimationManager AnimationManager
        {
            get { return _options.AnimationManager; }
        }

        protected Easing Easing
        {
            get { return _options.Easing; }
        }

        public Boolean Start(Int64 now)
        {
            _startTicks = now;
            return this.Update(now);
        }

        public Boolean Update(Int64 now)
        {
            // Elapsed ticks since Start, including the begin delay.
            Int64 currentTicks = now - _startTicks;
            
            // Still inside the delay: no value is written, and true keeps the animation running.
            if (currentTicks < this.BeginTicks)
            {
                _currentTicks = currentTicks;
                return true;
            }

            // Only a Pending animation becomes Active, so OnAnimationStarted fires once, and only
            // if NotifyQueued ran first.
            if (_state == AnimationState.Pending)
            {
                _state = AnimationState.Active;
                this.OnAnimationStarted();
            }

            Boolean active;
            Double normalized;
            
            // A zero or negative adjusted duration skips interpolation and goes straight to the
            // end value.
            if (this.DurationAdjustedTicks <= 0)
            {
                _currentTicks = 0;
                active = false;
                normalized = 1;
            }
            else
            {
                // Example: BeginTicks 100, DurationAdjustedTicks 400 and 300 elapsed ticks give
                // 200 / 400 = 0.5.
                Int64 adjusted = currentTicks - this.BeginTicks;
                normalized = adjusted / (Double)this.DurationAdjustedTicks;

                // Overshoot from a late tick is clamped to 1 and ends the run.
                if (normalized >= 1)
                {
                    _currentTicks = this.DurationAdjustedTicks;
                    active = false;
                    normalized = 1;
                }
                else
                {
                    _currentTicks = currentTicks;
                    active = true;
                }
            }

            Infragistics.Models.Data.DataContract.Assert((_currentTicks <= (this.BeginTicks + this.DurationTicks)));
            
            if (active)
            {
                // Easing reshapes progress only while active; a null easing leaves it linear.
                Easing easing = this.Easing;
                if (easing != null)
                    normalized = easing.Ease(normalized);

                this.SetValue(normalized);

            }
            else
            {
                // we need the final value to be applied regardless 
                // of easing functions etc.
                this.SetValue(1);
            }

            // False tells the caller that the final value has been written and the run is over.
            return active;
        }

        public Boolean Cancel()
        {
            return this.AnimationManager.StopAnimation(this);
        }

        /// <summary>
        /// Returns false for an animation that already ended; otherwise it writes the end value
        /// before the manager records completion.
        /// </summary>
        public Boolean Complete()
        {
            if (this.IsCompleted || this.IsCanceled)
                return false;

            this.SetValue(1);

            return this.AnimationManager.CompleteAnimation(this);
        }

        public abstract Boolean IsEqual(Object target, Object key);

        public abstract void Rollback(Model.Views.Operations.RollbackContext context);

        protected abstract void OnAnimationStarted();

        protected abstract void SetValue(Double normalizedTime);

        internal void NotifyQueued()
        {
            _state = AnimationState.Pending;
        }

        /// <summary>
        /// State is set before OnEnded and the Ended handlers run, so they already see IsCompleted
        /// or IsCanceled as true.
        /// </summary>
        internal void NotifyEnded(Boolean completed)
        {
            _state = completed 
                ? AnimationState.Completed 
                : AnimationState.Canceled;

            this.OnEnded();

            if (null != this.Ended)
                this.Ended(this, EventArgs.Empty);
        }

        protected virtual void OnEnded()
        { 
        }

        public event EventHandler<EventArgs> Ended;

        /// <summary>
        /// None until queued, Pending while queued and delayed, Active once values change, then
        /// Canceled or Completed.
        /// </summary>
        internal enum AnimationState : byte
        {
            None = 0,
            Pending = 1,
            Active = 2,
            Canceled = 3,
            Completed = 4
        }
    }
}
