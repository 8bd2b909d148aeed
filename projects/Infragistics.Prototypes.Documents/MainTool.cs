/*
 * Extends the tool so its task list can be narrowed and restored. ActivateOneTask removes every
 * task except the given one and any ZoomTask, and remembers them so ActivateAllTasks can put them
 * back. Separately, while an interactive operation runs, tasks whose type carries
 * DeactivateWhenInteractiveOperationInProgressAttribute are taken out and re-added when it ends.
 * The operation events are subscribed only between activation and deactivation.
 */
using System;
using System.Collections.Generic;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents
{
    public class MainTool : Tool
    {
        private readonly List<Task> _removedTasks;
        private readonly List<Task> _tasksDisabledByInteractiveOperation;
        private InteractiveOperationsServices _interactiveOperationsServices;

        public MainTool()
        {
            _removedTasks = new List<Task>();
            _tasksDisabledByInteractiveOperation = new List<Task>();
        }

        public InteractiveOperationsServices InteractiveOperationsServices
        {
            // Resolved from the container on first use and cached.
            get { return _interactiveOperationsServices ?? (_interactiveOperationsServices = ContainerServices.GetExportedValue<InteractiveOperationsServices>()); }
        }

        public void ActivateOneTask(Task task)
        {
            for (var i = 0; i < Tasks.Count; i++)
            {
                var currentTask = Tasks[i];
                Type currentTaskType = currentTask.GetType();
                // Only tasks whose exact type is ZoomTask are kept this way; subclasses of it are
                // removed like any other task.
                if (task == currentTask || currentTaskType == typeof(ZoomTask))
                {
                    continue;
                }

                _removedTasks.Add(currentTask);
            }

            // Removal happens in a second pass so the list is not changed while the index loop
            // walks it.
            foreach (var removedTask in _removedTasks)
            {
                Tasks.Remove(removedTask);
            }
        }

        public void ActivateAllTasks()
        {
            foreach (var removedTask in _removedTasks)
            {
                // The Contains check keeps a task from being added twice if it was already put
                // back in the meantime.
                if (!Tasks.Contains(removedTask))
                {
                    Tasks.Add(removedTask);
                }
            }
            _removedTasks.Clear();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            InteractiveOperationsServices.OperationBegan += InteractiveOperationsServicesOnOperationBegan;
            InteractiveOperationsServices.OperationEnded += InteractiveOperationsServicesOnOperationEnded;
        }

        protected override void OnDeactivated()
        {
            InteractiveOperationsServices.OperationBegan -= InteractiveOperationsServicesOnOperationBegan;
            InteractiveOperationsServices.OperationEnded -= InteractiveOperationsServicesOnOperationEnded;
            base.OnDeactivated();
        }

        private void InteractiveOperationsServicesOnOperationEnded(object sender, EventArgs eventArgs)
        {
            foreach (var task in _tasksDisabledByInteractiveOperation)
            {
                Tasks.Add(task);
            }

            _tasksDisabledByInteractiveOperation.Clear();
        }

        private void InteractiveOperationsServicesOnOperationBegan(object sender, EventArgs eventArgs)
        {
            // Walking backwards lets RemoveAt drop an entry without shifting the ones still to be
            // visited.
            for (var i = Tasks.Count - 1; i >= 0; i--)
            {
                Task task = Tasks[i];
                // Inherited attributes count, so a task type whose base class carries the
                // attribute is removed as well.
                if (task.GetType().GetCustomAttributes(typeof(DeactivateWhenInteractiveOperationInProgressAttribute), true).Length > 0)
                {
                    _tasksDisabledByInteractiveOperation.Add(task);
                    Tasks.RemoveAt(i);
                }
            }

        }
    }
}
