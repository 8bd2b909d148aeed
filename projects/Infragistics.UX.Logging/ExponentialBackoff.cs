/*
 * Runs an action once after a randomized delay. The upper bound of that delay grows by a fixed
 * base on each BackOff call, up to a cap. BackOff arms a one-shot timer; when it fires, OnPeriod
 * clears IsBackingOff and runs the action on a timer thread. Reset disarms the timer and restarts
 * the growth from the initial delay.
 */
using System;
using System.Threading;

namespace Infragistics.UX.Logging
{
    internal sealed class ExponentialBackoff
        : IDisposable
    {
        private static readonly Random _Random = new Random();

        private readonly Timer _timer;
        private readonly int _backoffBase;
        private readonly int _maxBackoff;
        private readonly int _initialBackoff;
        private int _multiplier;

        private readonly Action _action;
        
        private bool _isBackingOff;

        public ExponentialBackoff(int initialBackoff, int backoffBase, int maxBackoff, Action action)
        {
            if (backoffBase < 0)
            {
                throw new ArgumentException("Requieres backoffBase >= 0", "backoffBase");
            }

            if (maxBackoff < backoffBase)
            {
                throw new ArgumentException("Requieres maxBackoff >= backoffBase", "maxBackoff");
            }

            if (action == null)
            {
                throw new ArgumentException("Requieres action != null", "action");
            }

            _backoffBase = backoffBase;
            _initialBackoff = initialBackoff;
            _maxBackoff = maxBackoff;
            _multiplier = 1;
            _action = action;
            // Created disarmed; nothing runs until BackOff is called.
            _timer = new Timer(OnPeriod, null, Timeout.Infinite, Timeout.Infinite);
        }

        public bool IsBackingOff
        {
            get
            {
                return _isBackingOff;
            }
        }

        public void BackOff()
        {
            _isBackingOff = true;
            // A period of 0 makes the timer fire only once. Calling BackOff again before it fires
            // reschedules it with a new delay.
            _timer.Change(NextBackoff(), 0);
        }

        public void Reset()
        {
            _isBackingOff = false;
            _multiplier = 1;
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            _isBackingOff = false;
            _multiplier = 1;
            _timer.Dispose();
        }

        private void OnPeriod(object state)
        {
            _isBackingOff = false;
            _action();
        }

        /// <summary>
        /// Draws a delay in milliseconds uniformly below initialBackoff times the multiplier, then
        /// multiplies the multiplier by the base. With initial 100, base 2 and max 1000, successive
        /// bounds are 100, 200, 400, 800, then 1000 from then on. The multiplier stops growing once
        /// the cap is reached.
        /// </summary>
        private int NextBackoff()
        {
            long next = _initialBackoff * _multiplier;
            
            if (next >= _maxBackoff)
            {
                return _Random.Next(_maxBackoff);
            }

            _multiplier = _multiplier * _backoffBase;
            
            return _Random.Next((int) next);            
        }
    }
}
