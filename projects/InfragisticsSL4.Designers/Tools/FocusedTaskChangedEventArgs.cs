/*
 * Immutable event data carrying the task that lost focus and the task that gained it.
 */
using System;

namespace Infragistics.Designers.Tools
{
    public class FocusedTaskChangedEventArgs : EventArgs
    {
        private readonly Task _oldFocusedTask;
        private readonly Task _newFocusedTask;

        /// <summary>
        /// Both arguments are stored exactly as given, with no null check, so either task may be
        /// null.
        /// </summary>
        public FocusedTaskChangedEventArgs(Task oldFocusedTask, Task newFocusedTask)
        {
            _oldFocusedTask = oldFocusedTask;
            _newFocusedTask = newFocusedTask;
        }

        public Task OldFocusedTask
        {
            get { return _oldFocusedTask; }
        }

        public Task NewFocusedTask
        {
            get { return _newFocusedTask; }
        }
    }
}
