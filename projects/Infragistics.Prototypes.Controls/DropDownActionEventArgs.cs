/*
 * Event data carrying the single DropDownAction an event concerns, fixed at construction and
 * exposed read-only.
 */
using System;

namespace Infragistics.Prototypes.Controls
{
    public class DropDownActionEventArgs : EventArgs
    {
        private readonly DropDownAction _action;

        public DropDownActionEventArgs(DropDownAction action)
        {
            this._action = action;
        }

        public DropDownAction Action
        {
            get { return this._action; }
        }
    }
}
