using System;
using System.Windows.Input;


namespace Infragistics.Prototypes.Extensions.Commands
{
    /// <summary>
    /// An <see cref="ICommand"/> that runs an action and ignores the command parameter.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action action)
            : base(p => action())
        {
        }
    }

    /// <summary>
    /// An <see cref="ICommand"/> that runs an action with the command parameter cast to T.
    /// </summary>
    public class RelayCommand<T> : DelegateCommand<T>
    {
        public RelayCommand(Action<T> execute)
            : base(execute)
        {
        }
    }
}
