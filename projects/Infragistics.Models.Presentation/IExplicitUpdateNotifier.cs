using System;

namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Raises a notification when a visual has been updated.
    /// </summary>
    public interface IExplicitUpdateNotifier
    {
        /// <summary>
        /// Occurs when the visual has been updated.
        /// </summary>
        event EventHandler VisualUpdated;
    }
}
