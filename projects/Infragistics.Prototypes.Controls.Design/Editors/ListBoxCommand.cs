/*
 * Wraps an action that takes a ListBox as an ICommand that can always execute. The parameter is
 * cast to ListBox, so a non-null parameter of any other type throws InvalidCastException.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class ListBoxCommand : ICommand
    {
        private readonly Action<ListBox> _executeAction;

        public ListBoxCommand(Action<ListBox> executeAction)
        {
            _executeAction = executeAction;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _executeAction((ListBox)parameter);
        }

        /// <summary>
        /// The accessors store nothing, because CanExecute never changes and there is nothing to
        /// notify.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }
    }
}
