/*
 * Wraps an Action as a CefTask so it can be posted with CefRuntime.PostTask, and runs it when CEF
 * executes the task.
 */
using System;
using Xilium.CefGlue;


namespace Infragistics.Prototypes.Shell.Win.Browser
{
    public class DelegateTask : CefTask
    {
        private readonly Action _task;

        public DelegateTask(Action task)
        {
            _task = task;
        }

        protected override void Execute()
        {
            _task();
        }
    }
}
