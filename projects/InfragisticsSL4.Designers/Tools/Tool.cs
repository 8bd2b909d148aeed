using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Task = Infragistics.Designers.Tools.Task;

namespace Infragistics.Designers.Tools
{
    /// <summary>
    /// Base class for a one-gesture-at-a-time work mode
    /// </summary>
    /// <remarks>
    /// At any given time, there is an active tool, which handles all input gestures and may expose
    /// one or more <see cref="Tasks"/>.  At any given time, the active tool should not have more
    /// than one focused <see cref="Task"/>.  <see cref="Task"/>s can set themselves as focused. <see cref="Task"/>s
    /// can also remove themselves as focused.
    /// </remarks>
    public abstract class Tool
    {
        /// <summary>
        /// The tool holds at most one focused task. SetFocusedTask refuses another until
        /// CleanFocusedTask runs.
        /// </summary>
        private Task _focusedTask;
        private List<Task> _tasks;
        private List<Type> _tasksToAdd;
        private IDictionary<Type, List<Task>> _tasksForModel;
        private IDictionary<DataType, List<Task>> _tasksForSingleSelectedModel;

        private bool _isActive;

        private IModelServices _modelServices;
        private ISelectionServices _selectionServices;
        private IContainerServices _containerServices;

        public event EventHandler<FocusedTaskChangedEventArgs> FocusedTaskChanged;

        /// <summary>
        /// Returns a collection of tasks
        /// </summary>
        /// <param name="data">The gesture data</param>
        /// <returns>The list of tasks</returns>
        public virtual IList<Task> GetApplicableTasks(GestureData data)
        {
            // Returns the live Tasks list, not a copy, and overrides can narrow it by gesture. If
            // no task was ever added, the shared empty array is returned and no list is created.
            IList<Task> list = _tasks;
            if (list == null)
            {
                list = Task.Empty;
            }

            return list;
        }

        /// <summary>
        /// Activate using the <see cref="IContainerServices"/>
        /// </summary>
        /// <param name="containerServices">Object to use for activation</param>
        public virtual void Activate(IContainerServices containerServices)
        {
            // Activating twice throws, so reactivation must go through Deactivate first, as
            // ToolManager does.
            if (_isActive)
            {
                throw new InvalidOperationException("Tool already activated");
            }

            _isActive = true;

            OnActivated();
        }

        /// <summary>
        /// Deactivates this instance using the <see cref="IContainerServices"/>
        /// </summary>
        /// <param name="containerServices">Object to use for the deactivation</param>
        public virtual void Deactivate(IContainerServices containerServices)
        {
            // Does nothing when the tool is inactive. OnDeactivated runs while IsActive is still
            // true.
            if (_isActive)
            {
                OnDeactivated();

                _isActive = false;
            }
        }

        /// <summary>
        /// This methods clears the focused Task.
        /// </summary>
        /// <remarks>
        /// The <see cref="Task"/> is responsible for detecting if it should affect the undo/redo mechanism,
        /// and if it should, it needs to call <see cref="IUndoRedoServices.BeginTransaction"/> when it completes.
        /// </remarks>
        public void CleanFocusedTask()
        {
            // FocusedTaskChanged is raised even when no task was focused, with both old and new
            // set to null.
            Task oldTask = _focusedTask;
            _focusedTask = null;

            RaiseFocusTaskChanged(oldTask, null);
        }

        /// <summary>
        /// This methods sets the focused Task.
        /// </summary>
        /// <remarks>
        /// The <see cref="Task"/> is responsible for detecting if it should affect the undo/redo mechanism,
        /// and if it should, it needs to call <see cref="IUndoRedoServices.BeginTransaction"/> when it completes.
        /// </remarks>
        public bool SetFocusedTask(Task task)
        {
            // Refuses even when the same task asks again, so a task cannot take focus twice
            // without clearing it first.
            if (_focusedTask != null)
            {
                return false;
            }

            // Always null here, since any other value returned above.
            Task oldTask = _focusedTask;
            _focusedTask = task;

            RaiseFocusTaskChanged(oldTask, task);

            return true;
        }

        public Task FocusedTask
        {
            get { return _focusedTask; }
        }

        /// <summary>
        /// A collection of task objects
        /// </summary>
        public IList<Task> Tasks
        {
            get
            {
                if (_tasks == null)
                {
                    _tasks = new List<Task>();
                }

                return _tasks;
            }
        }

