/*
 * Runs an action once after a delay on the dispatcher. DispatcherTimerHelper keeps the most recent
 * timer, which carries its own action, and OnTimeout stops that timer before invoking the action
 * so it fires a single time. ClearTimeout stops and detaches the stored timer so its action does
 * not run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Extensions
{
    public class DispatcherTimerContainingAction : DispatcherTimer
    {
        public Action Action { get; set; }
    }
    
    public class DispatcherTimerHelper
    {
        DispatcherTimerContainingAction _timer;

        public void SetTimeout(int milliseconds, Action func)
        {
            // Interval is in milliseconds, so 250 gives a quarter second; each call creates a new
            // timer and overwrites _timer.
            _timer = new DispatcherTimerContainingAction
            {
                Interval = new TimeSpan(0, 0, 0, 0, milliseconds),
                Action = func
            };

            _timer.Tick += OnTimeout;

            _timer.Start();
        }

        public bool ClearTimeout()
        {
            var cleared = false;

            if (_timer == null)
            {
                return cleared;
            }
            
            try
            {
                _timer.Stop();
                _timer.Action = null;
                _timer.Tick -= OnTimeout;
                _timer = null;
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
            }
            return cleared;
        }

        void OnTimeout(object sender, EventArgs arg)
        {
            var timer = sender as DispatcherTimerContainingAction;
            timer.Stop();
            timer.Action.Invoke();
            timer.Tick -= OnTimeout;
        }
    }
}
