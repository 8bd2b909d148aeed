using System;
using System.Windows.Input;

namespace Infragistics.Designers.Tools
{
    /// <summary>
    /// Contains information about a possible execution of a tool command.
    /// </summary>
    public class CanExecuteToolEventArgs : EventArgs
    {
        #region Members

        private readonly ICommand _command;
        private readonly object _parameter;

        #endregion // Members

        #region Constructors

        /// <summary>
        /// command is required and parameter may be null. CanExecute starts as false, so a handler
        /// must set it to true to allow execution.
        /// </summary>
        internal CanExecuteToolEventArgs(ICommand command, object parameter)
        {
            // Checked here so Command is never null for handlers.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            _command = command;
            _parameter = parameter;
        }

        #endregion // Finish Constructors

        #region Properties

        /// <summary>
        /// Gets or sets whether a tool command can be executed.
        /// </summary>
        public bool CanExecute { get; set; }

        /// <summary>
        /// Gets the tool command.
        /// </summary>
        public ICommand Command
        {
            get { return _command; }
        }

        /// <summary>
        /// Gets the parameter passed to the method.
        /// </summary>
        public object Parameter
        {
            get { return _parameter; }
        }

        #endregion
    }
}
