/*
 * Bundles a dismissal request with the key or mouse event that caused it and the kind of action,
 * and lets a handler report back through Handled.
 */
using System;

namespace Infragistics.Prototypes.Controls
{
    public class DismissEventArgs : EventArgs
    {
        public DismissEventArgs(EventArgs innerEventArgs, DismissAction dismissAction)
        {
            this.InnerEventArgs = innerEventArgs;
            this.DismissAction = dismissAction;
        }

        public EventArgs InnerEventArgs
        {
            get;
            private set;
        }

        public DismissAction DismissAction
        {
            get;
            private set;
        }

        /// <summary>
        /// Read back by the raising code once handlers return; for Escape, true also marks the
        /// original key event as handled.
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }
    }

    public enum DismissAction
    {
        EscPressed,
        LeftButtonClick,
        RightButtonClick,
    }
}
