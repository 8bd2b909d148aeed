using System;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    /// <summary>
    /// Defines a task for <see cref="IProductivityService"/> that can be activated and deactivated.
    /// </summary>
    public interface IActivatableTask
    {
        /// <summary>
        /// Activates the task.
        /// </summary>
        void Activate();
        
        /// <summary>
        /// Deactivates the task.
        /// </summary>
        void Deactivate();
        
        /// <summary>
        /// Represents the event for Deactivated.
        /// </summary>
        event EventHandler Deactivated;
    }
}
