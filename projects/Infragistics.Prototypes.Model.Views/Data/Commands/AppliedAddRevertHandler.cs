using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Reverting an applied revert command handler will remove the revert command, and add back the original add command
    /// </summary>
    public class AppliedAddRevertHandler : IAppliedOperation
    {
        /// <summary>
        /// All five references are kept after Apply so that Rollback can reverse the move on the
        /// same objects.
        /// </summary>
        private readonly DataObject _target;
        private readonly DataEvent _sourceEvent;
        private readonly Command _sourceCommand;
        private readonly DataEvent _revertEvent;
        private readonly Command _command;
        private bool _moved;

        /// <summary>
        /// Construct a revert command handler for a given source and revert event and command
        /// </summary>
        /// <param name="sourceEvent">The source event for the original command</param>
        /// <param name="sourceCommand">the original command</param>
        /// <param name="target">the target of the events and commands</param>
        /// <param name="revertEvent">the new event that represents the revert needed to apply the first command</param>
        /// <param name="command">the new command that represents the revert need to apply the first command</param>
        public AppliedAddRevertHandler(DataEvent sourceEvent, Command sourceCommand, DataObject target, DataEvent revertEvent, Command command)
        {
            _sourceEvent = sourceEvent;
            _sourceCommand = sourceCommand;
            _target = target;
            _revertEvent = revertEvent;
            _command = command;
        }

        /// <summary>
        /// Returns the operation represented by this object
        /// </summary>
        public Operation Definition
        {
            // There is no Operation definition behind this handler, so callers must allow a null
            // Definition.
            get { return null; }
        }

        /// <summary>
        /// Returns the target object for the operation
        /// </summary>
        public DataObject Target
        {
            get { return _target; }
        }

        /// <summary>
        /// Returns an <see cref="RollbackAction"/> that represents an action that would revert the operation.
        /// </summary>
        public RollbackAction RollbackAction
        {
            // A new RollbackAction is built on each read, and each one wraps the same Rollback
            // method.
            get { return new RollbackAction(Rollback); }
        }

        /// <summary>
        /// Gets 0 as this is applied immediately as soon as it is added to the instance mapping.
        /// </summary>
        public int StartAt
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets 0 as this is applied immediately as soon as it is added to the instance mapping.
        /// </summary>
        public int Duration
        {
            get { return 0; }
        }

        /// <summary>
        /// returns false
        /// </summary>
        public bool IsActive
        {
            get { return false; }
        }

        /// <summary>
        /// Returns true as this is applied immediately as soon as it is added to the instance mapping.
        /// </summary>
        public bool IsEnded
        {
            get { return true; }
        }

        /// <summary>
        /// When called this method will do nothing
        /// </summary>
        /// <returns>true</returns>
        public bool Cancel()
        {
            return true;
        }

        /// <summary>
        /// When called this method will do nothing
        /// </summary>
        /// <returns>true</returns>
        public bool Complete()
        {
            return true;
        }

        /// <summary>
        /// Returns false as this is applied immediately as soon as it is added to the instance mapping.
        /// </summary>
        public bool IsCanceled
        {
            get { return false; }
        }

        /// <summary>
        /// Notification of the operation as ended
        /// </summary>
        /// <remarks>At the time the operation is applied it is ended so it will never raise this event</remarks>
        public event EventHandler<EventArgs> Ended
        {
            // The operation is already ended when it is created, so each subscriber is called at
            // once on add and nothing is stored. That makes remove a no-op.
            add { value(this, EventArgs.Empty); }
            remove { }

        }

        /// <summary>
        /// Returns the command that was invoked which represents a revert method
        /// </summary>
        public object NewItem
        {
            get { return _command; }
        }

        /// <summary>
        /// Apply this handler
        /// </summary>
        /// <param name="currentInstance">the current instance interface</param>
        /// <param name="context">the context for the command execution</param>
        /// <param name="revertEvent">the event that should define the revert command</param>
        /// <param name="command">the command that defines the revert action</param>
        public static void Apply(ISceneInstance currentInstance, CommandExecuteContext context, DataEvent revertEvent, Command command)
        {
            // The handler captures the event, command and source from the context now, because
            // Command.Invoke resets the pooled context and returns it to the pool once Execute
            // returns.
            AppliedAddRevertHandler revertHandler = new AppliedAddRevertHandler(context.DataEvent, context.Command, context.Source, revertEvent, command);
            // Apply runs before the handler is registered, so the scene instance only ever records
            // an operation whose move has already happened.
            revertHandler.Apply(currentInstance);
            currentInstance.AddAppliedOperation(revertHandler);
        }

        /// <summary>
        /// Apply the operation, which will move the command from the original event to the revert event and modify the command that invoked this operation
        /// </summary>
        /// <param name="currentScene">the interface to manipulate and access the current scene</param>
        private void Apply(ISceneInstance currentScene)
        {
            // modify the revert event to be the original add command
            // first check to see if it is already removed, can happen if it becomes the revert command of reverse action
            DataCollection<IDataEventCommand> targetCommands = _revertEvent.GetCommands(_target);
            // Only act when the revert event has no commands for the target, or when its one
            // command is the source command itself (the revert event and the source event being
            // the same). If any other command is already there, nothing moves and Rollback still
            // runs on its own.
            if (targetCommands.Count == 0 || (_revertEvent == _sourceEvent && targetCommands.Count == 1 && targetCommands[0] == _sourceCommand))
            {
                // move the command because there is none in the collection
                _sourceEvent.RemoveCommand(_target, _sourceCommand);

                // modified the command object in place that way the reference maintains up to date for rollback
                // all properties have to match except the name
                _command.Id = _sourceCommand.Id;

                // notify the command mapping of an item added
                ControlMap.AddSceneMapping(currentScene, _command, _command);

                // add this command to the target
                _revertEvent.AddCommand(_target, _command);
                _moved = true;
            }
        }

        /// <summary>
        /// Invoke the rollback for this operation.
        /// </summary>
        private void Rollback(Prototypes.Model.Views.Operations.RollbackContext context)
        {
            // undo these actions in reverse order
            if (_moved)
            {
                _revertEvent.RemoveCommand(_target, _command);
                // Rollback runs the two moves of Apply in reverse order, so the source command goes
                // back to the source event. Nothing is moved when Apply skipped the move.
                _sourceEvent.AddCommand(_target, _sourceCommand);
            }

            // notify of the end of the rollback operation
            context.NotifyEnded(true);
        }
    }
}