        /// <summary>
        /// A collection of task types to be instantiated when tool is initialized
        /// </summary>
        public IList<Type> TasksToAdd
        {
            get
            {
                if (_tasksToAdd == null)
                {
                    _tasksToAdd = new List<Type>();
                }

                return _tasksToAdd;
            }
        }

        /// <summary>
        /// This method performs a search in the existing tasks to see if there is existing tasks of the given type.
        /// </summary>
        /// <param name="type">The type to look for in defined tasks.</param>
        /// <returns>An instance of type, or null.</returns>
        public Task FindTask(Type type)
        {
            // Matches the exact type only, so a subclass of type is not found. Returns the first
            // match.
            return (Tasks.FirstOrDefault(t => t.GetType() == type));
        }

        /// <summary>
        /// Determines if the active <see cref="Tool"/> has the current focus for processing.
        /// </summary>
        public bool IsBusy { get; set; }


        /// <summary>
        /// Indicates whether the tool is currently active or not. Will return true if the tool is active.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        /// <summary>
        /// Gets the <see cref="IContainerServices"/>
        /// </summary>
        protected IContainerServices ContainerServices
        {
            get
            {
                return _containerServices;
            }
        }

        private ISelectionServices SelectionServices
        {
            get
            {
                // Resolved from the container on first use and then cached. _containerServices
                // must already be set by Initialize.
                return _selectionServices ?? (_selectionServices = _containerServices.GetExportedValue<ISelectionServices>());
            }
        }

        private IModelServices ModelViewServices
        {
            get
            {
                return _modelServices ?? (_modelServices = _containerServices.GetExportedValue<IModelServices>());
            }
        }

        /// <summary>
        /// Gets the dictionary of tasks that can be accessed depending on the type
        /// </summary>
        public IDictionary<Type, List<Task>> TasksForModel
        {
            get
            {
                if (_tasksForModel == null)
                {
                    _tasksForModel = new Dictionary<Type, List<Task>>();
                }

                return _tasksForModel;
            }
        }

        /// <remarks>
        /// The key is used to create a <see cref="Task"/> when there is a single item selected and it matches with the key
        /// The task must be removed when the item is not selected anymore.
        /// 
        /// If there are more than one item, all tasks must be removed
        /// 
        /// </remarks>
        public IDictionary<DataType, List<Task>> TasksForSingleSelectedModel
        {
            get
            {
                if (_tasksForSingleSelectedModel == null)
                {
                    _tasksForSingleSelectedModel = new Dictionary<DataType, List<Task>>();
                }

                return _tasksForSingleSelectedModel;
            }
        }

        public virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Adds the specified task type to the <see cref="TasksToAdd"/> collection.
        /// </summary>
        public void AddTask<T>()
            where T : Task
        {
            TasksToAdd.Add(typeof(T));
        }

        /// <summary>
        /// Adds the specified task type to the <see cref="TasksToAdd"/> collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="taskType"/> is <see langword="null"/>.</exception>
        /// <exception cref="DesignerInternalException"><paramref name="taskType"/> is not assignable to type <see cref="Task"/>.</exception>
        public void AddTask(Type taskType)
        {
            if (taskType == null)
            {
                throw new ArgumentNullException("taskType");
            }

            // Checked here at registration, before ToolManager casts the instantiated value to
            // Task.
            if (!typeof(Task).IsAssignableFrom(taskType))
            {
                throw new DesignerInternalException(CoreR.EX_InvalidTaskType);
            }

            TasksToAdd.Add(taskType);
        }

        /// <summary>
        /// Adds the task to the Tasks collection.
        /// </summary>
        public void AddTask(Task task)
        {
            Tasks.Add(task);

        }
        /// <summary>
        /// Removes the task to the Tasks collection.
        /// </summary>
        public void RemoveTask(Task task)
        {
            Tasks.Remove(task);
        }

        /// <summary>
        /// Adds a task for the <see cref="Task"/> dictionary
        /// </summary>
        /// <param name="type">The key to be used</param>
        /// <param name="task">The task to add</param>
        public void AddTaskForSingleSelectedModel(DataType type, Task task)
        {
            List<Task> list;

            // Lists are created on demand, one per data type.
            if (!TasksForSingleSelectedModel.TryGetValue(type, out list) || list == null)
            {
                list = new List<Task>();
                TasksForSingleSelectedModel.Add(type, list);
            }

            list.Add(task);
        }

