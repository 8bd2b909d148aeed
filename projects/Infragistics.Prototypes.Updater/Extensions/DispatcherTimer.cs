/*
 * Runs an action once after a delay on the UI dispatcher. SetTimeout stores the action on a
 * DispatcherTimer subclass and starts it. OnTimeout stops the timer, runs the action and detaches
 * its own handler, so each timer fires at most once. ClearTimeout stops the pending timer and
 * drops its action so it never runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Updater.Extensions
{
    public class DispatcherTimerContainingAction : DispatcherTimer
    {
        public Action Action
        {
            get;
            set;
        }
    }

    public class DispatcherTimerHelper
    {
        private DispatcherTimerContainingAction _timer;

        public void SetTimeout(int milliseconds, Action func)
        {
            // The interval is built from milliseconds alone, so 15000 becomes a 15-second wait.
            _timer = new DispatcherTimerContainingAction { Interval = new TimeSpan(0, 0, 0, 0, milliseconds), Action = func };
            _timer.Tick += new EventHandler(OnTimeout);
            _timer.Start();
        }
        public bool ClearTimeout()
        {
            var result=false;
            if (_timer == null)
                return result;
            try
            {
                _timer.Stop();
                _timer.Action = null;
                _timer.Tick -= new EventHandler(OnTimeout);
                _timer = null;
            }
            catch (KeyNotFoundException) { }

            return result;
        }

        private void OnTimeout(object sender, EventArgs arg)
        {
            var timer = sender as DispatcherTimerContainingAction;
            timer.Stop();
            timer.Action();
            timer.Tick -= new EventHandler(OnTimeout);
        }
    }
}
