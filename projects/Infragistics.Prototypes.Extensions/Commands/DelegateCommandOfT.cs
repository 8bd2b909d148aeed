using System;
using System.Windows.Input;


namespace Infragistics.Prototypes.Extensions.Commands
{
    /// <summary>
    /// An <see cref="ICommand"/> that runs a delegate with the command parameter cast to T.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        private bool _isDisabled;

        /// <summary>
        /// A disabled command can't execute; a change raises CanExecuteChanged.
        /// </summary>
        public bool IsDisabled
        {
            get { return _isDisabled; }
            set
            {
                if (_isDisabled == value)
                    return;
                _isDisabled = value;
                if (CanExecuteChanged != null)
                    CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public bool CanExecute(object parameter)
        {
            return !_isDisabled;
        }

        public void Execute(object parameter)
        {
            // A parameter of another type (or null for a value type) runs with default(T).
            _execute(parameter is T ? (T)parameter : default(T));
        }

        public static DelegateCommand<T> operator +(DelegateCommand<T> c1, DelegateCommand<T> c2)
        {
            if (c1 == null)
                return c2;

            if (c2 == null)
                return c1;

            // The first command runs before the second with the same parameter.
            return new DelegateCommand<T>(p =>
                {
                    c1.Execute(p);
                    c2.Execute(p);
                });
        }
    }

    public partial class DelegateCommand
    {
        public DelegateCommand(Action action)
            : base(p => action())
        {
        }
    }
}
