/*
 * Turns two clicks from the same sender within DoubleClickTimeout milliseconds into a DoubleClick
 * event. HandleClick records the sender of the first click in a set and starts a thread that
 * sleeps for the timeout and then removes it. A second click that still finds the sender in the
 * set removes it and raises DoubleClick. Both paths lock on the instance because the set is
 * touched from the caller's thread and from the reset threads.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    /// <summary>
    /// Before the WPF MouseDoubleClick event sequence is raise the MouseDown event is also raise, which handles the selction of ListBox items.
    /// This is not a desired behavior for the active item list
    /// </summary>
    public class MouseDoubleClickManager
    {
        /// <summary>
        /// The timeout is in milliseconds, as passed to Thread.Sleep.
        /// </summary>
        public MouseDoubleClickManager(int doubleClickTimeout)
        {
            Clicked = new HashSet<object>();
            DoubleClickTimeout = doubleClickTimeout;
        }

        public event MouseButtonEventHandler DoubleClick
        {
            add
            {
                _doubleClick += value;
            }
            remove
            {
                _doubleClick -= value;
            }
        }

        public int DoubleClickTimeout { get; set; }

        private HashSet<object> Clicked { get; set; }

        public void HandleClick(object sender, MouseButtonEventArgs e)
        {
            lock (this)
            {
                // A second click arriving before the reset thread clears the sender counts as a
                // double-click; a third click then starts a new pair.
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

                    ParameterizedThreadStart pts = new ParameterizedThreadStart(ResetThread);
                    Thread thread = new Thread(pts);
                    thread.Start(sender);
                }
            }
        }

        private void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_doubleClick != null)
            {
                _doubleClick(sender, e);
            }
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

        private event MouseButtonEventHandler _doubleClick;
    }
}
