/*
 * Owns the single active tool and switches it. ActivateTool deactivates the current tool, stores
 * the new one, initializes and activates it, then raises ActiveToolChanged with the old and new
 * tools. Initialization calls back into UpdateToolTasks through IToolManagerServices, which
 * creates the tool's TasksToAdd types from the public container. When metadata changes, the active
 * tool is deactivated, reinitialized and reactivated in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Infragistics.Designers.Services;
using Infragistics.Designers.Input;
using System.Linq;

namespace Infragistics.Designers.Tools
{
    [Export(typeof(ToolManager))]
    [PartMetadata("Accessibility", "Private")]
    internal class ToolManager
    {
        private readonly IMetadataServices _metadataServices;
        private readonly IContainerServices _publicContainerServices;
        private Tool _activeTool;

        public event EventHandler<ActiveToolChangedEventArgs> ActiveToolChanged;

        [ImportingConstructor]
        internal ToolManager(IContainerServices containerServices, IContainerManager containerManager, IMetadataServices metadataServices)
        {
            _metadataServices = metadataServices;
            // Tools are initialized and activated against the container manager's public
            // container.
            _publicContainerServices = containerManager.PublicContainerService;
            
            _metadataServices.MetadataChanged += OnMetadataChanged;
        }

        public Tool ActiveTool
        {
            get { return _activeTool; }
            private set { _activeTool = value; }
        }

        public bool IsToolActive(Tool tool)
        {
            return _activeTool == tool;
        }

        public bool ActivateTool(Tool tool)
        {
            return ActivateTool(tool, false);
        }

        public bool ActivateTool(Tool tool, bool forced)
        {
            if (ActiveTool != null)
            {
                // Choosing the current tool again does nothing unless forced. A busy tool blocks
                // the switch unless forced, and then the method returns false with nothing
                // changed.
                if (ActiveTool.Equals(tool) && !forced)
                {
                    return true;
                }

                if (ActiveTool.IsBusy && !forced)
                {
                    return false;
                }
                
                ActiveTool.Deactivate(_publicContainerServices);
            }

            Tool oldTool = ActiveTool;
            ActiveTool = tool;

            // Passing null clears the active tool, and the event still fires with a null new tool.
            // Initialize runs before Activate so the tasks exist by the time OnActivated runs.
            if (tool != null)
            {
                tool.Initialize(_publicContainerServices);
                tool.Activate(_publicContainerServices);
            }

            var handler = ActiveToolChanged;
            if (handler != null)
            {
                handler.Invoke(this, new ActiveToolChangedEventArgs(oldTool, tool));
            }

            return true;
        }

        public void UpdateToolTasks(Tool tool)
        {
            var tasks = new List<Task>();

            tasks.AddRange(InstantiateTasks(tool.TasksToAdd));
            
            foreach (var task in tasks)
            {
                var addedTask = task;
                // Duplicates are judged by exact runtime type. If a type is already in Tasks, the
                // new instance is dropped, so initializing one tool again adds each type at most
                // once.
                if (tool.Tasks.All(t => t.GetType() != addedTask.GetType()))
                {
                    tool.Tasks.Add(addedTask);
                }
            }
        }

        private IEnumerable<Task> InstantiateTasks(IEnumerable<Type> taskTypes)
        {
            var list = new List<Task>();
            foreach (var taskType in taskTypes)
            {
                Task task = (Task)_publicContainerServices.GetExportedValue(taskType);
                list.Add(task);
            }
            return list;
        }
        
        private void OnMetadataChanged(object sender, EventArgs e)
        {
            ReloadActiveTool();
        }

        private void ReloadActiveTool()
        {
            if (ActiveTool != null)
            {
                // Deactivate must come first, because Activate throws on a tool that is already
                // active.
                ActiveTool.Deactivate(_publicContainerServices);
                ActiveTool.Initialize(_publicContainerServices);
                ActiveTool.Activate(_publicContainerServices);
            }
        }
    }
}
