/*
 * Times one animation against the wall clock in ticks. The first Update call records the start
 * time, and later calls compute the elapsed ticks and wait out the delay. After that, each call
 * passes the subclass the elapsed milliseconds and a 0–1 fraction of the duration. IsDone and
 * Complete share these time fields, so Complete pins the time past the end.
 */
using System;
using System.Linq;

namespace Infragistics.Prototypes.Rendering
{
    public abstract class AnimationBase : IAnimation
    {
        private readonly long _duration, _delay;
        private long _time, _start;

        protected AnimationBase(long delay, long duration)
        {
            this._duration = duration * TimeSpan.TicksPerMillisecond;
            this._delay = delay * TimeSpan.TicksPerMillisecond;
            this._start = long.MinValue;
        }

        /// <summary>
        /// This stays false until the first Update has set a start time, even after Complete has
        /// run.
        /// </summary>
        public bool IsDone { get { return this._start != long.MinValue && this._time >= this._start + this._delay + this._duration;} }

        public void Complete()
        {
            if (this.IsDone) return;
            // Forces the final state, passing the full duration in milliseconds with
            // normalized time 1.0.
            this.Update(this._duration / TimeSpan.TicksPerMillisecond, 1.0);
            this._time = long.MaxValue;
        }

        public void Update()
        {
            this._time = DateTime.UtcNow.Ticks;
            long elapsed;
            if (this._start == long.MinValue)
            {
                this._start = this._time;
                elapsed = 0;
            }
            else elapsed = this._time - this._start;

            if (elapsed >= this._delay)
            {
                if (this._duration > 0)
                {
                    // Clamping makes late frames report the end. For example, with delay 100 ms
                    // and duration 400 ms, an elapsed 300 ms gives 200 ms and 0.5.
                    var sinceStart = Math.Min(this._duration, elapsed - this._delay);
                    var normalized = (double)sinceStart / this._duration;
                    this.Update(sinceStart / TimeSpan.TicksPerMillisecond, normalized);
                }
                else
                    this.Update(0, 1.0);
            }
        }


        protected abstract void Update(long elapsed, double normalizedTime);
    }
}
