namespace Infragistics.UX.Logging {
    using System;
    using System.Threading;

    /// <summary>
    /// Represents an exponential backoff disposable instance.
    /// </summary>
    internal sealed class ExponentialBackoff : IDisposable {
        private static readonly Random _Random = new Random();

        private readonly Timer _timer;

        private readonly int _backoffBase;
        private readonly int _maxBackoff;
        private readonly int _initialBackoff;
        private readonly Action _action;

        private int _multiplier;
        private bool _isBackingOff;


        /// <summary>
        /// Instantiates a new instance of <see cref="ExponentialBackoff" />
        /// </summary>
        /// <param name="initialBackoff">Initial backoff period in milliseconds</param>
        /// <param name="backoffBase">Factor by which the backoff period grows</param>
        /// <param name="maxBackoff">Maximum backoff period in milliseconds</param>
        /// <param name="action">Action invoked when a backoff period ends</param>
        public ExponentialBackoff(int initialBackoff, int backoffBase, int maxBackoff, Action action) {
            if (backoffBase < 0) {
                throw new ArgumentException("Requieres backoffBase >= 0", "backoffBase");
            }
            if (maxBackoff < backoffBase) {
                throw new ArgumentException("Requieres maxBackoff >= backoffBase", "maxBackoff");
            }
            if (action == null) {
                throw new ArgumentException("Requieres action != null", "action");
            }

            _backoffBase = backoffBase;
            _initialBackoff = initialBackoff;
            _maxBackoff = maxBackoff;
            _multiplier = 1;
            _action = action;
            // The timer starts disabled and only runs after BackOff.
            _timer = new Timer(this.OnPeriod, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Gets a value indicating whether the instance is currently backing off from the specified period.
        /// </summary>
        public bool IsBackingOff {
            get {
                return _isBackingOff;
            }
        }

        /// <summary>
        /// Starts a new backoff period.
        /// </summary>
        public void BackOff() {
            _isBackingOff = true;
            // A period of 0 makes the timer fire once per BackOff call.
            _timer.Change(NextBackoff(), 0);
        }

        /// <summary>
        /// Resets the instance and stops any exponential backoff.
        /// </summary>
        public void Reset() {
            _isBackingOff = false;
            // Restoring the multiplier makes the next failure series start again from
            // initialBackoff.
            _multiplier = 1;
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }
        

        /// <summary>
        /// Releases all resources held by this instance.
        /// </summary>
        public void Dispose() {
            _isBackingOff = false;
            _multiplier = 1;
            _timer.Dispose();
        }


        private void OnPeriod(object state) {
            // The flag is cleared before the action runs, so the action may call BackOff again for
            // the next period.
            _isBackingOff = false;
            _action();
        }

        private int NextBackoff() {
            // Delay is random below initialBackoff times multiplier, and multiplier grows by
            // backoffBase each call until the product reaches maxBackoff. With 1000, 2 and 240000
            // the bounds run 1000, 2000, 4000 up to 128000, then 256000 hits the cap and every
            // later call draws below 240000.
            long nextBackoff = _initialBackoff * _multiplier;
            if (nextBackoff >= _maxBackoff) {
                // Once the cap is hit, the multiplier stops growing, so repeated calls keep
                // returning capped delays.
                return _Random.Next(_maxBackoff);
            }

            _multiplier *= _backoffBase;
            return _Random.Next((int)nextBackoff); // millis
        }
    }
}
