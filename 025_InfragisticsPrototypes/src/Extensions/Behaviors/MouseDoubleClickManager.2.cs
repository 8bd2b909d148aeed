/*
 * Turns pairs of clicks from the same sender into a DoubleClick event. The first click puts the
 * sender in a set and starts a thread that removes it again after DoubleClickTimeout milliseconds.
 * A second click that still finds the sender there removes it and raises DoubleClick. With a 300
 * ms timeout, clicks at 0 and 200 ms make a double click, while clicks at 0 and 400 ms are two
 * first clicks.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class MouseDoubleClickManager
    {
        public MouseDoubleClickManager(int doubleClickTimeout)
        {
            Clicked = new HashSet<object>();
            DoubleClickTimeout = doubleClickTimeout;
        }

        public int DoubleClickTimeout { get; set; }

        private HashSet<object> Clicked { get; set; }

        event MouseButtonEventHandler _doubleClick;
        public event MouseButtonEventHandler DoubleClick
        {
            add { _doubleClick += value; }
            remove { _doubleClick -= value; }
        }

        public void HandleClick(object sender, MouseButtonEventArgs e)
        {
            // The lock guards the set against the reset threads. DoubleClick handlers run while it
            // is held.
            lock (this)
            {
                if (Clicked.Contains(sender))
                {
                    Clicked.Remove(sender);
                    OnDoubleClick(sender, e);
                }
                else
                {
                    if (!Clicked.Contains(sender))
                    {
                        Clicked.Add(sender);
                    }

                    var ts = new ParameterizedThreadStart(ResetThread);
                    var t = new Thread(ts);
                    t.Start(sender);
                }
            }
        }

        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_doubleClick == null)
            {
                return;
            }

            _doubleClick(sender, e);
        }

        private void ResetThread(object sender)
        {
            Thread.Sleep(DoubleClickTimeout);
            lock (this)
            {
                if (Clicked.Contains(sender))
                {
                    Clicked.Remove(sender);
                }
            }
        }
    }
}
