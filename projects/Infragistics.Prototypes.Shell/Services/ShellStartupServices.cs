/*
 * Keeps a priority-ordered list of startup tasks and runs them one after another. Each task starts
 * only after the previous one raises its Ended event. The list index shared between RunTask and
 * TaskEnded tracks progress. Startup runs the chain once unless it is forced.
 */
using System.Collections.Generic;
using System;

using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.Services
{
	public class ShellStartupServices : IShellStartupServices
	{ 
		private class TaskEntry
		{
			private readonly int _priority; 
			private readonly IStartupTask _task; 
 
			public TaskEntry(IStartupTask task, int priority)
			{ 
				_task = task; 
				_priority = priority; 
			} 

			public IStartupTask Task
			{ 
				get { return _task; } 
			} 

			public int Priority
			{ 
				get { return _priority; } 
			} 
		} 

		private readonly List<TaskEntry> _tasks;
		private bool _alreadyDidStartup;
		private int _taskIndex;

		public ShellStartupServices()
		{
			_tasks = new List<TaskEntry>(); 
		}

		/// <summary>
		/// Inserts the task before the first entry with a lower priority, so higher priorities run
		/// first and equal priorities keep registration order. For example, registering 5, 10, then
		/// 5 gives the order 10, 5, 5.
		/// </summary>
		public void RegisterAfterSplash(IStartupTask task, int priority)
		{
			var taskEntry = new TaskEntry(task, priority);

			for (int i = 0; i < _tasks.Count; i++)
			{
				if (_tasks[i].Priority < priority)
				{
					_tasks.Insert(i, taskEntry);
					return; 
				}
			}

			_tasks.Add(taskEntry); 
		}

		public void Startup(bool forced = false)
		{ 
			// A forced call re-runs every registered task from the start, even after an earlier
			// run.
			if (_alreadyDidStartup && !forced) 
			{ 
				return; 
			} 
			_alreadyDidStartup = true; 
			RunTasks();
		} 
		
		private void RunTasks()
		{ 
			if (_tasks.Count > 0) 
			{ 
				_taskIndex = 0; 
				RunTask(); 
			} 
		} 
		
		private void RunTask()
		{ 
			if (_tasks.Count > _taskIndex) 
			{ 
				// Subscribes before Execute so that a task which ends synchronously inside Execute
				// still advances the chain.
				_tasks[_taskIndex].Task.Ended += TaskEnded; 
				_tasks[_taskIndex].Task.Execute(); 
			} 
		} 
		private void TaskEnded(object sender, EventArgs e) 
		{ 
			((IStartupTask)sender).Ended -= TaskEnded; 
			_taskIndex++; 
			RunTask(); 
		} 	
	}
}
