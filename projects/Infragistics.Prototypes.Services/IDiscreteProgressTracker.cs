namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Function provider for displaying discrete progress.
    /// </summary>
    public interface IDiscreteProgressTracker
    {
        /// <summary>
        /// Gets or sets the required steps.
        /// </summary>
        /// <value>A <see cref="int"/>.</value>
        int RequiredSteps { get; set; }

        /// <summary>
        /// Updates progress by the specified number of steps completed.
        /// </summary>
        /// <param name="steps">Number of steps to update progress by.</param>
        void StepCompleted(int steps = 1);
    }
}
