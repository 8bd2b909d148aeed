using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Models.Data.Transactions;

namespace Infragistics.Designers.Tools
{
    /// <summary>
    /// Represents an editor task 
    /// </summary>
    /// <remarks>
    /// It allows <see cref="Tool"/>s to contribute with several command bindings associated with input gestures
    /// and to set command execution code.
    /// </remarks>
    public class Task
    {
        /// <summary>
        /// Shared zero-length array used in place of a missing task list. Because it is an array,
        /// Add and Remove throw, so callers must never try to fill it.
        /// </summary>
        internal static readonly Task[] Empty = new Task[0];

        private string _description;
        private List<InputBinding> _inputBindings;
        private List<ToolCommandBinding> _toolCommandBindings;
        private IUndoRedoServices _undoRedoServices;
        private IDataTransaction _dataTransaction;
        private Tool _activeTool;

        /// <summary>
        /// Occurs when this <see cref="Task"/> is deactivated.
        /// </summary>
        public event EventHandler FocusDeactivated;

        public string Description
        {
            // Never null, so it can go straight to BeginTransaction and be copied onto the
            // transaction at commit.
            get { return _description ?? string.Empty; }
            set { _description = value; }
        }

        public IList<InputBinding> InputBindings
        {
            get
            {
                if (_inputBindings == null)
                {
                    _inputBindings = new List<InputBinding>();
                }

                return _inputBindings;
            }
        }

        public IList<ToolCommandBinding> ToolCommandBindings
        {
            get
            {
                if (_toolCommandBindings == null)
                {
                    _toolCommandBindings = new List<ToolCommandBinding>();
                }

                return _toolCommandBindings;
            }
        }

        /// <summary>
        /// ToolCommand does not override Equals, so this matches by reference: a binding is found
        /// only through the same command instance. The list is read lazily, while the caller
        /// enumerates.
        /// </summary>
        public IEnumerable<ToolCommandBinding> FindBindings(System.Windows.Input.ICommand command)
        {
            for (int i = 0; i < ToolCommandBindings.Count; i++)
            {
                if (ToolCommandBindings[i].Command.Equals(command))
                {
                    yield return ToolCommandBindings[i];
                }
            }
        }

        /// <summary>
        /// Cancels the changes made by this <see cref="Task"/> and closes it
        /// </summary>
        public void Revert()
        {
            if (_dataTransaction != null)
            {
                _dataTransaction.RejectChanges();
                _dataTransaction.Dispose();
            }

            // Requires an earlier successful BeginFocus, or _activeTool is null here. Focus is
            // cleared before FocusDeactivated is raised, so handlers already see IsFocused as
            // false.
            _activeTool.CleanFocusedTask();
            _activeTool = null;
            OnFocusDeactivated(EventArgs.Empty);
        }

        public bool IsFocused
        {
            // Both checks are needed, because the tool can drop this task through CleanFocusedTask
            // without the task knowing.
            get { return _activeTool != null && _activeTool.FocusedTask == this; }
        }

        /// <summary>
        /// Bindings already in the list are skipped. A binding reached through several tasks
        /// therefore runs once, at the position where it was first collected.
        /// </summary>
        internal void AddCommandBindings(System.Windows.Input.ICommand command, List<ToolCommandBinding> bindings)
        {
            for (int i = 0; i < ToolCommandBindings.Count; i++)
            {
                ToolCommandBinding toolCommandBinding = ToolCommandBindings[i];
                if (toolCommandBinding.Command.Equals(command) && !bindings.Contains(toolCommandBinding))
                {
                    bindings.Add(toolCommandBinding);
                }
            }
        }

        /// <summary>
        /// Initializes the task and sets the data transaction.
        /// </summary>
        /// <param name="toolService">An instance of <see cref="IToolServices"/></param>
        /// <param name="undoRedoServices">An instance of <see cref="IUndoRedoServices"/>. Can be <see langword="null"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="toolService"/> is <see langword="null"/>.</exception>
        /// <returns>
        /// True if the task could register as focused task.
        /// </returns>
        protected bool BeginFocus(IToolServices toolService, IUndoRedoServices undoRedoServices)
        {
            if (toolService == null)
            {
                throw new ArgumentNullException("toolService");
            }

            // Stored before AffectsUndoRedo is read, since the default implementation depends on
            // it.
            _undoRedoServices = undoRedoServices;

            // An active tool must exist, because a null ActiveTool is dereferenced here.
            Tool tool = toolService.ActiveTool;
            // Fails when the tool already has a focused task, even this same one. The transaction
            // opens only after focus is granted, so a refused task leaves nothing open.
            if (tool.SetFocusedTask(this))
            {
                if (AffectsUndoRedo)
                {
                    _dataTransaction = _undoRedoServices.BeginTransaction(Description);
                }
                _activeTool = tool;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Completes the changes made by this <see cref="Task"/>
        /// </summary>
        protected void Complete()
        {
            if (_dataTransaction != null)
            {
                // Copied again at commit, so the recorded text is the Description as it stands
                // now, even if it changed while the task was focused.
                _dataTransaction.Description = Description;
                _dataTransaction.CommitChanges();
                _dataTransaction.Dispose();
            }

            _activeTool.CleanFocusedTask();
            _activeTool = null;
            OnFocusDeactivated(EventArgs.Empty);
        }

        /// <summary>
        /// Indicates whether the task should be able to undo or redo the changes it makes.
        /// </summary>
        protected virtual bool AffectsUndoRedo
        {
            // With no undo services, the task's changes run outside any transaction.
            get { return _undoRedoServices != null; }
        }

        /// <summary>
        /// Raises the <see cref="FocusDeactivated"/> event.
        /// </summary>
        protected virtual void OnFocusDeactivated(EventArgs e)
        {
            var handler = FocusDeactivated;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
