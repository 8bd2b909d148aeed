/*
 * Swaps a command on a target object for a replacement and can put the original back. Apply
 * removes the source command from the source event, gives the replacement the source command's Id
 * and adds it to the revert event. The swap happens only when the revert event holds no commands
 * for the target, or holds only the source command on the same event. The operation is registered
 * with the scene instance so its rollback can undo the swap, and it reports itself as already
 * ended, with zero start and duration.
 */
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using System;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    public class AppliedAddRevertHandler : Operations.IAppliedOperation
    {
        private readonly DataObject _target;
        private readonly DataEvent _sourceEvent;
        private readonly Command _sourceCommand;
        private readonly DataEvent _revertEvent;
        private readonly Command _command;
        /// <summary>
        /// Set only when Apply made the swap, so Rollback knows whether there is anything to undo.
        /// </summary>
        private bool _moved;

        public AppliedAddRevertHandler(DataEvent sourceEvent, Command sourceCommand, DataObject target, DataEvent revertEvent, Command command)
        {
            _sourceEvent = sourceEvent;
            _sourceCommand = sourceCommand;
            _target = target;
            _revertEvent = revertEvent;
            _command = command;
        }

        public Operations.Operation Definition { get { return null; } }
        public DataObject Target { get { return _target; } }
        public Operations.RollbackAction RollbackAction { get { return new Operations.RollbackAction(Rollback); } }

        public int StartAt { get { return 0; } }
        public int Duration { get { return 0; } }
        public bool IsActive { get { return false; } }
        public bool IsEnded { get { return true; } }
        public bool IsCanceled { get { return false; } }

        public object Value { get { return _command; } }

        public bool Cancel() { return true; }
        public bool Complete() { return true; }

        public event EventHandler<EventArgs> Ended
        {
            // The operation is always ended, so each subscriber is called at once; nothing is
            // stored, so remove has nothing to drop.
            add { value(this, EventArgs.Empty); }
            remove { }
        }

        public static void Apply(Interactions.ISceneInstance currentInstance, CommandExecuteContext context, DataEvent revertEvent, Command command)
        {
            // The source event, source command and target all come from the context of the command
            // that is running.
            var op = new AppliedAddRevertHandler(context.DataEvent, context.Command, context.Source, revertEvent, command);

            // Apply runs before registration, so the scene instance only receives an operation
            // whose swap has already happened or been skipped.
            op.Apply(currentInstance);

            currentInstance.AddAppliedOperation(op);
        }

        void Apply(Interactions.ISceneInstance currentScene)
        {
            var revertCmds = _revertEvent.GetCommands(_target);

            // With two revert commands, or one that is not the source command, nothing is moved
            // and _moved stays false.
            if (revertCmds.Count == 0 ||
                (_revertEvent == _sourceEvent && revertCmds.Count == 1 && revertCmds[0] == _sourceCommand))
            {
                _sourceEvent.RemoveCommand(_target, _sourceCommand);

                // The replacement takes over the source command's Id, so it carries the same
                // identity on the revert event.
                _command.Id = _sourceCommand.Id;

                // Only a key-frame scene instance is given the replacement; other scene types skip
                // this step.
                if (currentScene is Interactions.IKeyFrameInstance)
                    (currentScene as Interactions.IKeyFrameInstance).SetSceneToInstance(_command, _command);

                _revertEvent.AddCommand(_target, _command);
                _moved = true;
            }
        }

        void Rollback(Operations.RollbackContext context)
        {
            // This reverses Apply in the opposite order: the replacement comes off, then the
            // source command goes back on. Nothing is moved when Apply skipped the swap.
            if (_moved)
            {
                _revertEvent.RemoveCommand(_target, _command);
                _sourceEvent.AddCommand(_target, _sourceCommand);
            }

            context.NotifyEnded(true);
        }
    }
}
