using System;
using System.Windows.Input;


namespace Infragistics.Prototypes.Extensions.Commands
{
    /// <summary>
    /// An implementation of the <see cref="ICommand"/> interface which takes a <see cref="System.Action"/> parameter to the constructor.
    /// The commands <see cref="ICommand.Execute"/> method will be the same as the Action provided to the constructor.
    /// </summary>
    public partial class DelegateCommand : DelegateCommand<object>
    {
        /// <summary>
        /// Allows us to write:
        /// DelegateCommand myCommand = new DelegateCommand(myAction);
        /// instead of 
        /// DelegateCommand myCommand = new DelegateCommand(() => { /*execute some action */ });
        /// </summary>
        public static implicit operator DelegateCommand(Action action)
        {
            return new DelegateCommand(action);
        }

        /// <summary>
        /// Combine two commands such that invoking the first command will invoke the second command in addition.
        /// </summary>
        public static DelegateCommand operator +(DelegateCommand c1, DelegateCommand c2)
        {
            if (c1 == null)
                return c2;

            if (c2 == null)
                return c1;

            // Chaining null with a command yields that command. Each side is rechecked for
            // CanExecute when the combined command runs, so one can be skipped while the other
            // still runs.
            return new DelegateCommand(() =>
                {
                    // The first command always runs before the second, and a disabled first
                    // command does not stop the second.
                    if (c1.CanExecute(null))
                        c1.Execute(null);

                    if (c2.CanExecute(null))
                        c2.Execute(null);
                });
        }

        /// <summary>
        /// Allows us to write myCommand += myAction, as for a delegate.
        /// </summary>
        public static DelegateCommand operator +(DelegateCommand c1, Action action)
        {
            return c1 + new DelegateCommand(action);
        }

        /// <summary>
        /// The parameterless form forwards null, the same argument the combined command passes.
        /// </summary>
        public void Execute()
        {
            this.Execute(null);
        }

    }
}
