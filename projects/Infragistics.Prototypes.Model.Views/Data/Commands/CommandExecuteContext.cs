using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Holds the state of a command while it is being executed.
    /// </summary>
    public class CommandExecuteContext
    {
        /// <summary>
        /// All fields are filled by Prepare and cleared by Reset, so one context can be reused
        /// across command runs.
        /// </summary>
        private DataObject _source;
        private DataEvent _dataEvent;
        private Command _command;
        private object _arguments;
        private CommandEvaluationContext _evaluationContext;

        /// <summary>
        /// Gets the event that triggered the command.
        /// </summary>
        public DataEvent DataEvent
        {
            get
            {
                return this._dataEvent;
            }
        }

        /// <summary>
        /// Gets the command being executed.
        /// </summary>
        public Command Command
        {
            get
            {
                return this._command;
            }
        }

        /// <summary>
        /// Gets the object on which the command is executed.
        /// </summary>
        public DataObject Source
        {
            get
            {
                return this._source;
            }
        }

        /// <summary>
        /// Gets the arguments of the triggering event.
        /// </summary>
        public object Arguments
        {
            get
            {
                return this._arguments;
            }
        }

        /// <summary>
        /// Gets the evaluation context, creating it on first access.
        /// </summary>
        public IEvaluationContext EvaluationContext
        {
            get
            {
                if (this._evaluationContext == null)
                {
                    this.LoadEvaluationContext();
                }

                return this._evaluationContext;
            }
        }

        /// <summary>
        /// Gets the view host containing the source element, or null.
        /// </summary>
        public ViewHost ViewHost
        {
            get
            {
                // Sources that are not view elements have no view host; a navigation command then
                // throws rather than receiving a host.
                ViewElement element = this.Source as ViewElement;
                if (element != null)
                {
                    return ViewHost.GetViewHost(element);
                }

                return null;
            }
        }

        /// <summary>
        /// Prepares the context for the execution of a command.
        /// </summary>
        /// <param name="dataEvent">The triggering event.</param>
        /// <param name="command">The command to execute.</param>
        /// <param name="source">The object on which the command is executed.</param>
        /// <param name="arguments">The arguments of the triggering event.</param>
        public void Prepare(DataEvent dataEvent, Command command, DataObject source, object arguments)
        {
            this._dataEvent = dataEvent;
            this._command = command;
            this._source = source;
            this._arguments = arguments;
            // Re-marks an existing evaluation context as valid for the new run; the cached bind
            // scope is left in place.
            if (this._evaluationContext != null)
            {
                this._evaluationContext.Prepare();
            }
        }

        /// <summary>
        /// Clears the state of the context.
        /// </summary>
        public void Reset()
        {
            this._dataEvent = null;
            this._command = null;
            this._source = null;
            this._arguments = null;
            // Only the bind scope is cleared; the evaluation context object itself is kept and
            // reused by the next Prepare.
            if (this._evaluationContext != null)
            {
                this._evaluationContext.Reset();
            }
        }

        /// <summary>
        /// Built lazily on first EvaluationContext access; Prepare is called here because Prepare
        /// on the execute context only re-prepares an evaluation context that already exists.
        /// </summary>
        private void LoadEvaluationContext()
        {
            this._evaluationContext = new CommandEvaluationContext(this);
            this._evaluationContext.Prepare();
        }

        internal class CommandEvaluationContext : IEvaluationContext
        {
            private readonly CommandExecuteContext _executeContext;
            private IBindScope _bindScope;
            private bool _isValid;

            public CommandEvaluationContext(CommandExecuteContext executeContext)
            {
                this._executeContext = executeContext;
            }

            public ViewElement TargetElement
            {
                get
                {
                    // Casts the current source on every access, so a source that is not a
                    // ViewElement throws here rather than in Prepare.
                    return (ViewElement)this._executeContext._source;
                }
            }

            public IBindScope BindScope
            {
                get
                {
                    // The bind scope is resolved once per command run and cached until Reset
                    // clears it, so a later Prepare with a different source must be preceded by
                    // Reset or it keeps the old scope.
                    return this._bindScope ?? (this._bindScope = DataBindingResolver.GetBindScope(this.TargetElement, true));
                }
            }

            public bool IsValid
            {
                get
                {
                    return this._isValid;
                }
            }

            public void MarkInvalid()
            {
                this._isValid = false;
            }

            public void Prepare()
            {
                this._isValid = true;
            }

            /// <summary>
            /// Validity is not touched here; it is restored only by Prepare.
            /// </summary>
            public void Reset()
            {
                this._bindScope = null;
            }

            /// <summary>
            /// Returns the same instance, since this context has no enumeration-specific state.
            /// </summary>
            public IEvaluationContext AsEnumerableSafe()
            {
                return this;
            }

            /// <summary>
            /// Dependency and bound-property registrations are ignored, so expressions evaluated
            /// for a command are not tracked for later re-evaluation.
            /// </summary>
            public void RegisterDependency(DataObject obj, DataProperty property)
            {
            }

            public void RegisterDependency(DataObject obj, string propertyName)
            {
            }

            public void RegisterDependency(IEvaluationCustomObserver observer)
            {
            }

            public void RegisterBoundProperty(DataObject obj, DataProperty property)
            {
            }

            public void RegisterBoundProperty(DataObject obj, string propertyName)
            {
            }
        }
    }
}
