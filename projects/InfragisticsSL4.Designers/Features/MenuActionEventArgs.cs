/*
 * Carries the parameter passed to MenuAction.ExecuteAction to Execute handlers, read-only after
 * construction.
 */
using System;

namespace Infragistics.Designers.Features
{
    public class MenuActionEventArgs : EventArgs
    {
        public object ActionParameter
        {
            get;
            private set;
        }

        public MenuActionEventArgs(object parameter)
        {
            ActionParameter = parameter;
        }
    }
}
