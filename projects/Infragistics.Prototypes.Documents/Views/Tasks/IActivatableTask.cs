using System;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    /// <summary>
    /// Defines a task that can be activated or deactivated.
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
        /// Raised when the task has been deactivated. This can happen either by calling Deactivate or by requests from the task during the course of editing.
        /// </summary>
        event EventHandler Deactivated;
    }
}
