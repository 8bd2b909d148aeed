using System;

namespace Infragistics.Designers.Tools
{
    /// <summary>
    /// Represents a binding between an input gesture and some code
    /// </summary>
    public class ToolCommandBinding
    {
        /// <summary>
        /// Shared zero-length array; it cannot be added to.
        /// </summary>
        internal static readonly ToolCommandBinding[] Empty = new ToolCommandBinding[0];

        /// <summary>
        /// Null only after the parameterless constructor. It must be set before the binding is
        /// added to a task, because task lookups call Command.Equals.
        /// </summary>
        private ToolCommand _command;
        private EventHandler<ExecutedToolEventArgs> _executedToolEvent;
        private EventHandler<CanExecuteToolEventArgs> _canExecuteToolEvent;

        /// <summary>
        /// Associated the current command with a method handler.
        /// </summary>
        public event EventHandler<ExecutedToolEventArgs> Execute
        {
            add { _executedToolEvent += value; }
            remove { _executedToolEvent -= value; }
        }

        /// <summary>
        /// Evaluates the current context and set <see cref="CanExecuteToolEventArgs.CanExecute"/>
        /// </summary>
        public event EventHandler<CanExecuteToolEventArgs> CanExecute
        {
            add { _canExecuteToolEvent += value; }
            remove { _canExecuteToolEvent -= value; }
        }

        /// <summary>
        /// Gets or sets if this command can be handled even if the current gesture was alrady handled.  Defaults to <see langword="false"/>
        /// </summary>
        public bool HandledCommandsToo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCommandBinding"/> class.
        /// </summary>
        public ToolCommandBinding()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCommandBinding"/> class.
        /// </summary>
        /// <param name="command">The command to respond to</param>
        public ToolCommandBinding(ToolCommand command)
        {
            // No Execute handler is attached yet, so OnCanExecute reports false until one is
            // subscribed.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            Command = command;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCommandBinding"/> class.
        /// </summary>
        /// <param name="command">The command to respond to</param>
        /// <param name="executedToolEventHandler">The method to execute when the command is generated</param>
        public ToolCommandBinding(ToolCommand command, EventHandler<ExecutedToolEventArgs> executedToolEventHandler)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (executedToolEventHandler == null)
            {
                throw new ArgumentNullException("executedToolEventHandler");
            }

            // An Execute handler is required here, because without one OnCanExecute always returns
            // false.
            _executedToolEvent = executedToolEventHandler;
            Command = command;
            HandledCommandsToo = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCommandBinding"/> class.
        /// </summary>
        /// <param name="command">The command to respond to</param>
        /// <param name="executedToolEventHandler">The method to execute when the command is generated</param>
        /// <param name="handledCommandsToo">Indicates if this commands should be handled even if previously handled</param>
        public ToolCommandBinding(ToolCommand command, EventHandler<ExecutedToolEventArgs> executedToolEventHandler, bool handledCommandsToo)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (executedToolEventHandler == null)
            {
                throw new ArgumentNullException("executedToolEventHandler");
            }

            _executedToolEvent = executedToolEventHandler;
            Command = command;
            HandledCommandsToo = handledCommandsToo;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCommandBinding"/> class.
        /// </summary>
        /// <param name="command">The command to respond to</param>
        /// <param name="executedToolEventHandler">The method to execute when the command is generated</param>
        /// <param name="canExecuteToolEventHandler">The method to evaluates if the command is enabled or not</param>
        public ToolCommandBinding(ToolCommand command, EventHandler<ExecutedToolEventArgs> executedToolEventHandler, EventHandler<CanExecuteToolEventArgs> canExecuteToolEventHandler)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (executedToolEventHandler == null)
            {
                throw new ArgumentNullException("executedToolEventHandler");
            }

            _executedToolEvent = executedToolEventHandler;
            Command = command;
            HandledCommandsToo = false;

            // May be null, in which case enablement depends only on the Execute handler.
            _canExecuteToolEvent = canExecuteToolEventHandler;
        }

        internal bool OnExecute(object sender, ExecutedToolEventArgs e)
        {
            // Returns whether a handler ran; a binding with no Execute handler does nothing.
            if (_executedToolEvent != null)
            {
                _executedToolEvent.Invoke(sender, e);

                return true;
            }

            return false;
        }

        internal bool OnCanExecute(object sender, CanExecuteToolEventArgs e)
        {
            // The CanExecute handler can only veto. Even when it sets true, an Execute handler is
            // still needed below. With no CanExecute handler, the binding is enabled exactly when
            // an Execute handler exists.
            var handler = _canExecuteToolEvent;
            if (handler != null)
            {
                handler(sender, e);

                if (!e.CanExecute)
                {
                    return false;
                }
            }

            // Written back so the event args agree with the returned value.
            e.CanExecute = _executedToolEvent != null;

            return _executedToolEvent != null;
        }

        /// <summary>
        /// Gets or sets the command associated with this binding.
        /// </summary>
        /// <exception cref="ArgumentNullException">The value is null.</exception>
        public ToolCommand Command
        {
            get { return _command; }
            set
            {
                // Rejecting null keeps Command non-null once it has been set.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _command = value;
            }
        }
    }
}