        /// <summary>
        /// Removes a task from the <see cref="Task"/> dictionary
        /// </summary>
        /// <param name="type">The key to be used</param>
        /// <param name="task">The task to remove</param>
        public void RemoveTaskForSingleSelectedModel(DataType type, Task task)
        {
            List<Task> list;

            if (TasksForSingleSelectedModel.TryGetValue(type, out list))
            {
                list.Remove(task);

                // Empty lists are removed, so the key no longer appears once its last task is
                // gone.
                if (list.Count == 0)
                {
                    TasksForSingleSelectedModel.Remove(type);
                }
            }
        }

        /// <summary>
        /// Uses the same exact-type rule as FindTask.
        /// </summary>
        public bool ContainsTaskOfType(Type type)
        {
            for (int i = 0; i < Tasks.Count; i++)
            {
                if (Tasks[i].GetType() == type)
                {
                    return true;
                }
            }

            return false;
        }

        internal void Initialize(IContainerServices containerServices)
        {
            // Set first, because OnInitialize and later binding lookups read this field through
            // ContainerServices and the lazy service properties.
            _containerServices = containerServices;

            IToolManagerServices toolManagerService = containerServices.GetExportedValue<IToolManagerServices>();
            // Moves TasksToAdd into Tasks. This runs on every Initialize, and types already
            // present are not added again.
            toolManagerService.UpdateToolTasks(this);

            OnInitialize();
        }

        /// <summary>
        /// Collects bindings for the command in priority order: focused task, adorner tasks, tasks
        /// for a single selected item, tasks for the item's exact model type, then
        /// GetApplicableTasks. ToolCommand.Execute runs them in this order, so earlier sources act
        /// before a gesture is marked handled. A duplicate keeps its first position.
        /// </summary>
        internal List<ToolCommandBinding> GetToolCommandBindings(System.Windows.Input.ICommand command, GestureData data)
        {
            var bindings = new List<ToolCommandBinding>();

            if (_focusedTask != null)
            {
                _focusedTask.AddCommandBindings(command, bindings);
            }

            IList<Task> adornerTasks = data.Adorner != null ? data.Adorner.Tasks : null;
            if (adornerTasks != null)
            {
                for (int i = 0; i < adornerTasks.Count; i++)
                {
                    adornerTasks[i].AddCommandBindings(command, bindings);
                }
            }

            List<Task> listOfTasks;
            // Only a selection of exactly one item consults TasksForSingleSelectedModel; an empty
            // or multiple selection skips it. This requires Initialize, since SelectionServices
            // reads the container.
            if (SelectionServices.Selection.Count == 1 && TasksForSingleSelectedModel.TryGetValue(SelectionServices.Selection.First().GetDataType(), out listOfTasks))
            {
                if (listOfTasks != null)
                {
                    for (int i = 0; i < listOfTasks.Count; i++)
                    {
                        listOfTasks[i].AddCommandBindings(command, bindings);
                    }
                }
            }

            if (data.ModelItem != null)
            {
                List<Task> tasks = GetApplicableTasksForModel(data.ModelItem);

                if (tasks != null)
                {
                    for (int i = 0; i < tasks.Count; i++)
                    {
                        tasks[i].AddCommandBindings(command, bindings);
                    }
                }
            }

            // Reuses the variable for the tool's general tasks, which are collected last.
            adornerTasks = GetApplicableTasks(data);
            for (int i = 0; i < adornerTasks.Count; i++)
            {
                adornerTasks[i].AddCommandBindings(command, bindings);
            }

            return bindings;
        }

        protected virtual void OnActivated()
        {
        }

        protected virtual void OnDeactivated()
        {
        }

        private List<Task> GetApplicableTasksForModel(DataObject modelItem)
        {
            // Looked up by exact runtime type, so tasks registered for a base type do not apply.
            Type type = modelItem.GetType();

            if (TasksForModel.ContainsKey(type))
            {
                return TasksForModel[type];
            }

            return null;
        }

        private void RaiseFocusTaskChanged(Task oldTask, Task newTask)
        {
            EventHandler<FocusedTaskChangedEventArgs> handler = FocusedTaskChanged;
            if (handler != null)
            {
                handler.Invoke(this, new FocusedTaskChangedEventArgs(oldTask, newTask));
            }
        }
    }
}
